/*
 * Init copies the given name onto the serialized sprite, and Done destroys this component's
 * object.
 */
using UnityEngine;

public class PushedHandler : MonoBehaviour
{
	[SerializeField] private UISprite m_Spr;

	internal void Init( string nm)
	{
		m_Spr.spriteName = nm;
	}

	private void  Start()
	{
	}

	private void  Done()
	{
		Destroy( gameObject);
	}
}
