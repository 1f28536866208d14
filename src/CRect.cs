/*
 * An integer rectangle whose Contains is half-open: CRect(0,0,10,10) contains (0,0) but not
 * (10,5), because xMax is excluded. The float constructor truncates toward zero, so -1.5f becomes
 * -1.
 */
using UnityEngine;

public struct CRect
{
	public CRect(int _x ,int _y ,int _w ,int _h)
    {
        x = _x;
        y = _y;
        width = _w;
        height = _h;
    }

    public CRect(float _x, float _y, float _w, float _h)
    {
        x = (int)_x;
        y = (int)_y;
        width = (int)_w;
        height = (int)_h;
    }

    public int x;
    public int y;

    public int width;
    public int height;

    public int xMax
    {
        get { return x + width; }
    }
    public int yMax
    {
        get { return y + height; }
    }


    public bool Contains(Vector3 point)
    {
        return point.x >= x && point.x < (x + width) && point.y >= y && point.y < (y + height);
    }

    public override string ToString()
    {
        return "(" + x + "," + y + "," + width + "," + height + ")";
    }
}
