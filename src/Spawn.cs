/*
 * Delayed ghost spawn: Update counts a timer down and, once it runs out, spawns the ghost prefab
 * for its AI type and stores it in the shared MobsHolder. It returns true only on the frame it
 * spawns.
 */
using UnityEngine;

class Spawn
{
    private float time_wait = 0f;
    MobsHolder holder;
    UIAtlas atlas;
    MapHandler map;
    Transform tr;
    EAIType m_Aitp = EAIType.self;
    internal Spawn(MobsHolder _mobs, EAIType tp, float tm, UIAtlas _Atlas, Transform _tr, MapHandler _map)
    {
        tr = _tr;
        map = _map;
        time_wait = tm;
        m_Aitp = tp;
        holder = _mobs;
        atlas = _Atlas;
    }
    internal void ActionDo()
    {
        // Each type maps to a named prefab; any other type, including self, spawns nothing.
        switch (m_Aitp)
        {
            case EAIType.Blinki:
                holder.linki = map.Spawn("ghost_linki_0", tr);
                // The holder field is overwritten, so it keeps only the latest ghost of each kind.
                holder.linki.GetComponent<MoveObj>().Init(map, atlas);
                break;
            case EAIType.Dinki:
                holder.dinki = map.Spawn("ghost_dinki_0", tr);
                holder.dinki.GetComponent<MoveObj>().Init(map, atlas);
                break;
            case EAIType.Minki:
                holder.minki = map.Spawn("ghost_minki_0", tr);
                holder.minki.GetComponent<MoveObj>().Init(map, atlas);
                break;
            case EAIType.Pinki:
                holder.pinki = map.Spawn("ghost_pinky_0", tr);
                holder.pinki.GetComponent<MoveObj>().Init(map, atlas);
                break;
        }
    }
    internal bool Update()
    {
        time_wait -= Time.deltaTime;
        if (time_wait <= 0)
        {
            // While a mob effect is active, the spawn is put off by 6 s and checked again then.
            if (MapHandler.m_MobActiveEff != EPerkType.none)
            {
                time_wait = 6f;
                return false;
            }

            ActionDo();
            return true;
        }
        return false;
    }
}
/// <summary>
/// Latest spawned object per ghost kind, filled by Spawn.ActionDo.
/// </summary>
class MobsHolder
{
    internal GameObject pinki;
    internal GameObject dinki;
    internal GameObject minki;
    internal GameObject linki;

}
