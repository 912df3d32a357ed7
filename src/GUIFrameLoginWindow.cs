/*
 * A MonoBehaviour whose three private methods all have empty bodies.
 */
using UnityEngine;

public class GUIFrameLoginWindow : MonoBehaviour
{
	private void G_SignIn()
	{
	}

	private void G_LogOut()
	{
	}

	private void G_Register()
	{
	}
}
