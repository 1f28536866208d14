/*
 * Edit-mode helper for one map line whose first two children are its end points. In the editor it
 * snaps those points to whole numbers and draws the line blue if vertical, black otherwise.
 * GetLine and CheckPortal turn the points into Line and CrossObj data.
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode]
public class LineObject : MonoBehaviour {

    /// <summary>
    /// Filled from the child transforms in order; the code reads only index 0 and 1 as the line
    /// ends.
    /// </summary>
    internal Transform[] m_points;

    public bool mInit = false;

    public float Step = 60;
    public float Offset = 0;

    public bool isVertical;

    static Transform activeTransform = null;

    void OnDestroy()
    {
    }
	void Awake () {
        Init();
	}
    void Init()
    {
        int count = gameObject.transform.childCount;
        m_points = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            m_points[i] = gameObject.transform.GetChild(i);
        }
        mInit = true;
    }
    internal Line GetLine()
    {
        Line l1 = new Line(name);
        l1.isVertical = isVertical;
        l1.p0 = m_points[0].localPosition;
        l1.p1 = m_points[1].localPosition;
        return l1;
    }
    /// <summary>
    /// Adds a CrossObj for each end point of each line that has no entry yet in map_cross, holding
    /// that single line. Existing keys are left untouched, so the first line to reach a point wins.
    /// </summary>
    void CheckPortal(LineObject[] lines, Dictionary<Point, CrossObj> map_cross)
    {        
        foreach (LineObject lineObj in lines)
        {
            // Left 
            Point k = new Point(lineObj.m_points[0].localPosition);
            if (!map_cross.ContainsKey(k))
            {
                CRect rcl = CrossObj.GetRect(lineObj.m_points[0].localPosition);
                Line l = lineObj.GetLine();
                CrossObj cross = new CrossObj();
                cross.m_Pos = lineObj.m_points[0].localPosition;
                cross.rc = rcl;
                cross.m_Lines.Add(l);
                map_cross.Add(k, cross);
            }
            // Right
            k = new Point(lineObj.m_points[1].localPosition);
            if (!map_cross.ContainsKey(k))
            {
                CRect rcr = CrossObj.GetRect(lineObj.m_points[1].localPosition);

                Line l = lineObj.GetLine();
                CrossObj cross = new CrossObj();
                cross.m_Pos = lineObj.m_points[1].localPosition;
                cross.rc = rcr;
                cross.m_Lines.Add(l);
                map_cross.Add(k, cross);
            }
        }
    }
    internal void DrawEditor()
    {
        if (!mInit)
        {
            Init();
        }
        Gizmos.color = Color.white;
        if (m_points != null && m_points.Length > 1)
        {
            // Truncates toward zero and flattens z. For example, (12.7, -3.4, 5) becomes (12, -3,
            // 0).
            m_points[0].localPosition = new Vector3((int)m_points[0].localPosition.x, (int)m_points[0].localPosition.y, 0.0f);
            m_points[1].localPosition = new Vector3((int)m_points[1].localPosition.x, (int)m_points[1].localPosition.y, 0.0f);

            Vector3 v1 = (m_points[1].localPosition - m_points[0].localPosition).normalized;

            Vector3 p0 = m_points[0].position;
            Vector3 p1 = m_points[1].position;

            // Uses world positions: equal x with different y counts as vertical, and a zero-length
            // line is not vertical.
            isVertical = (p0.x == p1.x) && p0.y != p1.y;

            Gizmos.color = isVertical ? Color.blue : Color.black;
            Gizmos.DrawLine(p0, p1);
            Gizmos.color = Color.white;
        }
    }

    [ExecuteInEditMode]
    void OnDrawGizmos()
    {
        DrawEditor();
    }

}
