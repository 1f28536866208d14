/*
 * Base ghost behaviour built on MoveObj. On start it finds the object named pacman, loads
 * per-phase durations and a speed scaled by difficulty and level index, and registers itself in a
 * static table keyed by ghost type. Each Think runs the base update and then advances a timed
 * phase machine, which subclasses read through m_CurrPhase. Subclasses steer with GetTarget, which
 * projects a cell ahead along the target's heading, or with MoveRandom, which picks among open
 * exits without reversing.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AIBase : MoveObj
{
  #region Переменные
  protected PacmanHandler m_Target;

  [SerializeField]
  protected PhaseTime[] m_phaseTime;
  [SerializeField] 
  protected PhaseTime[] m_phaseTimeHard;
  /// <summary>
  /// Filled once in Init from whichever array matches the difficulty. A phase listed twice makes
  /// Add throw, and a phase missing here makes the lookup in UpdatePhase throw.
  /// </summary>
  private Dictionary<Phase, PhaseTime> m_PhaseData = new Dictionary<Phase, PhaseTime>();

  private float curr_time;

  protected Phase m_PrevPhase;
  protected Phase m_CurrPhase;
  protected Ceil m_NextTarget;
  protected bool recalc = true;
  #endregion

  //Дёргать в методе перерасчета mecalc
  #region Состояние автомата
  protected void UpdatePhase()
  {
    curr_time += Time.deltaTime;

    // The comparison is strict, so with a 7 s phase and 0.02 s frames the switch comes on the
    // first frame after the total passes 7. Chase has no successor, so once it is reached the
    // timer just keeps resetting.
    if (m_PhaseData[m_CurrPhase].time < curr_time)
    {
      curr_time = 0.0f;
      m_PrevPhase = m_CurrPhase;
      if (m_CurrPhase == Phase.First)
        m_CurrPhase = Phase.Scatter;
      else if (m_CurrPhase == Phase.Scatter)
        m_CurrPhase = Phase.Chase;
      else if (m_CurrPhase == Phase.Frightened)
        m_CurrPhase = Phase.Chase;
    }
  }
  #endregion

  public abstract EAIType AItype { get; }

  #region Точки возрождения для призраков
  [SerializeField]
  protected string NameRespPoint= string.Empty;

  protected override string GetNamePoint()
  {
    return NameRespPoint;
  }
  #endregion

  #region Получение цели движения в 3 точки от текущей (призрак мог не преодолеть растояние в 3 т.)
  protected Ceil GetTarget(int iter)
  {
    // Walks iter cells from the target's cell along its current heading. When the way ahead is
    // blocked a random neighbour is taken instead, but the next step still tries the target's
    // heading, because old_dir is never read.
    Ceil next = m_Target.m_CurrCeil;
    Ceil.MoveSide old_dir = Ceil.MoveSide.none;
    while (iter > 0)
    {
        Ceil n = MapHandler.GetNextCeilByDirection(next, m_Target.m_CurrDirection, out old_dir);
        if( n==null )
        {
            //последняя клетка
            n=MapHandler.GetRandomCeil(next, out old_dir);
            if(n==null)
            {
                //сюда мы попасть не можем
                return next;
            }
            
            //если клетка не ноль (попадалось выше)
            next=n;
            iter--;
        }
        else
        {
            next=n;
            iter--;
        }
    }
    return next;
  }
  #endregion

  public static float GetSquareDistance(Ceil c1, Ceil c2)
  {
    if (c1== null || c2 == null)
      return 0;

    // Squared Euclidean distance in cell units: (1,2) to (4,6) gives 9 + 16 = 25. A null cell
    // yields 0, the same as two identical cells.
    return (c2.X - c1.X) * (c2.X - c1.X) + (c2.Y - c1.Y) * (c2.Y - c1.Y);
  }

  #region Разнообразные движения
  protected void MoveRandom()
  {
    var dirs = PossibleDirections();
    if (dirs.Count > 0)
    {
      int index = Random.Range(0, dirs.Count);
      // A reverse pick is dropped rather than redrawn, so on that call the ghost keeps its heading
      // and never turns back here.
      if (dirs[index]!= MoveObj.InverseDirection(m_CurrDirection))
        m_CurrDirection = dirs[index];
    }
  }

  public List<Ceil.MoveSide> PossibleDirections()
  {
    var lstdir = new List<Ceil.MoveSide>();

    if (m_CurrCeil.IsPossibleMove(Ceil.MoveSide.up))
      lstdir.Add(Ceil.MoveSide.up);
    if (m_CurrCeil.IsPossibleMove(Ceil.MoveSide.down))
      lstdir.Add(Ceil.MoveSide.down);
    if (m_CurrCeil.IsPossibleMove(Ceil.MoveSide.left))
      lstdir.Add(Ceil.MoveSide.left);
    if (m_CurrCeil.IsPossibleMove(Ceil.MoveSide.right))
      lstdir.Add(Ceil.MoveSide.right);

    return lstdir;
  }
  
  public bool PossibleDirection(Ceil.MoveSide d)
  {
      return m_CurrCeil.IsPossibleMove(d);
  }
  #endregion

  #region Инициализация работы призраков
  /// <summary>
  /// Функция окончания инициализации изменчивых данных - отдельная,
  /// в противовес инициализации данных по-умолчанию.
  /// </summary>
  protected override void OnStarted()
  {
      m_Target = GameObject.Find("pacman").GetComponent<PacmanHandler>();
      Init();

      // The table is static and keeps the first ghost of each type; later instances of the same
      // type are not registered.
      if(!m_Ghost.ContainsKey(AItype))
      {
          m_Ghost.Add(AItype, this);
      }
  }

  protected static Dictionary<EAIType, MoveObj> m_Ghost=new Dictionary<EAIType, MoveObj>();
  /// <summary>
  /// Инициализация фаз и скорости на основании режима сложности и текущего уровня.
  /// </summary>
  private void Init()
  {
      var ishardmode = (PlayerPrefs.GetInt("HARD_MODE_ON", 0) != 0);
      if (ishardmode)
      {
          foreach (var pt in m_phaseTimeHard)
              m_PhaseData.Add(pt.m_Phase, pt);
          Speed = HardSpeed;
          if (Gamehandler.This.CurrIndex == 0)
          {
              Speed = HardSpeed;
          }
          else
          {
              // Each preceding level adds a fixed step of Speed*0.2/62, because Speed is not
              // reassigned until the break. With Speed 5 at level 3 this gives 5 + 3 × 0.0161 ≈
              // 5.048. If CurrIndex is not below the map count, Speed keeps HardSpeed.
              float speed = Speed;
              for (int i = 0; i < Gamehandler.This.m_MapList.Length; i++)
              {
                  if (i == Gamehandler.This.CurrIndex)
                  {
                      Speed = speed;
                      break;
                  }
                  speed += Speed / 100f * 20f / 62f;
              }
          }
      }
      else
      {
          foreach (var pt in m_phaseTime)
              m_PhaseData.Add(pt.m_Phase, pt);
          if (Gamehandler.This.CurrIndex == 0)
          {
              Speed = Speed - Speed / 100f * 20f;
          }
          else
          {
              // Normal mode starts 20 % below the inspector speed, but the per-level step still
              // uses the unreduced Speed. A base of 5 gives 4 at level 0 and about 4.032 at level
              // 2. If CurrIndex is not below the map count, the unreduced speed stays.
              float speed = Speed - Speed / 100f * 20f;
              for (int i = 0; i < Gamehandler.This.m_MapList.Length; i++)
              {
                  if (i == Gamehandler.This.CurrIndex)
                  {
                      Speed = speed;
                      break;
                  }
                  speed += Speed / 100f * 20f / 62f;
              }
          }
      }

  }
  #endregion

  protected override void Think()
  {
    base.Think();
    UpdatePhase();
  }
}
