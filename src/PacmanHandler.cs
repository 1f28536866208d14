using UnityEngine;

/// <summary>
/// The player. The joystick's OnJoystick turns it when that side is open, or as soon as it is; it
/// moves cell to cell along the corridors and stops at a wall. Entering a cell eats its fruit.
/// </summary>
public class PacmanHandler : MoveObj
{
    Ceil.MoveSide m_WantedDirection = Ceil.MoveSide.none;

    void OnJoystick(Vector3 dir)
    {
        m_WantedDirection = Ceil.MoveSideByMoveDir(dir);
    }

    protected override void Think()
    {
        if (m_CurrCeil == null || SpeedCoeff == 0f)
        {
            return;
        }
        if (m_WantedDirection != Ceil.MoveSide.none && checkDirection(m_WantedDirection))
        {
            // A turn to the side puts the player back on the centre of its cell.
            if (m_WantedDirection != m_CurrDirection && m_WantedDirection != InverseDirection(m_CurrDirection))
            {
                transform.localPosition = m_CurrCeil.GetPosition();
            }
            m_CurrDirection = m_WantedDirection;
            m_WantedDirection = Ceil.MoveSide.none;
        }
        base.Think();

        Vector3 centre = m_CurrCeil.GetPosition();
        Vector3 pos = transform.localPosition + MoveDirection * Time.deltaTime * Speed * SpeedCoeff;
        Vector3 past = Vector3.Scale(pos - centre, MoveDirection);
        // With a wall ahead the player goes no further than the centre of its cell.
        if (!checkDirection(m_CurrDirection) && past.x + past.y > 0f)
        {
            pos = centre;
        }
        Ceil next = m_Map.GetCeil(pos);
        transform.localPosition = pos;
        if (next != null && next != m_CurrCeil)
        {
            m_CurrCeil = next;
            m_Map.EatFruit(next);
        }
    }
}
