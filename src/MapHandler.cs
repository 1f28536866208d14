using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of every map. Builds the 59 x 35 grid of Ceil from the map's LineObject corridors, Lockers
/// and FruitHelper fruits (cell (x, y) is centred at local (x, y) * Gamehandler.rel_one_ceil),
/// spawns the four pursuers after their delays, and runs the play: fruits eaten, lives lost, the
/// win and the game over.
/// </summary>
public class MapHandler : MonoBehaviour
{
    internal const int WIDTH = 59;
    internal const int HEIGHT = 35;

    /// <summary>
    /// The effect running on the map; pursuers are not spawned while one runs.
    /// </summary>
    internal static EPerkType m_MobActiveEff = EPerkType.none;

    [SerializeField]
    internal PacmanHandler m_Pacman;
    [SerializeField]
    Transform m_BlinkiPoint;
    [SerializeField]
    Transform m_PinkiPoint;
    [SerializeField]
    Transform m_DinkiPoint;
    [SerializeField]
    Transform m_MinkiPoint;
    [SerializeField]
    float m_BlinkiDelay;
    [SerializeField]
    float m_PinkiDelay;
    [SerializeField]
    float m_DinkiDelay;
    [SerializeField]
    float m_MinkiDelay;

    Ceil[,] m_Grid;
    internal Dictionary<Ceil, Transform> m_Fruits = new Dictionary<Ceil, Transform>();
    Dictionary<EAIType, Ceil> m_Targets = new Dictionary<EAIType, Ceil>();
    List<Spawn> m_Spawns = new List<Spawn>();
    internal MobsHolder m_Mobs = new MobsHolder();
    internal int m_Lives;
    int m_StartLives;
    float m_EffectTime;
    string m_PlayerSprite;
    bool m_Done;

    void Awake()
    {
        bool hard = PlayerPrefs.GetInt("HARD_MODE_ON", 0) != 0;
        m_StartLives = m_Lives = hard ? HealthHandler.MAX_LIFE_COUNT_HARDMODE : HealthHandler.MAX_LIFE_COUNT;
        m_MobActiveEff = EPerkType.none;
        MoveObj.invulnerability = false;
        MoveObj.exist_effect = false;
        // Made here, so that a ClearMobs sent right after the map is made drops them.
        AddSpawn(EAIType.Blinki, m_BlinkiDelay, m_BlinkiPoint);
        AddSpawn(EAIType.Pinki, m_PinkiDelay, m_PinkiPoint);
        AddSpawn(EAIType.Dinki, m_DinkiDelay, m_DinkiPoint);
        AddSpawn(EAIType.Minki, m_MinkiDelay, m_MinkiPoint);
    }

    void AddSpawn(EAIType type, float delay, Transform point)
    {
        if (point != null)
        {
            UIAtlas atlas = Gamehandler.This.GetMobAtlas(type, Gamehandler.This.GetLevel());
            m_Spawns.Add(new Spawn(m_Mobs, type, delay, atlas, point, this));
        }
    }

