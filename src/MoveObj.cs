using UnityEngine;

/// <summary>
/// Base of everything that walks the map's grid: the player and the pursuers. Think runs once a
/// frame unless the game is paused (MPause).
/// </summary>
public class MoveObj : MonoBehaviour
{
    internal static bool MPause = false;
    internal static bool invulnerability = false;
    internal static bool exist_effect = false;

    [SerializeField]
    protected float Speed = 60f;
    [SerializeField]
    protected float HardSpeed = 80f;
    /// <summary>
    /// 0 freezes the mover.
    /// </summary>
    internal float SpeedCoeff = 1f;

    internal Ceil m_CurrCeil;
    internal Ceil.MoveSide m_CurrDirection = Ceil.MoveSide.left;
    protected Ceil.MoveSide m_CurrSide = Ceil.MoveSide.left;
    protected MapHandler m_Map;

    Vector3 m_StartPos;

    internal static void PauseGame()
    {
        MPause = true;
    }

    internal static void ResumeGame()
    {
        MPause = false;
    }

    public static Ceil.MoveSide InverseDirection(Ceil.MoveSide side)
    {
        switch (side)
        {
            case Ceil.MoveSide.left: return Ceil.MoveSide.right;
            case Ceil.MoveSide.right: return Ceil.MoveSide.left;
            case Ceil.MoveSide.up: return Ceil.MoveSide.down;
            case Ceil.MoveSide.down: return Ceil.MoveSide.up;
        }
        return Ceil.MoveSide.none;
    }

    /// <summary>
    /// Unit vector of m_CurrDirection in the map's plane, up being +y.
    /// </summary>
    protected Vector3 MoveDirection
    {
        get
        {
            switch (m_CurrDirection)
            {
                case Ceil.MoveSide.left: return Vector3.left;
                case Ceil.MoveSide.right: return Vector3.right;
                case Ceil.MoveSide.up: return Vector3.up;
                case Ceil.MoveSide.down: return Vector3.down;
            }
            return Vector3.zero;
        }
    }

    /// <summary>
    /// Called by Spawn right after the mover is made: its map and its sprite's atlas.
    /// </summary>
    internal void Init(MapHandler map, UIAtlas atlas)
    {
        m_Map = map;
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.atlas = atlas;
        }
    }

    protected void Start()
    {
        for (Transform tr = transform.parent; m_Map == null && tr != null; tr = tr.parent)
        {
            m_Map = tr.GetComponent<MapHandler>();
        }
        m_StartPos = transform.localPosition;
        m_CurrCeil = m_Map.GetCeil(m_StartPos);
        OnStarted();
    }

    protected virtual void OnStarted()
    {
    }

    void Update()
    {
        if (MPause)
        {
            return;
        }
        Think();
    }

    protected virtual void Think()
    {
        m_CurrSide = m_CurrDirection;
    }

    /// <summary>
    /// Name of the map's point the mover comes back to after a lost life; empty for where it started.
    /// </summary>
    protected virtual string GetNamePoint()
    {
        return string.Empty;
    }

    protected bool IsLeft(Ceil c)
    {
        return c.X < m_CurrCeil.X;
    }

    protected bool IsBelow(Ceil c)
    {
        return c.Y < m_CurrCeil.Y;
    }

    protected bool checkDirection(Ceil.MoveSide side)
    {
        return m_CurrCeil.IsPossibleMove(side);
    }

    /// <summary>
    /// Takes the first open side that does not turn back; with none, turns back.
    /// </summary>
    protected void MoveInFavoriteDirection(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {
        foreach (Ceil.MoveSide d in new Ceil.MoveSide[] { d1, d2, d3, d4 })
        {
            if (d != InverseDirection(m_CurrDirection) && checkDirection(d))
            {
                m_CurrDirection = d;
                return;
            }
        }
        m_CurrDirection = InverseDirection(m_CurrDirection);
    }

    /// <summary>
    /// Back to the point named by GetNamePoint, else to where it started, facing an open side.
    /// </summary>
    internal void Respawn()
    {
        string name = GetNamePoint();
        Transform point = name != string.Empty ? m_Map.transform.Find(name) : null;
        transform.localPosition = point != null ? point.localPosition : m_StartPos;
        m_CurrCeil = m_Map.GetCeil(transform.localPosition);
        foreach (Ceil.MoveSide d in new Ceil.MoveSide[] { m_CurrDirection, Ceil.MoveSide.left, Ceil.MoveSide.right, Ceil.MoveSide.up, Ceil.MoveSide.down })
        {
            if (checkDirection(d))
            {
                m_CurrDirection = d;
                return;
            }
        }
    }
}
