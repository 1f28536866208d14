/*
 * A grid cell that holds its integer grid coordinates, its default world coordinates, walkability,
 * a one-way locker, the line direction it lies on and links to its four neighbours. IsPossibleMove
 * decides a step by reading the neighbour on that side, not this cell. MoveSideByMoveDir turns a
 * movement vector into the side to ask about. GetPos returns the grid coordinates as a vector, and
 * GetPosition returns the default world ones.
 */
using UnityEngine;



[System.Serializable]
public class Ceil
{
    [SerializeField]
    public int m_FruitID;

    [System.Flags]
    public enum LineDirection
    {
        none=0,
        horizontal=1,
        vertical=2,
        /// <summary>
        /// cross is horizontal | vertical.
        /// </summary>
        cross=3,
    }



    [System.Flags]
    public enum ElockerType
    {
        none=0,
        left_right=1,
        right_left=2,
        up_down=4,
        down_up=8
    }

    [SerializeField]
    public bool m_Walkable;

    [SerializeField]
    public ElockerType m_Locker;


    [SerializeField]
    int lx = 0; //point of net in locale coords

    [SerializeField]
    int ly = 0;// point of net in locale coords


    [SerializeField]
    float gx; //derfault coords
    [SerializeField]
    float gy;

    [System.Flags]
    public enum MoveSide
    {
        none=0,
        left=1,
        right = 2,
        up = 4,
        down = 8,
    }

    [SerializeField]
    public MoveSide m_Side = MoveSide.none;

    [SerializeField]
    public LineDirection m_Dir;

    [SerializeField]
    public Ceil m_Left;
    [SerializeField]
    public Ceil m_Right;
    [SerializeField]
    public Ceil m_Up;
    [SerializeField]
    public Ceil m_Down;


    public Ceil(int x, int y, float _gx, float _gy)
    {
        lx = x;
        ly = y;
        gx = _gx;
        gy = _gy;
    }


    public int X
    {
        get
        {
            return lx;
        }
    }
    public int Y
    {
        get
        {
            return ly;
        }
    }


    public Vector3 GetPos()
    {
        return new Vector3(lx, ly, 0f);
    }


    /// <summary>
    /// One step to detect possible move direction
    /// </summary>
    public static MoveSide MoveSideByMoveDir(Vector3 dir)
    {

        // x is checked before y, so a diagonal (1, 1) counts as right and a zero vector as none.
        if (dir.x != 0)
        {
            if (dir.x > 0) return MoveSide.right;
            return MoveSide.left;
        }
        if (dir.y != 0)
        {
            if (dir.y > 0) return MoveSide.up;
            return MoveSide.down;
        }


        return MoveSide.none;
    }


    public bool IsPossibleMove(MoveSide side)
    {
        // none, or any combined side, matches no case and returns false.
        switch (side)
        {
            case MoveSide.down:
                {
                    // Only an exact match with the single locker flag blocks entry. A neighbour
                    // whose locker combines several flags, or holds a different flag, never equals
                    // the tested value, so it can be entered if it is walkable.
                    return m_Down != null && m_Down.m_Walkable && m_Down.m_Locker!= ElockerType.up_down;
                }
            case MoveSide.up:
                {
                    return m_Up != null && m_Up.m_Walkable && m_Up.m_Locker!= ElockerType.down_up;
                }
            case MoveSide.left:
                {
                    return m_Left != null && m_Left.m_Walkable && m_Left.m_Locker!= ElockerType.right_left;
                }
            case MoveSide.right:
                {
                    return m_Right != null && m_Right.m_Walkable && m_Right.m_Locker!= ElockerType.left_right;
                }


        }

        return false;
    }


  

    public Vector3 GetPosition()
    {
        return new Vector3(gx, gy, 0f);
    }

    public override string ToString()
    {
        return "{ " + X + " , " + Y + " }";
    }


}
