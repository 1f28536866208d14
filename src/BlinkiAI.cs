/*
 * Steers the red ghost on the cell grid. Each Think runs the base update and phase timer, stops if
 * SpeedCoeff is zero, then picks a direction for the current phase and moves by one frame's step.
 * A direction is chosen only while recalc is set: MoveToTarget sets it on entering a new cell and
 * the Move methods clear it, so a choice happens once per cell. Chase and First aim three cells
 * ahead of the player, Scatter aims at the map's fixed target for this ghost, and Frightened turns
 * randomly.
 */
using UnityEngine;

public class BlinkiAI : AIBase
{
    #region Конструктор
    public BlinkiAI()
    { }
    #endregion

    #region Переменные
    public override EAIType AItype
    {
        get { return EAIType.Blinki; }
    }

    private Vector3 target = Vector3.zero;
    public bool DBG_PATH = true;
    #endregion

    protected void Start()
    {
        base.Start();
    }

    #region Различные стратегии перемещения
    protected void MoveAsRed(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {
        // recalc is cleared before the null check, so a missing target keeps the current heading
        // until the next cell is entered.
        if(!recalc)return;
        recalc=false;
        Ceil.MoveSide new_move_dir = m_CurrDirection;
        var t = GetTarget(3);
        if (t == null) return;
        // The axis with the larger gap is tried first. From (10,5) toward (4,6) the gap is 6
        // against 1, so a horizontal move is tried, and the vertical one only if that side is
        // closed or would reverse.
        if (Mathf.Abs(m_CurrCeil.X - t.X) > Mathf.Abs(m_CurrCeil.Y - t.Y))
        {
            if (IsLeft(t))
                new_move_dir = Ceil.MoveSide.left;
            else
                new_move_dir = Ceil.MoveSide.right;

            if (!checkDirection(new_move_dir) || new_move_dir == InverseDirection(m_CurrDirection))
            {
                if (IsBelow(t))
                    new_move_dir = Ceil.MoveSide.down;
                else
                    new_move_dir = Ceil.MoveSide.up;
            }
        }
        else
        {
            if (IsBelow(t))
                new_move_dir = Ceil.MoveSide.down;
            else
                new_move_dir = Ceil.MoveSide.up;

            if (!checkDirection(new_move_dir) || new_move_dir == InverseDirection(m_CurrDirection))
            {
                if (IsLeft(t))
                    new_move_dir = Ceil.MoveSide.left;
                else
                    new_move_dir = Ceil.MoveSide.right;
            }
        }
        // The fallback can still produce a reverse, which is replaced by the current heading. If
        // that way is closed, the preference order d1..d4 goes to MoveInFavoriteDirection.
        if (new_move_dir == InverseDirection(m_CurrDirection))
            new_move_dir = m_CurrDirection;
        if (checkDirection(new_move_dir))
            m_CurrDirection = new_move_dir;
        else
            MoveInFavoriteDirection(d1, d2,d3, d4);
    }



    private void CalcTarget()
    {
        // The First and Chase phases chase the target. Frightened moves randomly, and Scatter heads
        // to the scatter target.
        if (m_CurrPhase == Phase.First || m_CurrPhase == Phase.Chase)
            MoveAsRed(Ceil.MoveSide.down, Ceil.MoveSide.left, Ceil.MoveSide.right, Ceil.MoveSide.up);
        else if (m_CurrPhase == Phase.Frightened)
            MoveAsFrightened(Ceil.MoveSide.down, Ceil.MoveSide.left, Ceil.MoveSide.right, Ceil.MoveSide.up);
        else
            MoveAsScatter(Ceil.MoveSide.down, Ceil.MoveSide.left, Ceil.MoveSide.right, Ceil.MoveSide.up);
    }

    /// <summary>
    /// The preferred directions are taken so the signature matches the other strategies but are not
    /// used here.
    /// </summary>
    protected void MoveAsFrightened(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {
        if(!recalc)return;
        recalc=false;
        MoveRandom();
    }

    protected void MoveAsScatter(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {
        if(!recalc)return;
        recalc=false;
        Ceil.MoveSide new_move_dir = m_CurrDirection;
        // Same steering as MoveAsRed, but toward a fixed map target. There is no null check here,
        // so the map must supply a cell.
        var t = m_Map.GetTarget(EAIType.Blinki);
        if (Mathf.Abs(m_CurrCeil.X - t.X) > Mathf.Abs(m_CurrCeil.Y - t.Y))
        {
            if (IsLeft(t))
                new_move_dir = Ceil.MoveSide.left;
            else
                new_move_dir = Ceil.MoveSide.right;

            if (!checkDirection(new_move_dir) || new_move_dir == InverseDirection(m_CurrDirection))
            {
                if (IsBelow(t))
                    new_move_dir = Ceil.MoveSide.down;
                else
                    new_move_dir = Ceil.MoveSide.up;
            }
        }
        else
        {
            if (IsBelow(t))
                new_move_dir = Ceil.MoveSide.down;
            else
                new_move_dir = Ceil.MoveSide.up;

            if (!checkDirection(new_move_dir) || new_move_dir == InverseDirection(m_CurrDirection))
            {
                if (IsLeft(t))
                    new_move_dir = Ceil.MoveSide.left;
                else
                    new_move_dir = Ceil.MoveSide.right;
            }
        }
        if (new_move_dir == InverseDirection(m_CurrDirection))
            new_move_dir = m_CurrDirection;
        if (checkDirection(new_move_dir))
            m_CurrDirection = new_move_dir;
        else
            MoveInFavoriteDirection(d1, d2,d3, d4);
    }
    #endregion

    #region Простое перемещение к текущей цели
    private void MoveToTarget()
    {
        // Step length adds 0.5 per level index on top of Speed. Speed 4 at index 2 with 0.02 s
        // frames gives 5 × 0.02 = 0.1 units.
        Vector3 newpos = this.gameObject.transform.localPosition + (MoveDirection * Time.deltaTime * (Speed+ (Gamehandler.This.CurrIndex * 0.5f)));
        Ceil newceil = m_Map.GetCeil(newpos);
        // The move is taken only if the new point lies in a walkable cell and the current cell
        // allows this heading. Otherwise the ghost reverses and stays put this frame.
        if (newceil != null && newceil.m_Walkable && m_CurrCeil.IsPossibleMove(Ceil.MoveSideByMoveDir(MoveDirection)))
        {
            Vector3 ceilcenter = newceil.GetPosition();
            // Snapping the cross-axis coordinate to the cell centre keeps the ghost on the
            // corridor line. On crossings, m_CurrSide decides which axis is snapped.
            if (newceil.m_Dir == Ceil.LineDirection.cross)
            {
                if (m_CurrSide == Ceil.MoveSide.left || m_CurrSide == Ceil.MoveSide.right)
                {
                    newpos.y = ceilcenter.y;
                }
                else
                    if (m_CurrSide == Ceil.MoveSide.down || m_CurrSide == Ceil.MoveSide.up)
                    {
                        newpos.x = ceilcenter.x;
                    }

            }
            else if (newceil.m_Dir == Ceil.LineDirection.vertical)
            {
                
                    newpos.x = ceilcenter.x;
            }
            else if (newceil.m_Dir == Ceil.LineDirection.horizontal)
            {
                newpos.y = ceilcenter.y;
            }
            // A new decision is flagged only on a cell change, so the heading is never re-chosen
            // mid-cell.
            if(m_CurrCeil!=newceil)
                recalc=true;
            m_CurrCeil = newceil;

            this.gameObject.transform.localPosition = newpos;
        }
        else
        {
            m_CurrDirection = InverseDirection(m_CurrDirection);
        }
    }
    #endregion

    #region Перемещение согласно настроенной стратегии
    protected override void Think()
    {
      
      base.Think();
      // A zero SpeedCoeff freezes steering and movement, though the phase timer in base.Think
      // still runs.
      if(SpeedCoeff==0){return;}
      CalcTarget();
      MoveToTarget();
    }
    #endregion

}
