/*
 * Runs the lost-life screen. Init supplies the remaining lives and pauses the game; Start lowers
 * the music and lays out two or three hearts depending on hard mode. Hearts already lost are shown
 * broken at once, and one pending heart is flagged to break. Update breaks the flagged heart after
 * about a second, and after two seconds it removes the screen, starts the map's recovery tween and
 * temporary invulnerability, ends the game if no lives remain and resumes play.
 */
using UnityEngine;

public class HealthHandler : MonoBehaviour
{
    internal const int MAX_LIFE_COUNT = 3;
    internal const int MAX_LIFE_COUNT_HARDMODE = 2;
    const float MAX_TIME = 2.0f;
    const float TIME_DESTROY = 1.0f;
    /// <summary>
    /// Seconds since the screen appeared; when it passes MAX_TIME the screen closes.
    /// </summary>
    float m_CurrTime;

    int count;

    /// <summary>
    /// Separate one-second timer that fires the pending heart break.
    /// </summary>
    float m_Currdestroy;

    [SerializeField]
    private Transform m_800;
    [SerializeField]
    private Transform m_480;

    [SerializeField]
    private UITexture m_H_1_800;
    [SerializeField]
    private UITexture m_H_2_800;
    [SerializeField]
    private UITexture m_H_3_800;
    [SerializeField]
    private UITexture m_H_1_480;
    [SerializeField]
    private UITexture m_H_2_480;

    /// <summary>
    /// At most one is set per screen; each marks the heart that breaks on the next timer tick.
    /// </summary>
    private bool use1;
    private bool use2;
    private bool use3;

    MapHandler m_Map;

    /// <summary>
    /// Start reads count, so this has to run before Start.
    /// </summary>
    internal void Init(int life, MapHandler _map)
    {
        m_Map = _map;
        count = life;
        MoveObj.PauseGame();
    }

