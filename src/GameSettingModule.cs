/*
 * Loads the settings from PlayerPrefs at construction, and SaveToPrefs writes them back under the
 * same keys. The server calls report failures through UIMsgCenter.Warning and successes through
 * the refresh events or by updating module state.
 */
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using UnityEngine;

namespace Assets.GameLogic.GameModules.GameSettingModule
{
    /// <summary>
    /// The player's settings, kept in PlayerPrefs, and the setting requests to the game server.
    /// </summary>
    public class GameSettingModule : Module<GameSettingModule>
    {
        public enum OpenFuncIndex
        {
            OpenPhone,
            OpenGift,
            OpenQQGroup,
        }

        public bool Effect;
        public bool Music;
        public bool ConsumeHint;
        public bool PushSet;
        public int VideoValue;
        public bool RegPhone;
        public int[] OpenFunction = new int[3];

        public delegate void ChangeEffectHandler(int level);
        public event ChangeEffectHandler ChangeEffectHandlerEvent;
        public delegate void RefreshPhoneHandler();
        public event RefreshPhoneHandler refreshPhoneHandler;
        public delegate void RefreshCodeHandler();
        public event RefreshCodeHandler refreshCodeHandler;

        public GameSettingModule()
        {
            // Every flag defaults to 1, so a player with no saved prefs starts with everything on.
            // The video value defaults to the current quality level.
            Effect = PlayerPrefs.GetInt("set_effect", 1) > 0;
            Music = PlayerPrefs.GetInt("set_music", 1) > 0;
            ConsumeHint = PlayerPrefs.GetInt("set_consumehint", 1) > 0;
            PushSet = PlayerPrefs.GetInt("set_push", 1) > 0;
            VideoValue = PlayerPrefs.GetInt("set_video", QualitySettings.GetQualityLevel());
        }

        public void SaveToPrefs()
        {
            PlayerPrefs.SetInt("set_effect", Effect ? 1 : 0);
            PlayerPrefs.SetInt("set_music", Music ? 1 : 0);
            PlayerPrefs.SetInt("set_consumehint", ConsumeHint ? 1 : 0);
            PlayerPrefs.SetInt("set_push", PushSet ? 1 : 0);
            PlayerPrefs.SetInt("set_video", VideoValue);
            // PlayerPrefs.Save writes the values out immediately instead of waiting for the
            // application to quit.
            PlayerPrefs.Save();
        }

        public void FireChangeEffectHandlerEvent(int level)
        {
            if (ChangeEffectHandlerEvent != null)
                ChangeEffectHandlerEvent(level);
        }

        /// <summary>Asks the server for the open-function flags and the invite-code switch.</summary>
        public void LoadFromServer()
        {
            // The server's array replaces OpenFunction entirely, so its length is whatever the
            // server sends, not necessarily the three slots that OpenFuncIndex names.
            RemoteGameServer.Instance.GetOpenFunctions((flags, inviteCode) =>
            {
                OpenFunction = flags;
                InviteCodeModule.InviteCodeModule.Instance.isActiveInviteCode = inviteCode;
            });
        }

        /// <summary>The server deletes the role, then the player is logged out.</summary>
        public void DelRole()
        {
            // On success the logout pops all states and reloads the login scene, so no code should
            // rely on the settings view after this call.
            RemoteGameServer.Instance.DeleteRole((ret, message) =>
            {
                if (ret != 0)
                    UIMsgCenter.Warning(message);
                else
                    GameOnlineManager.Instance.LogoutServer();
            });
        }

        public void SendGiftCode(string code)
        {
            // A redeemed gift code fires refreshCodeHandler, the same event SendCode fires after a
            // phone is bound.
            RemoteGameServer.Instance.RedeemGiftCode(code, (ret, message) =>
            {
                if (ret != 0)
                    UIMsgCenter.Warning(message);
                else if (refreshCodeHandler != null)
                    refreshCodeHandler();
            });
        }

        public void SendPhone(string phone)
        {
            RemoteGameServer.Instance.SendPhone(phone, (ret, message) =>
            {
                if (ret != 0)
                    UIMsgCenter.Warning(message);
                else if (refreshPhoneHandler != null)
                    refreshPhoneHandler();
            });
        }

        public void SendCode(string code)
        {
            RemoteGameServer.Instance.CheckPhoneCode(code, (ret, message) =>
            {
                if (ret != 0)
                {
                    UIMsgCenter.Warning(message);
                    return;
                }
                // RegPhone is set before the event fires, so handlers already see the phone as
                // bound.
                RegPhone = true;
                if (refreshCodeHandler != null)
                    refreshCodeHandler();
            });
        }
    }
}
