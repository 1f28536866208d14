/*
 * Editor gizmo for a locked cell. It draws a white cube and a red cube next to it on the side
 * given by the lock direction.
 */
using UnityEngine;

public class Lockers : MonoBehaviour {
    [SerializeField]
    public Ceil.ElockerType m_Lock;

    void OnDrawGizmos()
    {
        if (m_Lock != Ceil.ElockerType.none)
        {
            // The cube size is 70% of a cell. If rel_one_ceil were 10, each cube is 7 units wide
            // and the red one sits 7 units off.
            float s = Gamehandler.rel_one_ceil * 0.7f;
            Gizmos.color = Color.white;
            Gizmos.DrawCube(transform.position, Vector3.one * s);
            Gizmos.color = Color.red;

            // down_up puts the red cube above, up_down below, left_right to the right and
            // right_left to the left.
            switch (m_Lock)
            {
                case Ceil.ElockerType.down_up:
                    Gizmos.DrawCube(transform.position + new Vector3(0f, s, 0f), Vector3.one * s);
                    break;
                case Ceil.ElockerType.left_right:
                    Gizmos.DrawCube(transform.position + new Vector3(s, 0f, 0f), Vector3.one * s);
                    break;
                case Ceil.ElockerType.right_left:
                    Gizmos.DrawCube(transform.position + new Vector3(-s, 0f, 0f), Vector3.one * s);
                    break;
                case Ceil.ElockerType.up_down:
                    Gizmos.DrawCube(transform.position + new Vector3(0f, -s, 0f), Vector3.one *s);
                    break;
            }
        }
    }
}
