/*
 * Holds segment and sector types for map borders; IsPosiblePos returns false for any rect, and
 * InitSectors leaves the dictionary unassigned.
 */
using System.Collections.Generic;
using UnityEngine;

class Segment
{
    Vector3 p0 = Vector3.zero;
    Vector3 p1 = Vector3.zero;
    public Segment()
    {

    }
    internal bool IsIntersect(Segment sg)
    {
        return false;
    }
}
public class MapBorderHandler : MonoBehaviour
{
    Dictionary<int /* sectors */,List<Segment>> m_Segments;
    void Start()
    {
        InitSectors();
    }
    void InitSectors()
    {
    }
    internal bool IsPosiblePos(Rect rc)
    {
        return false;
    }
}
