/*
 * Turns player input into a direction vector and sends it as OnJoystick to Receiver, using one
 * source per frame. Tilt is used when the accelerometer setting is on; otherwise the swipe setting
 * picks a swipe or a drag joystick. Before each send, the matching static hook (m_DoneJoy,
 * m_DoneAccel or m_DoneSwipe) is invoked if set. Tilt is measured against a rest reading taken at
 * Start and again on any frame with a touch. Nothing runs while MoveObj.MPause is set.
 */
using UnityEngine;
using System;

public class Joystick : MonoBehaviour
{
  #region Начальные переменные
  /// <summary>
  /// Minimum length of a swipe or drag vector, in its own units, before it is sent.
  /// </summary>
  private const int SHARPNESS = 2;
  /// <summary>
  /// Swipes held this many seconds or longer are discarded.
  /// </summary>
  private const float SWIPE_TIME = 1.0f;
  
  internal static System.EventHandler m_DoneJoy;
  internal static System.EventHandler m_DoneAccel;
  internal static System.EventHandler m_DoneSwipe = null;
  //какой-то центр джойстика.
  //точнее метка - кружочек в центре джойстика.
  public Transform centerPoint;
  //последняя позиция
  private Vector3 lastPos;
  //prev pos - последняя позиция
  private Vector3 prevPos = Vector3.zero;
  //последнее известное направление
  internal Vector3 curr_down_dir = Vector3.zero;
  
  //joys radius - сохраняет размер радиуса кружочка самого джойстика
  private float joystickRadius;
  private Plane plane;
  private int cntFrame;
  private int cntFramePressed;
  private bool isPressed;
  #endregion

  #region Joy
    Vector3 m_StartPoint=Vector3.zero;
    Vector3 m_CurrPoint=Vector2.zero;
    Vector3 m_Direction=Vector2.zero;
    Vector3 m_LastDirection=Vector2.zero;
    Vector3 tmp_dir=Vector3.zero;
    bool bTouch=false;
  #endregion

  #region Show direction
  private int frames=0;
  #endregion

  #region Если включён Accelerometr
  void UpdateAccel()
  {
    //считать показания акселерометра
    Vector3 dir = Input.acceleration - curr_down_dir;
    //порог = 0.04f по оси X
    if(Math.Abs(dir.x)<0.04f)
    {
        dir.x=0.0f;
    }
    //порог = 0.04f по оси Y
    if(Math.Abs(dir.y)<0.04f)
    {
        dir.y=0.0f;
    }
    //умножаем на чувствительность из настроек
    dir.x *= 10.0f + Gamehandler.This.m_Settings.m_Sence * 1000.0f;
    dir.y *= 10.0f + Gamehandler.This.m_Settings.m_Sence * 1000.0f;
    // After a 0.04 dead zone and a gain of 10 + sense×1000, tilt is reduced to its dominant axis:
    // a delta of (0.1, 0.03) with sense 0.01 becomes (2, 0). Equal axes, including both zero, send
    // nothing.
    if(Mathf.Abs(dir.x)>Mathf.Abs(dir.y))
    {
        dir.y=0.0f;
    }
    else
    if(Mathf.Abs(dir.x)<Mathf.Abs(dir.y))
    {
        dir.x=0.0f;
    }
    else
    {
        return;
    }
    // Only changes are sent, so a steady tilt produces one message. The hook receives the vector
    // as its sender.
    if(last_x!=dir.x || last_y!=dir.y)
    {
        last_x=dir.x;
        last_y=dir.y;
        tmp_dir=new UnityEngine.Vector3(dir.x, dir.y,0.0f);
        if(Receiver!=null)
        {
            if(m_DoneAccel!=null)
            {
                m_DoneAccel(tmp_dir, null);
            }
	        Receiver.SendMessage("OnJoystick",tmp_dir, SendMessageOptions.DontRequireReceiver);
        }
    }
  }
  #endregion

