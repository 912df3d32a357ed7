using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; its constructor and Unity callbacks do nothing.
/// </summary>
public class GUIFrameRideLevelFilterSelection : MonoBehaviour
{
	public GUIFrameRideLevelFilterSelection()
	{}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
