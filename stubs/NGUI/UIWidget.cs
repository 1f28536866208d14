// Stand-in for the UI widget library's widgets (UIWidget, labels, textures, sprites, atlas
// and font holders, anchor): they hold what a player would see; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Pivot pivot = Pivot.Center;
    public Color color = Color.white;
    [SerializeField] string m_TextureName = string.Empty;

    /// <summary>The name of the texture shown.</summary>
    public string TextureName { get { return m_TextureName; } set { m_TextureName = value; } }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;

    [SerializeField] int m_LocaleID = -1;

    /// <summary>Setting it shows that id's text from Locale.</summary>
    public int LocaleID
    {
        get { return m_LocaleID; }
        set { m_LocaleID = value; UpdateLocale(); }
    }

    void Awake()
    {
        if (m_LocaleID >= 0) UpdateLocale();
    }

    /// <summary>Reads the text of LocaleID again (the receiver of Gamehandler.UpdateLocales).</summary>
    public void UpdateLocale()
    {
        if (m_LocaleID >= 0) text = Locale.GetText(m_LocaleID);
    }
}

public class UITexture : UIWidget { }

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = string.Empty;
}

public class UISlicedSprite : UISprite
{
    public Vector4 border;
}

public class UIFont : MonoBehaviour { }

public class UIAnchor : MonoBehaviour { }
