/*
 * Keeps a static registry of every FruitHelper in the scene, in play mode and in edit mode.
 * Instances add their transform in Awake and remove it in OnDestroy. GetFruitsInfo turns the
 * registry into an array of ID and local position.
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode]
public class FruitHelper : MonoBehaviour {
    public int m_FruitID;

    public Color cl = new Color(1f, 1f, 1f, 0.3f);

    /// <summary>
    /// Shared by all instances; Reset empties it even while fruit objects still exist.
    /// </summary>
    static List<Transform> m_Fruits = new List<Transform>();

    public static void Reset()
    {
        m_Fruits.Clear();
    }
    /// <summary>
    /// Output order follows registration order; an empty registry gives an empty array.
    /// </summary>
    public static FruitInfo[] GetFruitsInfo()
    {
        FruitInfo[] rs = new FruitInfo[m_Fruits.Count];
        Debug.Log("fffffffffffffffffffffffff " + m_Fruits.Count);
        for (int i = 0; i < m_Fruits.Count; i++)
        {            
            FruitHelper fh = m_Fruits[i].GetComponent<FruitHelper>();
            FruitInfo fi = new FruitInfo();
            fi.ID = fh.m_FruitID;
            // Local position, not world position, so the value is relative to the fruit's parent.
            fi.m_Pos = fh.transform.localPosition;
            rs[i] = fi;
        }
        return rs;
    }
    [ExecuteInEditMode]
	void Awake () {
        m_Fruits.Add(this.transform);
	}
    [ExecuteInEditMode]
    void OnDestroy()
    {
        m_Fruits.Remove(this.transform);
    }
	// Use this for initialization
	void Start () {
	
	}

    internal void SetSize(int size)
    {

    }

    [ExecuteInEditMode]
    void OnDrawGizmos()
    {
        // Translucent by default (alpha 0.3); the colour is set back to white afterwards for the
        // next gizmo drawn.
        Gizmos.color = cl;
        Gizmos.DrawSphere(transform.position,0.05f);
        Gizmos.color = Color.white;
    }
}
