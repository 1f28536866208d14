using UnityEngine;

/// <summary>
/// On each screen: takes the current angle when the screen opens, receives Gamehandler's
/// RotateChanged broadcast, turns the screen to the new angle with its 800 or 480 layout, then lets
/// the screen's handlers redraw.
/// </summary>
public class RotateHandler : MonoBehaviour
{
    [SerializeField]
    Transform m_800;
    [SerializeField]
    Transform m_480;

    void Start()
    {
        Gamehandler.Rotate(m_800, m_480, transform);
    }

    void RotateChanged(int angle)
    {
        Gamehandler.Rotate(m_800, m_480, transform);
        BroadcastMessage("OnUpdateAfterRotation", SendMessageOptions.DontRequireReceiver);
    }
}
