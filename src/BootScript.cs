using Assets.Core;
using Assets.Core.PAL;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.GameLogic.GameModules.InviteCodeModule;
using Assets.GameLogic.GameModules.MessageModule;
using Assets.GameLogic.GameModules.TeachingModule;
using UnityEngine;

/// <summary>
/// The start: sits in the boot scene and is kept across scenes. It makes the platform layer and
/// the modules, runs the states and the server's answers each frame, and goes to the login scene.
/// </summary>
public class BootScript : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        new PlatformAbstractLayer(new TaiwanSDK());
        new GameSettingModule();
        new TeachingManager();
        new CharacterManager();
        new InviteCodeModule();
        new MessageModule();
        new GameOnlineManager();
    }

    void Start()
    {
        SceneManager.Instance.LoadLevelScene("login", false);
        StateManager.Instance.PushState("GameBaseState");
    }

    void Update()
    {
        RemoteGameServer.Instance.Poll();
        StateManager.Instance.Update();
    }

    public static void OpenAndroidNotification(bool open)
    {
        AndroidInterface.U3D_SetNotification(open);
    }
}
