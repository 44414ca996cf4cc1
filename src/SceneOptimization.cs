/*
 * Turns groups of scene objects on or off to match the video quality level. The base class holds
 * the three object lists and the switch rules. BattleOptimization applies the current level when
 * it is enabled and MainCityOptimization when it starts, and both subscribe to GameSettingModule's
 * ChangeEffectHandlerEvent so a level applied from the settings panel reaches them.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.GameSettingModule;

/// <summary>
/// Switches groups of the scene's objects by quality level: other objects at High, lights and
/// particles from Normal up.
/// </summary>
public class SceneOptimization : MonoBehaviour
{
    /// <summary>
    /// These start as empty arrays so the loops do nothing when none are assigned in the Inspector.
    /// </summary>
    public GameObject[] Others = new GameObject[0];
    public GameObject[] Lights = new GameObject[0];
    public GameObject[] Particles = new GameObject[0];

    public virtual void OptimizaMethod(int level)
    {
        OptimizaOther(level);
        OptimizaLight(level);
        OptimizaParticle(level);
    }

    public void OptimizaOther(int level)
    {
        foreach (GameObject go in Others) go.SetActiveRecursively(level >= (int)VideoQuality.High);
    }

    public void OptimizaLight(int level)
    {
        foreach (GameObject go in Lights) go.SetActiveRecursively(level >= (int)VideoQuality.Normal);
    }

    public void OptimizaParticle(int level)
    {
        foreach (GameObject go in Particles) go.SetActiveRecursively(level >= (int)VideoQuality.Normal);
    }
}

public class BattleOptimization : SceneOptimization
{
    void OnEnable()
    {
        BeginSwitch();
    }
    
    /// <summary>
    /// Does nothing if the settings module does not exist yet; otherwise it subscribes and applies
    /// the current level at once.
    /// </summary>
    public void BeginSwitch()
    {
        if (GameSettingModule.Instance != null)
        {
            GameSettingModule.Instance.ChangeEffectHandlerEvent += new GameSettingModule.ChangeEffectHandler(OptimizaMethod);
            int level = GameSettingModule.Instance.VideoValue;
            OptimizaMethod(level);
        }
    }

    /// <summary>
    /// Unsubscribing on both disable and destroy does no harm, since removing a delegate that is
    /// not attached changes nothing.
    /// </summary>
    void OnDisable()
    {
        if (GameSettingModule.Instance != null)
        {
            GameSettingModule.Instance.ChangeEffectHandlerEvent -= new GameSettingModule.ChangeEffectHandler(OptimizaMethod);
        }
    }

    void OnDestroy()
    {
        if (GameSettingModule.Instance != null)
        {
            GameSettingModule.Instance.ChangeEffectHandlerEvent -= new GameSettingModule.ChangeEffectHandler(OptimizaMethod);
        }
    }
}

public class MainCityOptimization : SceneOptimization
{
    void Start()
    { 
        // Assumes GameSettingModule.Instance exists at Start. The subscription lasts through
        // disabling and ends only in OnDestroy.
        GameSettingModule.Instance.ChangeEffectHandlerEvent += new GameSettingModule.ChangeEffectHandler(OptimizaMethod);
        int level = GameSettingModule.Instance.VideoValue;
        OptimizaMethod(level);
    }

    void OnDestroy()
    {
        if (GameSettingModule.Instance != null)
        {
            GameSettingModule.Instance.ChangeEffectHandlerEvent -= new GameSettingModule.ChangeEffectHandler(OptimizaMethod);
        }
    }
	
	public override void OptimizaMethod(int level)
    {
        OptimizaOther(level);
        OptimizaLight(level);
        OptimizaParticle(level);
    }
    
    void Update()
    {
    }
}
