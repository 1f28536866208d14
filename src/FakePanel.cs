/*
 * A component with one public bool flag and a Refresh method that has no body.
 */
using UnityEngine;

public class FakePanel : MonoBehaviour
{

	public bool widgetsAreStatic;

	public void Refresh()
	{
	}
}
