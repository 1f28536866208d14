/*
 * Ghost built on MoveObj: it gives the base class its respawn point name from the inspector and
 * caches the pacman as its target. Each think step runs the base logic and then, unless the speed
 * coefficient is zero, calls CalcTarget and MoveToTarget.
 */
using UnityEngine;

public class GhostHandler : MoveObj
{
    private GameObject path_dbg;

    [SerializeField]
    private string NameRespPoint = string.Empty;
    Vector3 target;

    PacmanHandler m_Target;

    public bool DBG_PATH =true;
    protected override string GetNamePoint()
    {
        return NameRespPoint;
    }
    
	/// <summary>
	/// Hides the base Start with new, so the base start-up runs only through the explicit
	/// base.Start call below.
	/// </summary>
	protected new void Start () 
    {
        path_dbg = GameObject.Find("PathRoot");
        base.Start();
        // Needs an active object named "pacman" that carries a PacmanHandler.
        m_Target = GameObject.Find("pacman").GetComponent<PacmanHandler>();
	}

    void CalcTarget()
    {
    }
    void MoveToTarget()
    {
    }
    protected override void Think()    
    {
        base.Think();
        // A zero speed coefficient skips targeting and movement for this step.
        if (SpeedCoeff == 0.0f) 
        {
            return;
        }        
        CalcTarget();
        MoveToTarget();
    }
        
}
