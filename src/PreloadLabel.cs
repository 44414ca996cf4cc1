using UnityEngine;

/// <summary>
/// Plain text holder for the preload status line.
/// </summary>
public class PreloadLabel : MonoBehaviour
{
	public UILabel MsgLabel;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void ShowState(string state)
	{
		MsgLabel.text = state;
	}
}