    void Start()
    {
        // The main scene's one joystick steers the player of the map that is on.
        GameObject.Find("Joystick").SendMessage("AssignReceiver", m_Pacman.gameObject);
        m_Grid = new Ceil[WIDTH, HEIGHT];
        for (int x = 0; x < WIDTH; x++)
        {
            for (int y = 0; y < HEIGHT; y++)
            {
                m_Grid[x, y] = new Ceil(x, y, x * Gamehandler.rel_one_ceil, y * Gamehandler.rel_one_ceil);
            }
        }
        foreach (LineObject lo in GetComponentsInChildren<LineObject>(true))
        {
            Line line = lo.GetLine();
            Ceil a = GetCeil(line.p0 + lo.transform.localPosition);
            Ceil b = GetCeil(line.p1 + lo.transform.localPosition);
            bool vertical = a.X == b.X && a.Y != b.Y;
            for (int i = vertical ? Mathf.Min(a.Y, b.Y) : Mathf.Min(a.X, b.X); i <= (vertical ? Mathf.Max(a.Y, b.Y) : Mathf.Max(a.X, b.X)); i++)
            {
                Ceil c = vertical ? m_Grid[a.X, i] : m_Grid[i, a.Y];
                c.m_Walkable = true;
                c.m_Dir |= vertical ? Ceil.LineDirection.vertical : Ceil.LineDirection.horizontal;
            }
        }
        foreach (Ceil c in m_Grid)
        {
            c.m_Left = GetCeil(c.X - 1, c.Y);
            c.m_Right = GetCeil(c.X + 1, c.Y);
            c.m_Up = GetCeil(c.X, c.Y + 1);
            c.m_Down = GetCeil(c.X, c.Y - 1);
        }
        foreach (Lockers lk in GetComponentsInChildren<Lockers>(true))
        {
            GetCeil(lk.transform.localPosition).m_Locker = lk.m_Lock;
        }
        UIAtlas fruits = Gamehandler.This.GetFruitAtlas(Gamehandler.This.GetLevel());
        foreach (FruitInfo fi in FruitHelper.GetFruitsInfo())
        {
            Ceil c = GetCeil(fi.m_Pos);
            c.m_FruitID = fi.ID;
            GameObject fruit = new GameObject("fruit");
            fruit.transform.parent = transform;
            fruit.transform.localScale = Vector3.one;
            fruit.transform.localPosition = c.GetPosition();
            UISprite sprite = fruit.AddComponent<UISprite>();
            sprite.atlas = fruits;
            sprite.spriteName = fi.ID.ToString();
            m_Fruits[c] = fruit.transform;
        }
    }

    internal Ceil GetCeil(Vector3 pos)
    {
        return GetCeil(Mathf.RoundToInt(pos.x / Gamehandler.rel_one_ceil), Mathf.RoundToInt(pos.y / Gamehandler.rel_one_ceil));
    }

    /// <summary>
    /// Null outside the grid.
    /// </summary>
    internal Ceil GetCeil(int x, int y)
    {
        if (x < 0 || y < 0 || x >= WIDTH || y >= HEIGHT)
        {
            return null;
        }
        return m_Grid[x, y];
    }

    /// <summary>
    /// A pursuer's scatter corner: the walkable cell nearest the grid corner of its type.
    /// </summary>
    internal Ceil GetTarget(EAIType type)
    {
        if (!m_Targets.ContainsKey(type))
        {
            bool right = type == EAIType.Blinki || type == EAIType.Dinki;
            bool top = type == EAIType.Blinki || type == EAIType.Pinki;
            Ceil corner = m_Grid[right ? WIDTH - 1 : 0, top ? HEIGHT - 1 : 0];
            Ceil best = null;
            foreach (Ceil c in m_Grid)
            {
                if (c.m_Walkable && (best == null || AIBase.GetSquareDistance(c, corner) < AIBase.GetSquareDistance(best, corner)))
                {
                    best = c;
                }
            }
            m_Targets[type] = best;
        }
        return m_Targets[type];
    }

    static Ceil Neighbour(Ceil c, Ceil.MoveSide side)
    {
        switch (side)
        {
            case Ceil.MoveSide.left: return c.m_Left;
            case Ceil.MoveSide.right: return c.m_Right;
            case Ceil.MoveSide.up: return c.m_Up;
            case Ceil.MoveSide.down: return c.m_Down;
        }
        return null;
    }

    /// <summary>
    /// The next cell on that side, or null where that move is not possible.
    /// </summary>
    internal static Ceil GetNextCeilByDirection(Ceil c, Ceil.MoveSide side, out Ceil.MoveSide new_side)
    {
        new_side = side;
        return c.IsPossibleMove(side) ? Neighbour(c, side) : null;
    }

    /// <summary>
    /// A neighbour that can be moved to, chosen at random; null where there is none.
    /// </summary>
    internal static Ceil GetRandomCeil(Ceil c, out Ceil.MoveSide side)
    {
        List<Ceil.MoveSide> open = new List<Ceil.MoveSide>();
        foreach (Ceil.MoveSide d in new Ceil.MoveSide[] { Ceil.MoveSide.left, Ceil.MoveSide.right, Ceil.MoveSide.up, Ceil.MoveSide.down })
        {
            if (c.IsPossibleMove(d))
            {
                open.Add(d);
            }
        }
        side = open.Count > 0 ? open[Random.Range(0, open.Count)] : Ceil.MoveSide.none;
        return Neighbour(c, side);
    }

