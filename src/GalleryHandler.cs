/*
 * Shows a gallery of COUNT pictures, each with a localized caption and text. Left and right clicks
 * step an index with wrap-around, and UpdateControls pushes the matching texture and locale IDs to
 * whichever layout, 480 or 800, is active. Exit waits for a cross-fade event before going back to
 * the main menu.
 */
using UnityEngine;

public class GalleryHandler : MonoBehaviour
{
    const int COUNT = 21;

    Gamehandler m_Gamehandler;
    [SerializeField]
    UIDraggablePanel m_Drag480;
    [SerializeField]
    UIDraggablePanel m_Drag800;

    /// <summary>
    /// Always equals LocaleBase + 2 * m_CurrIndex: the caption uses this ID and the body text uses
    /// the next one.
    /// </summary>
    int m_CurrLocale;
    int m_CurrIndex;
    [SerializeField] Transform m_800;
    [SerializeField] Transform m_480;
    [SerializeField]
    UITexture m_fruit800;
    [SerializeField]
    UITexture m_fruit480;

    [SerializeField]
    UILabel m_Caption800;
    [SerializeField]
    UILabel m_Text800;
    [SerializeField]
    UILabel m_Caption480;
    [SerializeField]
    UILabel m_Text480;
    [SerializeField]
    private int LocaleBase = 1000;


	// Use this for initialization
	void Start () {
        GameObject.Find("Frame").SendMessage("Change", EScreenType.galery);
        m_CurrLocale = LocaleBase;
        m_Gamehandler = Gamehandler.This;

        Gamehandler.Rotate(m_800, m_480, transform);

        // Tells Gamehandler to drop the current map before the first picture is shown.
        m_Gamehandler.SendMessage("OnDestroyMap");
        UpdateControls();
	}
    void OnDestroy()
    {
       
    }    


    private void OnLeftClick(int prm)
    {
        m_CurrIndex++;
        m_CurrLocale+=2;
        // Wraps from the last picture back to the first. With COUNT 21, index 20 becomes 0 and the
        // locale is reset to LocaleBase.
        if (m_CurrIndex >= GalleryHandler.COUNT)
        {
            m_CurrIndex = 0;
            m_CurrLocale = LocaleBase;
        }
        UpdateControls();
    }
    private void OnUpdateAfterRotation()
    {
        UpdateControls();
    }
    private void UpdateControls()
    {
        // With LocaleBase 1000 and index 3, the texture is "gallery/3", the caption ID is 1006 and
        // the text ID is 1007.
        string name = "gallery/"+m_CurrIndex;
        // The 480 layout is used when its fruit texture is active in the hierarchy; otherwise the
        // 800 layout is updated.
        if (m_fruit480.gameObject.activeInHierarchy)
        {
            m_fruit480.TextureName = name;
            m_Caption480.LocaleID = m_CurrLocale;
            m_Text480.LocaleID = m_CurrLocale+1;
            m_Caption480.UpdateLocale();
            m_Text480.UpdateLocale();

            // The two layouts scroll back with different targets and strengths: (0, 10) at 120
            // against zero at 12.
            SpringPanel.Begin(m_Drag480.gameObject, new Vector2(0f, 10f), 120);
        }
        else
        {
            m_fruit800.TextureName = name;
            m_Caption800.LocaleID = m_CurrLocale;
            m_Text800.LocaleID = m_CurrLocale+1;
            m_Caption800.UpdateLocale();
            m_Text800.UpdateLocale();

            SpringPanel.Begin(m_Drag800.gameObject, Vector2.zero, 12);
        }

        // Lets every child component that handles ResetPosition reset itself after the content
        // changes.
        gameObject.BroadcastMessage("ResetPosition");
    }
    private void OnRightClick(int prm)
    {
        Debug.Log("0 ---" + m_CurrIndex + " " + m_CurrLocale + " " + GalleryHandler.COUNT);
        m_CurrIndex--;
        m_CurrLocale-=2;
        // Wraps backwards. From index 0 it goes to 20, with locale 1000 + 20 * 2 = 1040.
        if (m_CurrIndex < 0)
        {
            m_CurrIndex = GalleryHandler.COUNT - 1;
            m_CurrLocale = LocaleBase + m_CurrIndex * 2;
            Debug.Log("1 ---" + m_CurrIndex + " " + m_CurrLocale );
        }
        UpdateControls();
    }

    private void OnExitClick(int prm)
    {
        // The handler runs once the fade reports completion, not right away.
        CrossFadeHandler.m_Event += OnExitClickDone;
        Gamehandler.This.StartFadeEffect();
    }
    void OnExitClickDone()
    {
        // Unsubscribes first, so later fades do not call this handler again on a destroyed
        // gallery.
        CrossFadeHandler.m_Event -= OnExitClickDone;
        Gamehandler.This.SendMessage("MainMenuClickWithoutEffect");
        Destroy(gameObject);
    }

}
