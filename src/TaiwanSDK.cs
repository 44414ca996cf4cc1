using System.Collections.Generic;
using Assets.GameLogic.GameModules.GameOnlineModule;

namespace Assets.Core.PAL
{
    /// <summary>
    /// The Taiwan platform: sign-in through the Selsatix server or Facebook.
    /// </summary>
    public class TaiwanSDK
    {
        public const int GuestType = 0;
        public const int SelsatixType = 1;
        public const int FacebookType = 2;

        private string _selsatixID;

        public void setSelsatixID(string id)
        {
            _selsatixID = id;
        }

        public string getBaobaoID()
        {
            return _selsatixID;
        }

        /// <summary>para is "username^…&amp;password^…&amp;email^…&amp;baobaoid^…": the account
        /// is signed in, with the id the server gave as its ticket.</summary>
        public void OnRegisterRsp(string para, GameAccount account)
        {
            var fields = new Dictionary<string, string>();
            foreach (string pair in para.Split('&'))
            {
                string[] kv = pair.Split(new[] { '^' }, 2);
                fields[kv[0]] = kv.Length > 1 ? kv[1] : string.Empty;
            }
            if (!string.IsNullOrEmpty(fields["username"]))
                account.AccountName = fields["username"];
            account.Ticket = fields["baobaoid"];
            account.nType = SelsatixType;
        }

        /// <summary>Signs in through Facebook and makes that account current.</summary>
        public void LoginFacebook()
        {
            string id = FacebookInterface.U3D_FacebookLogin();
            GameAccount account = new GameAccount();
            account.AccountName = id;
            account.Ticket = id;
            account.nType = FacebookType;
            setSelsatixID(id);
            GameOnlineManager.Instance.AccountManager.CurrentAccount = account;
            LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
        }
    }
}
