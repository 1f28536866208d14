using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Position that compares equal to another within DELTA world units.
/// </summary>
public class Point
{
    internal Vector3 pos=Vector3.zero;

    internal static float DELTA=10;

    internal Point(Vector3 _pos)
    {
        pos = _pos;
    }

    public override int GetHashCode()
    {
        // Points within DELTA of each other are equal, and that closeness follows no grid a hash
        // could take, so all points share one hash and a set tells them apart by distance.
        return 0;
    }

    public override bool Equals(object obj)
    {
        Point o = (Point)obj;
        return o == this;
    }

    public static bool operator ==(Point p1, Point p2)
    {
        // Equal means strictly closer than DELTA; a gap of exactly DELTA counts as !=.
        return (p1.pos - p2.pos).magnitude<Point.DELTA;
    }
    public static bool operator !=(Point p1, Point p2)
    {
        return (p1.pos - p2.pos).magnitude >= Point.DELTA;
    }
}


public class PointComparrer: IEqualityComparer<Point>
{
    #region IEqualityComparer<Point> Members

    public int GetHashCode(Point pt)
    {
        return pt.GetHashCode();
    }

    public bool Equals(Point p1, Point p2)
    {
        return p1 == p2;
    }

    #endregion
}






/// <summary>
/// Each instance takes a unique Index from a static counter; equality and the hash use only that
/// Index.
/// </summary>
public class CrossObj
{
    public static int count = 0;

    public int Index;
    public CrossObj()
    {
        Index = count;
        count++;
    }

    public CRect rc = new CRect();
    public Vector3 m_Pos = Vector3.zero;
    public List<Line> m_Lines = new List<Line>();

    #region statix getrect

    public static CRect GetRect(Vector3 pos)
    {
        // A 20-unit square centred on pos; for example (100,50) gives (90,40,20,20).
        return GetRect(pos, 20);
    }


    public static CRect GetRect(Vector3 pos, float sharpness)
    {
        return new CRect(pos.x - (sharpness * 0.5f), pos.y - (sharpness * 0.5f), sharpness, sharpness);
    }
    #endregion


    public override bool Equals(object obj)
    {
        CrossObj co = (CrossObj)obj;

        return co.Index == this.Index;
    }

    public override int GetHashCode()
    {
        return this.Index;
    }
}
