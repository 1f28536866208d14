/*
 * Editor-only marker that draws a coloured sphere or cube gizmo at its position.
 */
using UnityEngine;

public class HelpPoint : MonoBehaviour {
    public GyzmoType m_type;
    public float m_size = 0.01f;
    public Color m_Color = Color.white;

	// Use this for initialization
	void Start () {
	}
    [ExecuteInEditMode]
    void OnDrawGizmos()
    {
        Gizmos.color = m_Color;
        // m_size is the sphere radius or the cube edge; any other type draws nothing.
        switch (m_type)
        {
            case GyzmoType.Sphere:
                Gizmos.DrawSphere(transform.position, m_size);
                break;
            case GyzmoType.Box:
                Gizmos.DrawCube(transform.position, Vector3.one * m_size);
                break;
        }
    }
}
