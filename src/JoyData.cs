/*
 * Holds a touch-down position and a joystick state, starting at zero and none.
 */
using UnityEngine;

class JoyData
{

    public Vector2 pos_down=Vector2.zero;
    public EJState joyState = EJState.none;
}
