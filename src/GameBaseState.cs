using Assets.Core.PAL;

namespace Assets.GameLogic.GameStates
{
    /// <summary>
    /// Once the login scene is up, shows its Login panel, or, with LoginState.bShowAccountLogin
    /// set, the account panel in temp-register mode.
    /// </summary>
    public class GameBaseState
    {
        private bool _shown;

        public virtual void Update()
        {
            if (_shown || LoginUI.Instance == null)
                return;
            _shown = true;
            if (LoginState.bShowAccountLogin)
            {
                PlatformAbstractLayer.Instance.SetUIState(LoginUI.LoginUIState.AccountLogin);
                LoginUI.Instance.AccountLogin.showTempAccountRegister();
            }
            else
            {
                LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
            }
        }
    }
}
