/*
 * Serializable line segment with a name, two end points and a vertical flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Line {
    [SerializeField]
    public string name = string.Empty;
    [SerializeField]
    public Vector3 p0 = Vector3.zero;
    [SerializeField]
    public Vector3 p1 = Vector3.zero;
    [SerializeField]
    public bool isVertical = false;

    public Line(string _name)
    {
        name = _name;
    }

    /// <summary>
    /// Equality compares only the name; points and the vertical flag are ignored. The argument must
    /// be a Line.
    /// </summary>
    public override bool Equals(object o)
    {
        Line l = (Line)o;
        return l.name == name;
    }
    public override string ToString()
    {
        return name + " " + p0 + " " +p1;
    }
}
