using System;
using System.Collections.Generic;

namespace Assets.Core.PAL
{
    /// <summary>
    /// What the platform's SDK decides: the accounts it signs in and the login panels it shows.
    /// </summary>
    public class PlatformAbstractLayer
    {
        public static PlatformAbstractLayer Instance;

        public TaiwanSDK SDK { get; private set; }

        public PlatformAbstractLayer(TaiwanSDK sdk)
        {
            SDK = sdk;
            Instance = this;
        }

        /// <summary>The SDK's say on a stored account: a temp account is a guest sign-in; any
        /// other keeps no sign-in until it signs in through the account panel.</summary>
        public void GetGameAccount(ref GameAccount account)
        {
            if (account.Temp)
                account.nType = TaiwanSDK.GuestType;
        }

        /// <summary>Shows that panel of the login screen and hides the others.</summary>
        public void SetUIState(LoginUI.LoginUIState state)
        {
            LoginUI ui = LoginUI.Instance;
            if (ui == null)
                return;
            var panels = new Dictionary<LoginUI.LoginUIState, Action<bool>>
            {
                { LoginUI.LoginUIState.Login, ui.MainLogin.ShowUI },
                { LoginUI.LoginUIState.ServerList, ui.ServerList.ShowUI },
                { LoginUI.LoginUIState.AccountList, ui.AccountList.ShowUI },
                { LoginUI.LoginUIState.AccountLogin, ui.AccountLogin.ShowUI },
                { LoginUI.LoginUIState.ShowState, ui.LoginState.ShowUI },
            };
            foreach (var panel in panels)
                if (panel.Key != state)
                    panel.Value(false);
            Action<bool> show;
            if (panels.TryGetValue(state, out show))
                show(true);
        }

        public void ShowSDKLogin()
        {
            LoginUI.Instance.SetUIState(LoginUI.LoginUIState.AccountLogin);
        }
    }
}
