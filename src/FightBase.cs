using UnityEngine;

/// <summary>
/// A fighter in a battle.
/// </summary>
public class FightBase : MonoBehaviour
{
    public int CurrentHP;

    public AnimationEventHandler getAnimationEventHandler()
    {
        return GetComponentInChildren<AnimationEventHandler>();
    }
}
