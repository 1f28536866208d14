// Stand-in for the UI widget library's layout pieces: draggable panel, spring panel and grid.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    /// <summary>Scrolls back to the start: the panel's own offset returns to zero.</summary>
    public void ResetPosition()
    {
        transform.localPosition = Vector3.zero;
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength;

    /// <summary>Springs the panel to pos; with no frames drawn here it arrives at once.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        go.transform.localPosition = pos;
        return sp;
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 3;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(cellWidth * (i % maxPerLine), -cellHeight * (i / maxPerLine), child.localPosition.z);
            i++;
        }
    }
}
