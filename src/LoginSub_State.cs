/*
 * Shows a status message followed by 0 to 3 dots that grow once a second, counted from the last
 * `ShowUI` call.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.GameOnlineModule;

public class LoginSub_State : MonoBehaviour
{
	public UILabel MsgLabel;
	private string text;
    private int _startSecond;
	private static string[] suffixes = new string[] { string.Empty, ".", "..", "..." };

    void Update()
    {
		// Whole seconds since `ShowUI` pick the suffix: after 5 seconds, 5 % 4 = 1 gives one dot.
		int index = (int)Time.realtimeSinceStartup - _startSecond;
		string state = text + suffixes[index % suffixes.Length];
        MsgLabel.text = state;
    }

    public void ShowUI(bool show)
    {
		if (gameObject.activeInHierarchy == show) return;
        gameObject.SetActiveRecursively(show);
		_startSecond = (int)Time.realtimeSinceStartup;
    }
	
	public void ShowState (string state)
	{
		LoginUI.Instance.SetUIState(LoginUI.LoginUIState.ShowState);
		text = state;
		
	}	
}