    internal GameObject Spawn(string name, Transform tr)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Mobs/" + name));
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = tr.localPosition;
        return go;
    }

    internal IEnumerable<MoveObj> Mobs()
    {
        foreach (GameObject go in new GameObject[] { m_Mobs.linki, m_Mobs.pinki, m_Mobs.dinki, m_Mobs.minki })
        {
            if (go != null)
            {
                yield return go.GetComponent<MoveObj>();
            }
        }
    }

    void ForceSpawnMob()
    {
        foreach (Spawn s in m_Spawns)
        {
            s.ActionDo();
        }
        m_Spawns.Clear();
    }

    void ClearMobs()
    {
        m_Spawns.Clear();
        foreach (MoveObj mob in Mobs())
        {
            Destroy(mob.gameObject);
        }
        m_Mobs = new MobsHolder();
    }

    void Update()
    {
        if (MoveObj.MPause || m_Done || m_Grid == null)
        {
            return;
        }
        m_Spawns.RemoveAll(s => s.Update());
        if (m_MobActiveEff != EPerkType.none)
        {
            m_EffectTime -= Time.deltaTime;
            if (m_EffectTime <= 0f)
            {
                EndEffect();
            }
        }
        bool uncatchable = MoveObj.invulnerability || m_MobActiveEff == EPerkType.invulnerability || m_MobActiveEff == EPerkType.invulnerability_life_death;
        foreach (MoveObj mob in Mobs())
        {
            if (!uncatchable && mob.m_CurrCeil != null && mob.m_CurrCeil == m_Pacman.m_CurrCeil)
            {
                Caught();
                return;
            }
        }
    }

    /// <summary>
    /// A life is lost: GUIHealth takes over (and pauses the play) and the movers go back.
    /// </summary>
    void Caught()
    {
        m_Lives--;
        Gamehandler.This.PauseShow(false);
        GameObject health = Gamehandler.This.InstantiatePrefab("GUIHealth");
        health.GetComponent<HealthHandler>().Init(m_Lives, this);
        m_Pacman.Respawn();
        foreach (MoveObj mob in Mobs())
        {
            mob.Respawn();
        }
    }

    internal void EatFruit(Ceil c)
    {
        Transform fruit;
        if (m_Done || !m_Fruits.TryGetValue(c, out fruit))
        {
            return;
        }
        m_Fruits.Remove(c);
        Gamehandler.This.Push(fruit);
        Destroy(fruit.gameObject);
        if (m_Fruits.Count == 0)
        {
            m_Done = true;
            MoveObj.PauseGame();
            Gamehandler.This.SendMessage("MapDone", 1000 * m_Lives / m_StartLives);
        }
    }

    /// <summary>
    /// Runs the effect for its active_time and shows its sprite on the player.
    /// </summary>
    internal void ActivateEffect(EPerkType type)
    {
        UISprite sprite = m_Pacman.GetComponent<UISprite>();
        if (m_MobActiveEff == EPerkType.none)
        {
            m_PlayerSprite = sprite.spriteName;
        }
        m_MobActiveEff = type;
        m_EffectTime = Effect.GetEffect(type).active_time;
        sprite.spriteName = Gamehandler.This.GetPrefixAnim(type);
    }

    void EndEffect()
    {
        if (m_MobActiveEff != EPerkType.none)
        {
            m_Pacman.GetComponent<UISprite>().spriteName = m_PlayerSprite;
        }
        m_MobActiveEff = EPerkType.none;
        MoveObj.exist_effect = false;
    }

    /// <summary>
    /// The end of the tween that HealthHandler starts after a lost life.
    /// </summary>
    void OnFromDeathDone()
    {
        EndEffect();
    }

    internal void GameOver()
    {
        m_Done = true;
        Gamehandler.This.SendMessage("DeathMenu");
    }
}
