/*
 * A component whose Start, Update and OnGUI methods all have empty bodies.
 */
using UnityEngine;

public class joystikex : MonoBehaviour
{
	void  Start()
	{
	
	}
	
	void  Update()
	{
	
	}
	
	void  OnGUI()
	{
	
	}
}
