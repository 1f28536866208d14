/*
 * Shows a hard-mode toggle only once IS_HARD_MODE_SHOW is set, flips the HARD_MODE_ON flag in
 * PlayerPrefs, and swaps the button texture to match.
 */
using UnityEngine;

public class HardbuttonHandler : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
    }


    [SerializeField]
    UIWidget m_Texture;

   /// <summary>
   /// Inverts and saves the flag: a stored 0 becomes 1 and shows button_on.
   /// </summary>
   internal void SetClick()
    {
        bool hardMode=(PlayerPrefs.GetInt("HARD_MODE_ON",0)!=0);
        hardMode = !hardMode;
        PlayerPrefs.SetInt("HARD_MODE_ON", hardMode ? 1 : 0);
        PlayerPrefs.Save();
        if (hardMode)
        {
            m_Texture.TextureName = "Maps/MapMenu/button_on";
        }
        else
        {
            m_Texture.TextureName = "Maps/MapMenu/button_of";
        }
    }
    void OnDestroy()
    {
    }
    /// <summary>
    /// The button's object is deactivated until the show flag is set; otherwise its texture
    /// reflects the saved mode.
    /// </summary>
    void Awake()
    {
        int val = PlayerPrefs.GetInt("IS_HARD_MODE_SHOW", 0);
        if (val == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {

            int hardMode = PlayerPrefs.GetInt("HARD_MODE_ON", 0);
            if (hardMode != 0)
            {
                m_Texture.TextureName = "Maps/MapMenu/button_on";
            }
            else
            {
                m_Texture.TextureName = "Maps/MapMenu/button_of";
            }
        }
    }
}
