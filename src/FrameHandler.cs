using UnityEngine;

/// <summary>
/// The "Frame" object of the main scene: shows the frame texture of the current screen.
/// </summary>
public class FrameHandler : MonoBehaviour
{
    void Change(EScreenType type)
    {
        GetComponent<UITexture>().TextureName = "Frame/" + type;
    }
}