  #region Если включён Swipe
  float last_x=0;
  float last_y=0;
  float SwipeStart=0;
  Vector3 pos=Vector3.zero;
  void Swipe()
  {
    if(Input.GetMouseButton(0))
    {
        if(!bSwipe)
        {
            pos=Input.mousePosition;
            SwipeStart=Time.time;
        }
        bSwipe=true;
    }
    else
    {
        if(bSwipe)
        {
            // On release the raw displacement is sent, not snapped to an axis: a 0.3 s swipe of
            // (40, 5) pixels sends (40, 5, 0). Nothing is sent without a Receiver.
            float duration = Time.time - SwipeStart;
            if(duration < SWIPE_TIME)
            {
                Vector3 dir= Input.mousePosition - pos;
                if(Receiver!=null)
                {
                    if(dir.magnitude>SHARPNESS)
                    {
                        if(m_DoneSwipe!=null)
                        {
                            m_DoneSwipe(null, null);
                        }
                        Receiver.SendMessage("OnJoystick",dir, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            // Reset on every release, whether sent or not, so the next press records a fresh start
            // point and time.
            bSwipe=false;
            SwipeStart=0;
        }
    }
  }
  #endregion

  #region Если включён обычный джойстик
  public GameObject Receiver;
  Vector3 Last=Vector3.up;

  void Joy()
        {
            if (Input.GetMouseButton(0))
            {
                if (!bTouch)
                {
                    frames = 0;
                    bTouch = true;
                    m_StartPoint = Input.mousePosition;
                }
                else
                {
                    // The drag offset from the anchor is scaled by 10 + sense×10 and kept on its
                    // larger axis: (3, 1) pixels at sense 0 becomes (30, 0).
                    Vector3 dir = (Input.mousePosition - m_StartPoint) * (10f + Gamehandler.This.m_Settings.m_Sence * 10.0f);

                    if (Mathf.Abs(dir.x)>Mathf.Abs(dir.y))
                    {
                        dir.y = 0.0f;
                        Last = dir;
                    }
                    else
                    if (Mathf.Abs(dir.x) < Mathf.Abs(dir.y))
                    {
                        dir.x = 0.0f;
                        Last = dir;
                    }
                    else
                    {
                        // On a tie, such as no movement, the last direction (up at first) is
                        // reused, so holding still keeps resending it.
                        dir = Last;
                    }
                    // Every sixth frame the anchor moves to the current pointer, so the direction
                    // follows recent motion rather than the whole drag.
                    if((++frames)>5)
                    {
                        frames = 0;
                        m_StartPoint = Input.mousePosition;
                    }

                    if (Receiver != null)
                    {
                        if (dir.magnitude > SHARPNESS)
                        {
                            if (m_DoneJoy != null)
                            {
                                m_DoneJoy(dir, null);
                            }
                            Receiver.SendMessage("OnJoystick", dir, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
            else
            {
                bTouch = false;
            }
        }
  #endregion

  #region Инициализация ивентов
  void OnAccelSwitch(object sender, EventArgs e)
    {
      // The sender carries the new bool value; any other type makes the cast throw.
      Gamehandler.This.m_Settings.m_accel = (bool)sender;
    }

    // Use this for initialization
    
  void Start()
  {
    // Assignment replaces any handler set earlier, so the last Joystick to start receives the
    // switch.
    MainMenuHandler.m_OnAccelSwitch = OnAccelSwitch;
    curr_down_dir = Input.acceleration;
    plane = new Plane(transform.forward, transform.position);
    joystickRadius = 2.0f;
    if (!centerPoint)
    {
      centerPoint = transform.FindChild("Center");
      if (!centerPoint)
      {
        Debug.LogWarning("UIDragTarget.Start: Center of the joystick is not found.");
      }
    }
  }
  #endregion

  #region Обновление ввода
  bool bSwipe;
  //общАя работа с объектом
  //Работаем фреймами!
  void Update()
  {
        if(MoveObj.MPause)
        {
            return;
        }
        if(!Gamehandler.This.m_Settings.m_accel)
        {
            if(Gamehandler.This.m_Settings.m_swipe)
            {
                Swipe();
            }
            else
            {
                Joy();
            }
        }
        else
        {
            // Any touch recalibrates, so the current tilt becomes neutral and the next delta is
            // near zero.
            if (Input.touchCount > 0)
            {
                curr_down_dir = Input.acceleration;
            }
            UpdateAccel();
        }

  }
  #endregion

  #region Ненужное старое

  void LateUpdate()
  {
  }

  void OnDrag(Vector2 delta)
  {
  }
  #endregion

  #region Ненужное старое
  private void SendMessageOnJoystick(Vector3 newPos)
  {
      Vector2 Joypos = new Vector2(newPos.x <= joystickRadius ? newPos.x : 1.0f,
          newPos.y <= joystickRadius ? newPos.y : 1.0f);

      gameObject.SendMessage("OnJoystick", Joypos, SendMessageOptions.DontRequireReceiver);

      if (Receiver != null)
          Receiver = GameObject.Find("pacman");
      if (Receiver != null)
          Receiver.SendMessage("OnJoystick", Joypos, SendMessageOptions.DontRequireReceiver);
      prevPos = newPos;
  }
  private void AssignReceiver(GameObject pacman)
  {
    Receiver= pacman;
  }
  #endregion
}