    // Use this for initialization
    const float VOLUME_DEC = 3.0f;
    void Start()
    {
        // Divides the music volume by 3; OnDestroy sets it back from the saved music setting
        // instead of multiplying.
        Gamehandler.This.m_AudioSrc.volume /= VOLUME_DEC;
        Debug.Log("Count " + count);
        // Hard mode hides the third heart and spreads the other two to x = -100 and 100; normal
        // mode places three at -200, 0 and 200. The child names are matched exactly as written,
        // including "Heart1".
        if (PlayerPrefs.GetInt("HARD_MODE_ON") == 1)
        {
            Transform[] comps = gameObject.GetComponentsInChildren<Transform>(true);
            foreach (Transform comp in comps)
            {
                if (comp.name == "Hearth3")
                {
                    comp.gameObject.SetActive(false);
                }
                if (comp.name == "Hearth2")
                {
                    comp.localPosition = new Vector3(100.0f, 0.0f, comp.localPosition.z);
                }
                if (comp.name == "Heart1")
                {
                    comp.localPosition = new Vector3(-100.0f, 0.0f, comp.localPosition.z);
                }
            }

            // In hard mode, 1 life left means the first heart breaks; with 0 left the first is
            // shown broken now and the second breaks.
            if (count == 1)
            {
                use1 = true;
            }
            if (count == 0)
            {
                use2 = true;
                if (m_H_1_800 != null)
                {
                    m_H_1_800.TextureName = "Hearth/1";
                }
                if (m_H_1_480 != null)
                {
                    m_H_1_480.TextureName = "Hearth/1";
                }
            }

        }
        else
        {
            Transform[] comps = gameObject.GetComponentsInChildren<Transform>(true);
            foreach (Transform comp in comps)
            {
                if (comp.name == "Hearth3")
                {
                    comp.localPosition = new Vector3(200.0f, 0.0f, comp.localPosition.z);
                }
                if (comp.name == "Hearth2")
                {
                    comp.localPosition = new Vector3(0.0f, 0.0f, comp.localPosition.z);
                }
                if (comp.name == "Heart1")
                {
                    comp.localPosition = new Vector3(-200.0f, 0.0f, comp.localPosition.z);
                }
            }
            // In normal mode, count 2 breaks heart one, 1 shows heart one broken and breaks heart
            // two, and 0 shows hearts one and two broken and breaks heart three.
            if (count == 2)
            {
                use1 = true;
            }
            if (count == 1)
            {
                use2 = true;
                if (m_H_1_800 != null)
                {
                    m_H_1_800.TextureName = "Hearth/1";
                }
                if (m_H_1_480 != null)
                {
                    m_H_1_480.TextureName = "Hearth/1";
                }
            }
            if (count == 0)
            {
                use3 = true;
                if (m_H_1_800 != null)
                {
                    m_H_1_800.TextureName = "Hearth/1";
                }
                if (m_H_1_480 != null)
                {
                    m_H_1_480.TextureName = "Hearth/1";
                }
                if (m_H_2_800 != null)
                {
                    m_H_2_800.TextureName = "Hearth/1";
                }
                if (m_H_2_480 != null)
                {
                    m_H_2_480.TextureName = "Hearth/1";
                }
            }
        }

        Gamehandler.Rotate(m_800, m_480, transform);
    }
    /// <summary>
    /// Plays the break sound, swaps in the broken texture and clears its flag, so it runs once.
    /// </summary>
    void Start1s()
    {
        Gamehandler.This.PlayFx("Audio/heartbreaking");
        if (m_H_1_800 != null)
        {
            m_H_1_800.TextureName = "Hearth/1";
        }
        if (m_H_1_480 != null)
        {
            m_H_1_480.TextureName = "Hearth/1";
        }
        Debug.Log("End Start1s");
        use1 = false;

    }
    private void Start2s()
    {
        Gamehandler.This.PlayFx("Audio/heartbreaking");
        if (m_H_2_800 != null)
        {
            m_H_2_800.TextureName = "Hearth/1";
        }
        if (m_H_2_480 != null)
        {
            m_H_2_480.TextureName = "Hearth/1";
        }
        use2 = false;
    }
    /// <summary>
    /// Only the 800 texture is swapped for the third heart.
    /// </summary>
    private void Start3s()
    {
        Gamehandler.This.PlayFx("Audio/heartbreaking");
        if (m_H_3_800 != null)
        {
            m_H_3_800.TextureName = "Hearth/1";
        }
        use3 = false;
    }
    void OnDestroy()
    {
        Gamehandler.This.m_AudioSrc.volume = Gamehandler.This.m_Settings.m_MusicVolume;
        MoveObj.invulnerability = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The first tick past 1 s runs whichever break is flagged. Later ticks do nothing because
        // the flag is cleared.
        m_Currdestroy += Time.deltaTime;
        if (m_Currdestroy > TIME_DESTROY)
        {
            m_Currdestroy = 0;
            if (use1)
            {
                Start1s();
            }
            if (use2)
            {
                Start2s();
            }
            if (use3)
            {
                Start3s();
            }
        }
        // Checked before the increment, so the close runs on the first frame after more than 2 s
        // have built up.
        if (m_CurrTime > MAX_TIME)
        {
            m_CurrTime = 0.0f;
            // Unity defers Destroy to the end of the frame, so the rest of this block still runs.
            Destroy(gameObject);
            Gamehandler.This.m_PauseBtn.gameObject.SetActive(true);

            // Reuses the map's TweenValue if one is present, so repeated deaths do not stack
            // components.
            TweenValue from_dying  = m_Map.gameObject.GetComponent<TweenValue>();
            if (from_dying == null)
            {
                from_dying = m_Map.gameObject.AddComponent<TweenValue>();
            }
            
            from_dying.eventReceiver = m_Map.gameObject;
            from_dying.callWhenFinished = "OnFromDeathDone";
            from_dying.from = 0.0f;
            from_dying.to = 1.0f;
            // Runs a 3 s tween on the map that calls OnFromDeathDone when finished.
            TweenValue.Begin(m_Map.gameObject, 3.0f, 1.0f);
            from_dying.enabled = true;

            MoveObj.invulnerability = true;
            // The life_death effects start only when no effect already exists; its active time is
            // set to 3 s before activation.
            if (!MoveObj.exist_effect)
            {
                MoveObj.exist_effect = true;
                Effect ef = Effect.GetEffect(EPerkType.life_death);
                ef.active_time = 3.0f;
                m_Map.ActivateEffect(EPerkType.life_death);
                m_Map.ActivateEffect(EPerkType.invulnerability_life_death);
            }
            Gamehandler.This.PlayFx("");
            // With no lives left the game is ended before play resumes.
            if (count == 0)
            {               
                m_Map.GameOver();
            }
            MoveObj.ResumeGame();
        }
        m_CurrTime += Time.deltaTime;
    }
}
