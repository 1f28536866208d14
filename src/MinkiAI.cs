/*
 * Moves an AIBase agent over the cell grid, chasing its target from afar but turning aside when
 * close. Think runs the base logic, then, unless SpeedCoeff is zero, CalcTarget chooses a
 * direction by phase and MoveToTarget advances along it. recalc is set on entering a new cell and
 * cleared by the direction methods, so a choice is made once per cell. In Chase the goal comes
 * from GetTarget. Phases other than Chase and Frightened head for the map's fixed cell for Minki.
 */
using UnityEngine;


public class MinkiAI : AIBase
{
    public override EAIType AItype
    {
        get { return EAIType.Minki; }
    }


    Vector3 target = Vector3.zero;

    // Use this for initialization
    protected void Start()
    {
        base.Start();
    }

    /// <summary>
    /// When AIBase.GetSquareDistance between the two cells is below 10, the goal switches to the
    /// map's fixed cell for Minki, the same one the scatter phase uses. Otherwise the goal is
    /// m_Target's cell. m_Target must be set, since it is read before any check.
    /// </summary>
    Ceil GetTarget()
    {
        if (AIBase.GetSquareDistance(m_Target.m_CurrCeil, m_CurrCeil) <10f)
        {
            return m_Map.GetTarget(AItype);
        }
		return m_Target.m_CurrCeil;
    }

 
    /// <summary>
    /// Chooses a direction toward GetTarget's cell. The larger-distance axis comes first, and the
    /// other axis is used if that side is blocked or would reverse. A reversal is replaced by the
    /// current direction, and MoveInFavoriteDirection with d1 to d4 takes over if the result is
    /// still blocked. Example: at (4,10) with the goal at (6,2), |dy| 8 beats |dx| 2, so IsBelow
    /// decides between down and up first.
    /// </summary>
    protected void MoveAsRed(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {
        if (recalc == false) return;

        // recalc is cleared first, so a null goal or cell skips choosing until the next cell
        // change.
        recalc = false; //recalc direction


        Ceil.MoveSide newDir = m_CurrDirection;

        Ceil target = GetTarget();

        if (target == null || m_CurrCeil == null)
        {
            return;
        }

        // A tie takes the vertical branch.
        if (Mathf.Abs(m_CurrCeil.X - target.X) > Mathf.Abs(m_CurrCeil.Y - target.Y))
        {
            if (IsLeft(target))
            {
                newDir = Ceil.MoveSide.left;
            }
            else
            {
                newDir = Ceil.MoveSide.right;
            }
            if (checkDirection(newDir) == false || newDir == InverseDirection(m_CurrDirection))
            {
                if (IsBelow(target))
                {
                    newDir = Ceil.MoveSide.down;
                }
                else
                {
                    newDir = Ceil.MoveSide.up;
                }
            }
        }
        else
        {
            if (IsBelow(target))
            {
                newDir = Ceil.MoveSide.down;
            }
            else
            {
                newDir = Ceil.MoveSide.up;
            }

            if (checkDirection(newDir) == false || newDir == InverseDirection(m_CurrDirection))
            {
                if (IsLeft(target))
                {
                    newDir = Ceil.MoveSide.left;
                }
                else
                {
                    newDir = Ceil.MoveSide.right;
                }
            }
        }

        if (newDir == InverseDirection(m_CurrDirection)) newDir = m_CurrDirection;

        if (checkDirection(newDir))//if new direction posssible, move in new direction
        {
            m_CurrDirection = newDir;
        }
        else
        {
            MoveInFavoriteDirection(d1, d2, d3, d4);
        }

    }

    void CalcTarget()
    {

        if (m_CurrPhase == Phase.Chase)
        {
            MoveAsRed(Ceil.MoveSide.down, Ceil.MoveSide.left, Ceil.MoveSide.right, Ceil.MoveSide.up);
        }
        else if (m_CurrPhase == Phase.Frightened)
        {
            MoveAsFrightened(Ceil.MoveSide.down, Ceil.MoveSide.left, Ceil.MoveSide.right, Ceil.MoveSide.up);
        }
        else
        {
            MoveAsScatter(Ceil.MoveSide.down, Ceil.MoveSide.left, Ceil.MoveSide.right, Ceil.MoveSide.up);
        }
    }


    /// <summary>
    /// Empty, so while Frightened the direction changes only when MoveToTarget reverses it.
    /// </summary>
    protected void MoveAsFrightened(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {

       
        
    }

      /// <summary>
      /// Works like MoveAsRed but is always aimed at the map's cell for Minki. m_Map.GetTarget must
      /// return a cell here, as it is used without a null check.
      /// </summary>
      protected void MoveAsScatter(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {
        if (recalc == false) return;

        recalc = false; 


        Ceil.MoveSide newDir = m_CurrDirection;

        Ceil target = m_Map.GetTarget(AItype);

        if (Mathf.Abs(m_CurrCeil.X - target.X) > Mathf.Abs(m_CurrCeil.Y - target.Y))
        {
            if (IsLeft(target))
            {
                newDir = Ceil.MoveSide.left;
            }
            else
            {
                newDir = Ceil.MoveSide.right;
            }
            if (checkDirection(newDir) == false || newDir == InverseDirection(m_CurrDirection))
            {
                if (IsBelow(target))
                {
                    newDir = Ceil.MoveSide.down;
                }
                else
                {
                    newDir = Ceil.MoveSide.up;
                }
            }
        }
        else
        {
            if (IsBelow(target))
            {
                newDir = Ceil.MoveSide.down;
            }
            else
            {
                newDir = Ceil.MoveSide.up;
            }

            if (checkDirection(newDir) == false || newDir == InverseDirection(m_CurrDirection))
            {
                if (IsLeft(target))
                {
                    newDir = Ceil.MoveSide.left;
                }
                else
                {
                    newDir = Ceil.MoveSide.right;
                }
            }
        }
 
        if (newDir == InverseDirection(m_CurrDirection)) newDir = m_CurrDirection;

        if (checkDirection(newDir))//if new direction posssible, move in new direction
        {
            m_CurrDirection = newDir;
        }
        else
        {
            MoveInFavoriteDirection(d1, d2, d3, d4);
        }
    }



    
    void MoveToTarget()
    {


        // The step uses Speed plus 0.5 per Gamehandler CurrIndex, with no boost for distance.
        // Speed 4 at CurrIndex 2 moves 5 units per second along MoveDirection.
        UnityEngine.Vector3 temp_pos = this.gameObject.transform.localPosition + MoveDirection * Time.deltaTime * (Speed + Gamehandler.This.CurrIndex*0.5f);

        Ceil temp_ceil = m_Map.GetCeil(temp_pos);

        // The step is accepted only onto a walkable cell and only when the current cell's
        // neighbour on this side can be entered. This also stops steps that are still inside the
        // current cell.
        if (temp_ceil != null && temp_ceil.m_Walkable && m_CurrCeil.IsPossibleMove(Ceil.MoveSideByMoveDir(MoveDirection)))
        {
            Vector3 pos_ceil = temp_ceil.GetPosition();

            // Snaps the cross-axis to the cell's world line: x on vertical lines, y on horizontal
            // ones, and on crossings the axis chosen by m_CurrSide.
            if (temp_ceil.m_Dir == Ceil.LineDirection.cross)
            {
                if (m_CurrSide == Ceil.MoveSide.left || m_CurrSide == Ceil.MoveSide.right)
                {
                    temp_pos.y = pos_ceil.y;
                }
                else if (m_CurrSide == Ceil.MoveSide.down || m_CurrSide == Ceil.MoveSide.up)
                {
                    temp_pos.x = pos_ceil.x;
                }
            }
            else if (temp_ceil.m_Dir == Ceil.LineDirection.vertical)
            {
                temp_pos.x = pos_ceil.x;
            }
            else if (temp_ceil.m_Dir == Ceil.LineDirection.horizontal)
            {
                temp_pos.y = pos_ceil.y;
            }


            // A cell change re-arms direction choice for the next CalcTarget.
            if (m_CurrCeil != temp_ceil) recalc = true;

            m_CurrCeil = temp_ceil;
            this.gameObject.transform.localPosition = temp_pos;
        }
        else
        {
            // A refused step only reverses; the position stays put for this frame.
            m_CurrDirection = MoveObj.InverseDirection(m_CurrDirection);
        }

    }

    protected override void Think()
    {
        base.Think();

        // A SpeedCoeff of zero freezes both the choice and the movement.
        if (SpeedCoeff == 0f) return;       
        CalcTarget();
        MoveToTarget();
    }

    
}
