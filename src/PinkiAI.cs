/*
 * Moves an AIBase agent over the cell grid, with a chase goal derived from two other cells: the
 * one returned by the base GetTarget(2), and the cell of the m_Ghost entry for EAIType.Dinki.
 * Think runs the base logic, then, unless SpeedCoeff is zero, CalcTarget picks a direction by
 * phase and MoveToTarget moves along it. recalc is set on entering a new cell and cleared by the
 * direction methods, which limits choices to one per cell. Phases other than Chase and Frightened
 * head for the map's fixed cell for Pinki.
 */
using UnityEngine;


public class PinkiAI : AIBase
{
    Vector3 target = Vector3.zero;

    public override EAIType AItype
    {
        get { return EAIType.Pinki; }
    }

    protected void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Mirrors the GetTarget(2) cell through the Dinki cell, so the goal is v2 + (v2 - curr).
    /// Example: curr (10,10) with the Dinki cell at (30,5) gives (50,0). With the Dinki cell at
    /// (50,5), x is 90 and wraps to 31. If m_Ghost has no Dinki entry, v2 is curr, and the goal is
    /// curr's own cell.
    /// </summary>
    Ceil GetTarget()
    {
        Ceil curr = GetTarget( 2);

        Ceil v2 = curr;
        if (m_Ghost.ContainsKey(EAIType.Dinki))
        {
            v2 = m_Ghost[EAIType.Dinki].m_CurrCeil;
        }

        // A null Dinki cell yields no goal, and MoveAsRed then keeps its current direction.
        if (v2 == null) return null;

        int x = v2.X + (v2.X  - curr.X);
        int y = v2.Y + (v2.Y  - curr.Y);

        // Each coordinate is shifted at most once, x by 59 and y by 35, so x = -5 becomes 54.
        if (x < 0) x += 59;
        if (y < 0) y += 35;

        if (x >= 59) x -= 59;
        if (y>= 35) y -= 35;

        return m_Map.GetCeil(x, y);
    }

 
    /// <summary>
    /// Chooses a direction toward GetTarget's cell. The larger-distance axis comes first, and the
    /// other axis is used when that side is blocked or would reverse. A reversal is swapped for the
    /// current direction, and MoveInFavoriteDirection with d1 to d4 takes over if the result is
    /// still blocked.
    /// </summary>
    protected void MoveAsRed(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {
        if (recalc == false) return;

        // recalc is cleared before GetTarget, so a null goal skips choosing until the next cell
        // change.
        recalc = false; //recalc direction


        Ceil.MoveSide newDir = m_CurrDirection;

        Ceil target = GetTarget();

        if (target == null)
        {
            return;
        }

        // Equal distances choose vertical first.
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
    /// Empty, so while Frightened the direction changes only through reversals in MoveToTarget.
    /// </summary>
    protected void MoveAsFrightened(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {

       
        
    }

      /// <summary>
      /// Follows the same rule as MoveAsRed, aimed at the map's fixed cell for Pinki.
      /// m_Map.GetTarget must return a cell here, as it is used unchecked.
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

        // The speed is Speed plus 0.5 per Gamehandler CurrIndex, applied per second via
        // Time.deltaTime; Speed 3 at CurrIndex 4 gives 5.
        UnityEngine.Vector3 temp_pos = this.gameObject.transform.localPosition + MoveDirection * Time.deltaTime * (Speed + Gamehandler.This.CurrIndex*0.5f);

        Ceil temp_ceil = m_Map.GetCeil(temp_pos);

        // The step stands only on a walkable cell, and only when the current cell's neighbour on
        // this side can be entered. So the agent reverses before a blocked side even within its
        // own cell.
        if (temp_ceil != null && temp_ceil.m_Walkable && m_CurrCeil.IsPossibleMove(Ceil.MoveSideByMoveDir(MoveDirection)))
        {
            Vector3 pos_ceil = temp_ceil.GetPosition();

            // Centres the agent on the cell's line: vertical fixes x, horizontal fixes y, and a
            // crossing fixes the axis across m_CurrSide.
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


            // Re-arms CalcTarget's choice only on a real cell change.
            if (m_CurrCeil != temp_ceil) recalc = true;

            m_CurrCeil = temp_ceil;

            this.gameObject.transform.localPosition = temp_pos;
        }
        else
        {
            // A refused step reverses the direction, and the agent stays put this frame.
            m_CurrDirection = MoveObj.InverseDirection(m_CurrDirection);
        }

    }

    protected override void Think()
    {
        base.Think();


        // With SpeedCoeff at zero, nothing is chosen or moved.
        if (SpeedCoeff == 0f) return;   
        CalcTarget();
        MoveToTarget();
    }

    
}
