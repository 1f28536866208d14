/*
 * A component with one public flag and a Hide method whose body is empty.
 */
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	#region fake members
	// fake member
	public bool fakeMember;

	public void Hide(bool val)
	{
	}
	#endregion fake members
}
