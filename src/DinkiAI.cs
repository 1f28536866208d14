/*
 * Moves one AIBase agent over the cell grid every frame. Think runs the base logic, then, unless
 * SpeedCoeff is zero, CalcTarget picks a direction for the current phase and MoveToTarget advances
 * along it. A new direction is chosen only after entering a new cell: MoveToTarget sets recalc
 * when the cell changes, and the direction methods clear it. Chase heads for m_Target's cell,
 * Frightened leaves the direction unchanged, and any other phase heads for the map's fixed cell
 * for Dinki.
 */
using UnityEngine;


public class DinkiAI : AIBase
{
    Vector3 target = Vector3.zero;

    float m_CurrSpeed = 0;

    public bool DBG_PATH = true;

    private float CurrSpeed
    {
        get { return m_CurrSpeed; }
        set{ m_CurrSpeed=value;}
    }

    GameObject path_dbg;

    public override EAIType AItype
    {
        get { return EAIType.Dinki; }
    }

    // Use this for initialization
    protected void Start()
    {
        path_dbg = GameObject.Find("PathRoot");

        base.Start();
        CurrSpeed = Speed;
    }

 
    /// <summary>
    /// Picks a direction toward m_Target's cell. It tries the axis with the larger distance first,
    /// and switches to the other axis if that side is blocked or would reverse. Example: at (10,5)
    /// with the target at (3,4), |dx| 7 beats |dy| 1, so IsLeft decides between left and right
    /// first.
    /// </summary>
    protected void MoveAsRed(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {
        if (recalc == false) return;

        // recalc is cleared before the null check, so a missing target or cell skips choosing
        // until the next cell change.
        recalc = false; //recalc direction


        Ceil.MoveSide newDir = m_CurrDirection;

        if (m_Target == null || m_CurrCeil == null)
        {
            return;
        }

        // Equal distances fall through to the vertical branch.
        if (Mathf.Abs(m_CurrCeil.X - m_Target.m_CurrCeil.X) > Mathf.Abs(m_CurrCeil.Y - m_Target.m_CurrCeil.Y))
        {
            if (IsLeft(m_Target.m_CurrCeil))
            {
                newDir = Ceil.MoveSide.left;
            }
            else
            {
                newDir = Ceil.MoveSide.right;
            }
            if (checkDirection(newDir) == false || newDir == InverseDirection(m_CurrDirection))
            {
                if (IsBelow(m_Target.m_CurrCeil))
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
            if (IsBelow(m_Target.m_CurrCeil))
            {
                newDir = Ceil.MoveSide.down;
            }
            else
            {
                newDir = Ceil.MoveSide.up;
            }

            if (checkDirection(newDir) == false || newDir == InverseDirection(m_CurrDirection))
            {
                if (IsLeft(m_Target.m_CurrCeil))
                {
                    newDir = Ceil.MoveSide.left;
                }
                else
                {
                    newDir = Ceil.MoveSide.right;
                }
            }
        }

        // A reversal is swapped for keeping the current direction. If that is blocked too,
        // MoveInFavoriteDirection decides using the order d1 to d4.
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
    /// Empty, so in the Frightened phase the direction changes only when MoveToTarget reverses it
    /// at a block.
    /// </summary>
    protected void MoveAsFrightened(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {

       
        
    }

      /// <summary>
      /// Makes the same choice as MoveAsRed, but aimed at the map's cell for Dinki instead of the
      /// chased target, and without its null check.
      /// </summary>
      protected void MoveAsScatter(Ceil.MoveSide d1, Ceil.MoveSide d2, Ceil.MoveSide d3, Ceil.MoveSide d4)
    {
        if (recalc == false) return;

        recalc = false; 


        Ceil.MoveSide newDir = m_CurrDirection;

        Ceil target = m_Map.GetTarget(EAIType.Dinki);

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
        // Speed grows by 0.5 per Gamehandler CurrIndex, plus a further 10% when
        // AIBase.GetSquareDistance to the target's cell is above 7. With Speed 4 and CurrIndex 2
        // that gives 5, or 5.5 when far.
        float speed=(Speed + Gamehandler.This.CurrIndex*0.5f);

        if(AIBase.GetSquareDistance(m_CurrCeil, m_Target.m_CurrCeil)>7f)
        {
            CurrSpeed=speed+speed*0.1f;
        }else{
            CurrSpeed=speed;
        }

        // The step is scaled by Time.deltaTime, so the speed is per second.
        UnityEngine.Vector3 temp_pos = this.gameObject.transform.localPosition + MoveDirection * Time.deltaTime * CurrSpeed;

        Ceil temp_ceil = m_Map.GetCeil(temp_pos);

        // The step is taken only if it lands on a walkable cell and the current cell's neighbour
        // on that side can be entered. That neighbour check applies even while the step stays
        // inside the current cell, so the agent turns back as it approaches a blocked side.
        if (temp_ceil != null && temp_ceil.m_Walkable && m_CurrCeil.IsPossibleMove(Ceil.MoveSideByMoveDir(MoveDirection)))
        {
            Vector3 pos_ceil = temp_ceil.GetPosition();

            // Snapping to the cell's world line keeps the agent centred. On a vertical line x is
            // fixed, on a horizontal one y is fixed, and on a crossing the axis across m_CurrSide
            // is fixed.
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


            // Entering a different cell is what lets CalcTarget choose a direction again.
            if (m_CurrCeil != temp_ceil) recalc = true;

            m_CurrCeil = temp_ceil;
            this.gameObject.transform.localPosition = temp_pos;
        }
        else
        {
            // A refused step reverses the direction and leaves the position unchanged for this
            // frame.
            m_CurrDirection = MoveObj.InverseDirection(m_CurrDirection);
        }

    }

    protected override void Think()
    {
        base.Think();

        // While SpeedCoeff is zero, nothing is chosen or moved, so a pending recalc waits until
        // movement resumes.
        if (SpeedCoeff == 0f) return;   
        CalcTarget();
        MoveToTarget();
    }

    
}
