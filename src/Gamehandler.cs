/*
 * Runs the game as one scene-wide controller: Awake publishes the instance through the static This
 * and builds settings, and Start loads per-map progress from PlayerPrefs and then opens the main
 * menu. Menus and maps arrive as SendMessage calls such as NewGame, MapDone, NextMap and
 * ReplayMap. Each of these builds GUI prefabs under the anchor through InstantiatePrefab or swaps
 * the current map through StartScene. Maps group nine to a level, so m_CurrSceneIndex / 9 picks
 * the LevelData entry for music, atlases and animation names. Update turns the accelerometer into
 * one of four screen angles and broadcasts it to the GUI.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
using System.Text;

[ExecuteInEditMode]
public class Gamehandler : MonoBehaviour
{
    /// <summary>
    /// Seconds Update waits between accelerometer samples.
    /// </summary>
    private const float TIME_ACC_UPDATE = 0.2f;
    /// <summary>
    /// Edge of one map grid cell, in a map's local units.
    /// </summary>
    internal const float rel_one_ceil = 20f;

    /// <summary>
    /// Compared with the stored VERSION key in InitMapData; a stored value below this wipes all
    /// PlayerPrefs, so raising it resets saved progress and settings.
    /// </summary>
    [SerializeField]
    int m_CurrVersion = 1;
    [SerializeField]
    Transform[] m_Tutor;
    [SerializeField]
    Transform m_PushedTempl;

    /// <summary>
    /// Created in Awake; Start reads its volume and mute values, and InitMapData saves it on first
    /// run.
    /// </summary>
    internal GameSettings m_Settings = null;

    /// <summary>
    /// Update sets this to 0, 180, 90 or -90 in degrees; Rotate reads it.
    /// </summary>
    internal float m_CurrAngle = 0;

    float curr_time_acc = 0;

    [SerializeField]
    Transform m_CrossFade;

    [SerializeField]
    public UILabel m_LBLFps;

    /// <summary>
    /// One entry per level of nine maps, indexed by map index / 9, so map 20 reads entry 2.
    /// </summary>
    [SerializeField]
    LevelData[] m_LevelData;

    internal void SpawnMobs()
    {
        if (m_CurrScene != null)
        {
            m_CurrScene.SendMessage("ForceSpawnMob");
        }
    }


    public UIFont GetCurrentFont()
    {
        return m_LatinFont;
    }

    [SerializeField]
    public string[] m_MapList;
    [SerializeField]
    Transform m_SceneParent;

    internal int m_CurrSceneIndex = 0;
    public GameObject m_CurrScene = null;

    /// <summary>
    /// Set in Awake, and in OnApplicationPause if still null; static members such as UpdateLocales
    /// and Rotate go through it, so Awake must have run first.
    /// </summary>
    internal static Gamehandler This = null;

    [SerializeField]
    UIAnchor m_Anchor;
    [SerializeField]
    public Transform m_PauseBtn;

    string m_CurrClipName = string.Empty;
    string m_CurrFxName = string.Empty;

    [SerializeField]
    internal AudioSource m_AudioSrc;
    [SerializeField]
    internal AudioSource m_AudioSrcFX;
    [SerializeField]
    UIFont m_LatinFont;
    [SerializeField]
    Transform m_TutorPopup;
    [SerializeField]
    Transform m_TutorPopupReplay;

    public bool isShowSettingMenu;

    internal int CurrIndex { get { return m_CurrSceneIndex; } }

    void FPS(string fps)
    {
        // Shows the given fps text followed by the current map index, e.g. "60:4".
        m_LBLFps.text = fps+":"+m_CurrSceneIndex;
    }

    /// <summary>
    /// GUI objects made by InstantiatePrefab, in creation order; GetZorder shifts them along z and
    /// prunes destroyed ones.
    /// </summary>
    List<Transform> instances = new List<Transform>();

    internal static void UpdateLocales()
    {
        This.m_Anchor.BroadcastMessage("UpdateLocale");
    }

    /// <summary>
    /// Maps perk codes "1" to "5" to effect names; "6" and any other code give an empty string,
    /// which PlayFx treats as a request to stop the current effect.
    /// </summary>
    internal static string GetSoundByPerk(string str)
    {
        switch (str)
        {
            case "1": return "energon";
            case "2": return "fireball";
            case "3": return "metalball";
            case "4": return "iceball";
            case "5": return "earthball";
            case "6": return string.Empty;
            default: return string.Empty;
        }
    }
    /// <summary>
    /// Plays the crack effect and places a copy of m_PushedTempl under tr's parent, 2 units further
    /// along z than tr, using the current level's pushed animation name.
    /// </summary>
    internal void Push(Transform tr)
    {
        PlayFx("Audio/crack");
        Transform inst =  (Transform)GameObject.Instantiate(m_PushedTempl);
        inst.parent = tr.parent;
        inst.localScale = Vector3.one;
        Vector3 pos = tr.localPosition;
        pos.z += 2;
        inst.localPosition = pos;
        inst.GetComponent<PushedHandler>().Init(m_LevelData[m_CurrSceneIndex / 9].pushed_name);
    }

    public void StartFadeEffect()
    {
        m_CrossFade.SendMessage("StartEffect");
    }

    /// <summary>
    /// Loads the atlas prefab named in the level's data for the given mob type and returns its
    /// UIAtlas; a level outside the array or a type with no case gives null.
    /// </summary>
    public UIAtlas GetMobAtlas(EAIType tp, int lvl)
    {
        if (lvl > -1 && lvl < m_LevelData.Length)
        {
            switch (tp)
            {
                case EAIType.Pinki:
                    return ((GameObject)Resources.Load(m_LevelData[lvl].pinky_atlas, typeof(GameObject))).GetComponent<UIAtlas>();
                case EAIType.Blinki:
                    return ((GameObject)Resources.Load(m_LevelData[lvl].linky_atlas, typeof(GameObject))).GetComponent<UIAtlas>();
                case EAIType.Dinki:
                    return ((GameObject)Resources.Load(m_LevelData[lvl].dinky_atlas, typeof(GameObject))).GetComponent<UIAtlas>();
                case EAIType.Minki:
                    return ((GameObject)Resources.Load(m_LevelData[lvl].minky_atlas, typeof(GameObject))).GetComponent<UIAtlas>();
            }
        }
        return null;
    }


    /// <summary>
    /// Same lookup as GetMobAtlas, for the level's fruit atlas; a level out of range gives null.
    /// </summary>
    public UIAtlas GetFruitAtlas(int lvl)
    {
        if (lvl > -1 && lvl < m_LevelData.Length)
        {

            return ((GameObject)Resources.Load(m_LevelData[lvl].fruit_atlas, typeof(GameObject))).GetComponent<UIAtlas>();
        }
        return null;
    }
    [UnityEngine.ExecuteInEditMode]
    void Awake()
    {
        Application.targetFrameRate = 60;

        // This is assigned before Locale and UpdateLocales run, because UpdateLocales reaches the
        // anchor through This.
        This = this;
        Application.runInBackground = false;
        m_Settings = new GameSettings();
        Input.multiTouchEnabled = false;
        Locale.SetLang(This.m_Settings.m_Lang);
        UpdateLocales();
    }

    /// <summary>
    /// Invulnerability uses the level's first perk name; every other perk type falls through to the
    /// second.
    /// </summary>
    internal string GetPrefixAnim(EPerkType pt)
    {
        if(pt==EPerkType.invulnerability)
        {
            return m_LevelData[m_CurrSceneIndex/9].perk_1_name;
        }
        return m_LevelData[m_CurrSceneIndex / 9].perk_2_name;
    }

    /// <summary>
    /// Angles 0 and 180 show m_Bg800, and 90 and -90 show m_Bg480; any other angle leaves both as
    /// they are, and tr is rotated to the angle in every case.
    /// </summary>
    internal static void Rotate(Transform m_Bg800, Transform m_Bg480, Transform tr)
    {
        if (This.m_CurrAngle == 0)
        {
            m_Bg800.gameObject.SetActive(true);
            m_Bg480.gameObject.SetActive(false);
        }
        if (This.m_CurrAngle == 180)
        {
            m_Bg800.gameObject.SetActive(true);
            m_Bg480.gameObject.SetActive(false);
        }
        if (This.m_CurrAngle == 90)
        {
            m_Bg800.gameObject.SetActive(false);
            m_Bg480.gameObject.SetActive(true);
        }
        if (This.m_CurrAngle == -90)
        {
            m_Bg800.gameObject.SetActive(false);
            m_Bg480.gameObject.SetActive(true);
        }
        tr.localRotation = Quaternion.Euler(0, 0, This.m_CurrAngle);
    }




    /// <summary>
    /// Pushes every tracked GUI object 10 units along +z and drops entries whose objects were
    /// destroyed (Unity reports those as null), then returns the fixed z for the newcomer. Walking
    /// backwards keeps RemoveAt from skipping items. Example: A sits at -50; opening B moves A to
    /// -40 and puts B at -50.
    /// </summary>
    float GetZorder()
    {
        float zOrder = -50;
        for (int i = instances.Count - 1; i >= 0; i--)
        {
            if (instances[i] == null)
            {
                instances.RemoveAt(i);
                continue;
            }
            instances[i].localPosition = new Vector3(instances[i].localPosition.x, instances[i].localPosition.y, instances[i].localPosition.z+10);
        }
        return zOrder;
    }
    void OnCloseSettings()
    {
        PauseShow(true);
    }
    void OnDestroyMap()
    {
        GameObject.Destroy(m_CurrScene);
    }

    public GameObject sceneOptionDelete;

    /// <summary>
    /// Loads a prefab from Resources under GUIInterface/, parents it to the anchor and gives it the
    /// z from GetZorder; GetZorder runs before the new object is added to the list, so the newcomer
    /// itself is not shifted.
    /// </summary>
    internal GameObject InstantiatePrefab(string name)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("GUIInterface/" + name));
        go.transform.parent = m_Anchor.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition=new Vector3(0,0,GetZorder());
        instances.Add(go.transform);
        return go;
    }

    internal void PauseShow(bool show)
    {
        m_PauseBtn.gameObject.SetActive(show);
    }

    void MapMenu()
    {
        InstantiatePrefab("MapMenu");
        GameObject.Destroy(m_CurrScene);
    }

    /// <summary>
    /// Hides the running map rather than destroying it, so the pause menu can bring it back; the
    /// assignment replaces any earlier PauseMenuHandler callback.
    /// </summary>
    void OnMenuClick()
    {
        InstantiatePrefab("GUIPause");
        if (m_CurrScene != null)
        {
            m_CurrScene.gameObject.SetActive(false);
        }
        PauseMenuHandler.m_OnDestroy = OnPauseDestroy;
    }
    /// <summary>
    /// Callback from the pause menu's teardown: reactivates the hidden map if it still exists.
    /// </summary>
    void OnPauseDestroy(object sender, EventArgs e)
    {
        if (m_CurrScene != null)
        {
            m_CurrScene.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Level number of the current map at nine maps per level: map 17 gives 1.
    /// </summary>
    internal int GetLevel()
    {
        return m_CurrSceneIndex / 9;
    }
    /// <summary>
    /// Takes the map index as a string; a parsed value starts that map behind a cross-fade. A
    /// failed parse leaves num at 0, so StartScene is skipped but the map-0 branch below is still
    /// reached.
    /// </summary>
    void NewGame(object prm)
    {
        int num=0;
        if (int.TryParse((string)prm, out num))
        {
            m_CrossFade.SendMessage("StartEffect");
            m_CurrSceneIndex = num;
            StartScene(m_MapList[num]);
            
        }
        // Map 0 plays the intro movie, then pauses play, clears mobs and shows the tutorial popup;
        // the IS_TUTOR value is only logged, and the same three steps run whatever it holds.
        if (num == 0)
        {
            Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
            Debug.Log("IntroVideo");
            int val = PlayerPrefs.GetInt("IS_TUTOR", 0);
            Debug.Log(val);
            if (val != -1)
            {
                MoveObj.PauseGame();
                m_CurrScene.SendMessage("ClearMobs");
                m_TutorPopup.gameObject.SetActive(true); 
            }
            else
            {
                MoveObj.PauseGame();
                m_CurrScene.SendMessage("ClearMobs");
                m_TutorPopup.gameObject.SetActive(true); 
                
            }
        }
    }
    /// <summary>
    /// Sent by the main menu (its Tutorial button gives 0): starts that map as a level item does.
    /// </summary>
    void OnMapSelectFromMenu(int prm)
    {
        // NewGame parses its argument as a string, so the index is converted first.
        NewGame(prm.ToString());
    }
    /// <summary>
    /// Updates the stored record of map idx under MAP_DATA_ plus the index padded to three digits
    /// (7 becomes MAP_DATA_007). HARD_MODE_ON picks the score slot, and only a higher score
    /// replaces the stored one. The map is marked open, and also open in hard mode when that mode
    /// is on. A missing record logs an error and changes nothing.
    /// </summary>
    void SaveProgress(int scores, int idx)
    {
        Debug.Log("-------------------  "+idx+" "+scores );
        string str = PlayerPrefs.GetString("MAP_DATA_" + idx.ToString().PadLeft(3, '0'), string.Empty);
        if (str == string.Empty)
        {
            Debug.LogError("Error init");
            return;
        }
        MapProgress prgs = MapProgress.GetProgressFromStr(str);
        bool hard = PlayerPrefs.GetInt("HARD_MODE_ON", 0) != 0;
        if (hard)
        {
            Debug.Log("-------------------- aaa " + prgs.scoresHard+" "+scores);
            if (prgs.scoresHard < scores

                )
            {
                prgs.scoresHard = scores;
            }
        }
        else
        {
            Debug.Log("-------------------- bbb " + prgs.scores+" "+scores);
            if (prgs.scores < scores)
            {
                prgs.scores = scores;
            }
        }
         if (hard)
        {
            prgs.isOpenInHard = true;
        }
        prgs.isOpen = true;
        string val = prgs.GetString();
        string mapIdx = "MAP_DATA_"+idx.ToString().PadLeft(3,'0');
        
        PlayerPrefs.SetString(mapIdx, val);
        PlayerPrefs.Save();
        Debug.Log("----------------bbbb");
        // The in-memory copy is refreshed only for keys InitMapData already loaded, so
        // GetMapProgress returns the new string without re-reading PlayerPrefs.
        if (m_MapProgress.ContainsKey(idx.ToString().PadLeft(3, '0')))
        {
            Debug.Log("----------------cccc");
            m_MapProgress[idx.ToString().PadLeft(3, '0')] = val;
        }
    }

    /// <summary>
    /// If a following map exists, raises OPEN_LEVELS to that map's level when the stored value is
    /// not above it, and opens that map. Example: Index 8 gives map 9 and level 1; a stored 0 or 1
    /// becomes 1, and a stored 2 is left alone.
    /// </summary>
    void OpenNextMap(int Index)
    {
   
        int indexNext = Index + 1;
        
        if (m_MapList.Length > indexNext)
        {
            int val = indexNext / 9;
            int levels = PlayerPrefs.GetInt("OPEN_LEVELS");
            if (levels <=val)
            {
                PlayerPrefs.SetInt("OPEN_LEVELS", val);
                PlayerPrefs.Save();
                SaveProgress(0,indexNext);
            }
        }
        else
        {
        }
     
    }

    /// <summary>
    /// Pauses game objects through MoveObj when the app goes to the background and resumes them on
    /// return.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        
        if (This == null)
        {
            This = this;
        }
        if (pause)
        {
            MoveObj.PauseGame();
        }
        else
        {
           MoveObj.ResumeGame();
        }
    }

    /// <summary>
    /// Saves the run's score and opens the next map with a zero score; the higher-score check keeps
    /// any score that map already has. It then raises the open level count and shows the win
    /// screen. On the last map the next record does not exist, so that save only logs an error.
    /// </summary>
    void MapDone(int scores)
    {
        SaveProgress(scores, m_CurrSceneIndex);
        SaveProgress(0, m_CurrSceneIndex + 1);
        OpenNextMap(m_CurrSceneIndex);
        GameObject obj = InstantiatePrefab("GUIWin");
        obj.GetComponent<WinMenuHandler>().Init(scores);
    }
    void DeathMenu()
    {
        InstantiatePrefab("DeathMenu");
    }
    /// <summary>
    /// Rebuilds the current map from scratch; StartScene destroys the old instance first.
    /// </summary>
    void ReplayMap()
    {
        StartScene(m_MapList[m_CurrSceneIndex]);
    }
    void GameOver()
    {

    }
    void OffMap()
    {
        if (m_CurrScene != null)
        {
            // DestroyImmediate removes the map in this call rather than at the end of the frame.
            GameObject.DestroyImmediate(m_CurrScene);
        }
    }
    /// <summary>
    /// Advances to the following map. Past the last map it sets IS_HARD_MODE_SHOW, which
    /// HardbuttonHandler reads to show its toggle and StartScene reads at map 62. It then shows the
    /// map menu and rewinds to map 0.
    /// </summary>
    void NextMap()
    {
        m_CurrSceneIndex++;
        if (m_CurrSceneIndex >= m_MapList.Length)
        {
            int val = PlayerPrefs.GetInt("IS_HARD_MODE_SHOW", 0);
            if (val == 0)
            {
                PlayerPrefs.SetInt("IS_HARD_MODE_SHOW", 1);
            }
            PlayerPrefs.Save();
            MapMenu();
            m_CurrSceneIndex = 0;
            return;
        }
        StartScene(m_MapList[m_CurrSceneIndex]);
    }

    /// <summary>
    /// Stops or restarts the music source on its current clip; a missing source is ignored.
    /// </summary>
    internal void PlayStopResume(bool stop)
    {
        if (m_AudioSrc != null)
        {
            if (stop)
            {
                m_AudioSrc.Stop();
            }
            else
            {
                m_AudioSrc.Play();
            }
        }
    }

    /// <summary>
    /// An empty path stops the music. A clip that is already playing is left running, so moving
    /// between maps of one level keeps the music going. Any other path loads a new clip from
    /// Resources and starts it from the beginning.
    /// </summary>
    internal void PlayClip(string path_name, bool loop)
    {
        Debug.Log("PlayClip-------------- " + path_name);
        if (string.IsNullOrEmpty(path_name))
        {
            if (m_AudioSrc != null)
            {
                m_AudioSrc.Stop();
            }
            return;
        }
        if (m_AudioSrc.isPlaying && path_name == m_CurrClipName)
        {
            return;
        }
        Debug.Log(m_AudioSrc.isPlaying + " " + path_name + "==" + m_CurrClipName);
        m_AudioSrc.clip = (AudioClip)Resources.Load(path_name);
        m_CurrClipName = path_name;
        m_AudioSrc.loop = loop;
        m_AudioSrc.Play();
    }

    /// <summary>
    /// Pauses an effect that is playing; otherwise clears the clip, so a later ResumeFx plays
    /// nothing instead of replaying a finished sound.
    /// </summary>
    internal void PauseFx()
    {
        Debug.Log("PauseFx-------------- ");
        if (m_AudioSrcFX != null)
        {
            if (m_AudioSrcFX.isPlaying)
            {
                m_AudioSrcFX.Pause();
            }
            else
            {
                m_AudioSrcFX.clip = null;
            }
        }
       
    }

    /// <summary>
    /// Resumes the paused effect unless it is the clip named click, which is not replayed.
    /// </summary>
    internal void ResumeFx()
    {
        Debug.Log("ResumeFx-------------- ");
        if (m_AudioSrcFX != null&&m_AudioSrcFX.clip!=null)
        {

            Debug.Log("ResumeFx play-------------- click    " + m_AudioSrcFX.clip.name);
            if (m_AudioSrcFX.clip.name == "click")
            {
                return;
            }
            m_AudioSrcFX.Play();
        }
    }
    /// <summary>
    /// Plays on a new GameObject with its own AudioSource, so the sound overlaps the shared effect
    /// source and PauseFx does not touch it; AudioSourceDestroy is handed the clip length plus 30.
    /// </summary>
    internal void PlayFxEx(string path_name)
    {
        Debug.Log("PlayFxEx-------------- " + path_name);
        if (string.IsNullOrEmpty(path_name))
        {
            return;
        }
        GameObject go = new GameObject();
        AudioSource aSrc = go.AddComponent<AudioSource>();
        aSrc.clip = (AudioClip)Resources.Load(path_name);

        AudioSourceDestroy aDest = go.AddComponent<AudioSourceDestroy>();
        aDest.Init(aSrc.clip.length + 30);
        aSrc.Play();
    }

    /// <summary>
    /// Plays one non-looping effect on the shared effect source, cutting off the previous one. An
    /// empty path stops and clears the source, and the same effect is not restarted while it is
    /// still playing.
    /// </summary>
    internal void PlayFx(string path_name)
    {
        Debug.Log("PlayFx-------------- " + path_name);
        if (string.IsNullOrEmpty(path_name))
        {
            if (m_AudioSrcFX != null)
            {
                m_AudioSrcFX.Stop();
                m_AudioSrcFX.clip = null;
            }
            return;
        }
        if (m_AudioSrcFX.isPlaying && path_name == m_CurrFxName)
        {
            return;
        }
        m_AudioSrcFX.clip = (AudioClip)Resources.Load(path_name);
        m_CurrFxName = path_name;
        m_AudioSrcFX.loop = false;
        m_AudioSrcFX.Play();

    }

    void RemoveTutor()
    {
        // Hides all tutorial objects for any map after the first; on map 0 they stay as they are.
        if (m_CurrSceneIndex > 0 &&m_Tutor!=null)
        {
            for (int i = 0; i < m_Tutor.Length; i++)
            {
                if (m_Tutor[i] != null)
                {
                    m_Tutor[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void StartScene(string name)
    {
        // Destroys the current map immediately, so it is gone before its replacement is built;
        // maps 18, 36 and 54 play a full-screen movie, and map 62 plays one only once
        // IS_HARD_MODE_SHOW is set.
        GameObject.DestroyImmediate(m_CurrScene);
        Debug.Log(m_CurrSceneIndex+" name "+name);
        RemoveTutor();
        if (m_CurrSceneIndex == 18)
        {
            Handheld.PlayFullScreenMovie("More.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);      
        }

        if (m_CurrSceneIndex == 36)
        {
            Handheld.PlayFullScreenMovie("in_rocket.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
        }
        if (m_CurrSceneIndex == 54)
        {
            Handheld.PlayFullScreenMovie("sourcer.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
        }
        if (m_CurrSceneIndex == 62)
        {
            int val = PlayerPrefs.GetInt("IS_HARD_MODE_SHOW", 0);
            if (val != 0)
            {
                Handheld.PlayFullScreenMovie("planet.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
            } 
           
        }
       
        // Music comes from the level of the current index, so m_CurrSceneIndex must be set before
        // StartScene is called.
        PlayClip(m_LevelData[m_CurrSceneIndex / 9].sound_bg, true);
        // The map prefab loads from Resources under Maps/ and sits at the origin of m_SceneParent;
        // ResumeGame then lifts any earlier MoveObj pause.
        m_CurrScene = ((GameObject)Instantiate(Resources.Load("Maps/" + name)));
        m_CurrScene.transform.parent = m_SceneParent;
        m_CurrScene.transform.localScale = Vector3.one;
        m_CurrScene.transform.localPosition = Vector3.zero;
        MoveObj.ResumeGame();
    }

    internal int GetOpenLevels()
    {
        return PlayerPrefs.GetInt("OPEN_LEVELS", 0);
    }

    /// <summary>
    /// Loads every map's progress string into m_MapProgress under its three-digit index. A stored
    /// VERSION below m_CurrVersion first wipes all prefs, which also clears INITED. With INITED at
    /// 0, each map gets a fresh record (only map 0 open, in both modes, with zero scores) and the
    /// settings are saved. Otherwise the stored strings are read, and an absent one is read as
    /// empty. This must run only once per instance, because Dictionary.Add throws on a key that is
    /// already present.
    /// </summary>
    void InitMapData()
    {
        if (PlayerPrefs.GetInt("VERSION", 0) < m_CurrVersion)
        {
          
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            PlayerPrefs.SetInt("VERSION", m_CurrVersion);
            PlayerPrefs.Save();
        }
        int initialised = PlayerPrefs.GetInt("INITED", 0);
        for (int i = 0; i < m_MapList.Length; i++)
        {
            if (initialised == 0)
            {
                MapProgress prgs = new MapProgress();
                
                prgs.isOpenInHard=prgs.isOpen = (i == 0);
                prgs.name = m_MapList[i];
                prgs.scores = 0;
                prgs.scoresHard = 0;
                string ret = prgs.GetString();
                string strIdx = i.ToString().PadLeft(3, '0');
                PlayerPrefs.SetString("MAP_DATA_" + strIdx, ret);
                PlayerPrefs.Save();
                m_MapProgress.Add(strIdx, ret);
            }
            else
            {
                 string strIdx = i.ToString().PadLeft(3, '0');
                 string str = PlayerPrefs.GetString("MAP_DATA_" + strIdx, string.Empty);
                 PlayerPrefs.Save();
                 m_MapProgress.Add(strIdx, str);
            }
        }
        if (initialised == 0)
        {
            PlayerPrefs.SetInt("INITED", 1);
            m_Settings.Save();
        }
        PlayerPrefs.Save();
    }

    Dictionary<string, string> m_MapProgress = new Dictionary<string, string>();


    /// <summary>
    /// Pads the index to three digits ("5" becomes "005") and returns the cached record, or an
    /// empty string for an unknown index.
    /// </summary>
    internal string GetMapProgress(string index)
    {
        string key=index.ToString().PadLeft(3,'0');
        if (m_MapProgress.ContainsKey(key))
        {
            return m_MapProgress[key];
        }
        return string.Empty;
    }

    void Start()
    {
     

    // Start runs after Awake, so m_Settings already exists here; the map data is loaded before the
    // main menu is shown.
    m_AudioSrc.volume = m_Settings.m_MusicVolume;
    m_AudioSrcFX.volume = m_Settings.m_SoundVolume;
    m_AudioSrc.mute = m_Settings.m_MusicMute;
    m_AudioSrcFX.mute = m_Settings.m_SoundMute;

        InitMapData();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        m_CurrSceneIndex = 0;
        MainMenuClick();
    }

    /// <summary>
    /// Samples the accelerometer every TIME_ACC_UPDATE seconds. Axes below 0.5 in size count as 0,
    /// and a tilt on both axes is ignored, so at most one of x and y sets the angle. Example:
    /// (-0.8, 0.2) drops y and gives 0, and (0, 0.7) gives -90. The angle is broadcast as an int
    /// only when it changes.
    /// </summary>
    void Update()
    {

    
        if (curr_time_acc >= TIME_ACC_UPDATE)
        {
            // The timer is reset on the sampling frame, and that frame's deltaTime is not added.
            curr_time_acc = 0f;
            Vector3 dir = Input.acceleration;
            if (Mathf.Abs(dir.x) < 0.5f)
            {
                dir.x = 0;
            }
            if (Mathf.Abs(dir.y) < 0.5f)
            {
                dir.y = 0;
            }
            if (dir.y != 0f && dir.x != 0f)
            {
                return;
            }
            float currAngle = m_CurrAngle;
            // Normalizing keeps the signs of x and y, which are all the checks below use; a zero
            // vector stays zero and leaves the angle unchanged.
            dir.Normalize();
            if (dir.x < 0)
            {
                m_CurrAngle = 0;
            }
            if (dir.x > 0)
            {
                m_CurrAngle = 180;
            }
            if (dir.y < 0)
            {
                m_CurrAngle = 90;
            }
            if (dir.y > 0)
            {
                m_CurrAngle = -90;
            }
            if (currAngle == m_CurrAngle)
            {
                return;
            }
            m_Anchor.BroadcastMessage("RotateChanged", (int)m_CurrAngle);
        }
        else
        {
            curr_time_acc += Time.deltaTime;
        }
        
    }

    /// <summary>
    /// Subscribes a one-shot handler to the cross-fade's event and starts the fade; the handler
    /// unsubscribes itself, so later fades do not open the settings again.
    /// </summary>
    void OnSettingsClick()
    {
		CrossFadeHandler.m_Event += OnSettingsClickDone;
		m_CrossFade.SendMessage("StartEffect");
    }

    void OnSettingsClickDone()
    {
         CrossFadeHandler.m_Event -= OnSettingsClickDone;
        InstantiatePrefab("GUISettingsMain");
    }

	void OnGalleryClickWithoutEffect()
	{
		InstantiatePrefab("GUIGallery");
	}
    /// <summary>
    /// Uses the same one-shot fade pattern as OnSettingsClick, opening the gallery.
    /// </summary>
    void OnGalleryClick()
    {
		CrossFadeHandler.m_Event += OnGalleryClickDone;
		m_CrossFade.SendMessage("StartEffect");
    }

    void OnGalleryClickDone()
    {
        CrossFadeHandler.m_Event -= OnGalleryClickDone;
        InstantiatePrefab("GUIGallery");
    }

	/// <summary>
	/// Opens the main menu and removes the map at once, with no fade.
	/// </summary>
	void MainMenuClickWithoutEffect()
	{
		InstantiatePrefab("GUIMainMenu");
		GameObject.Destroy(m_CurrScene);
	}
    /// <summary>
    /// Fades first; OnMainMenuClickDone then opens the main menu and destroys the map.
    /// </summary>
    void MainMenuClick()
    {
        CrossFadeHandler.m_Event += OnMainMenuClickDone;
        m_CrossFade.SendMessage("StartEffect");
    }


    void OnMainMenuClickDone()
    {
        CrossFadeHandler.m_Event -= OnMainMenuClickDone;
        
        InstantiatePrefab("GUIMainMenu");
        GameObject.Destroy(m_CurrScene);
	}
	

}
