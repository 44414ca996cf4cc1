/*
 * Decides whether a GameObject counts as alive from its FightBase hit points and stores the
 * result, which Alive and Dead expose as complementary outputs after each In call.
 */
using UnityEngine;
using Assets.Core.Helper;

[NodeHelp("http://uscript.net/manual/node_delay.html")]
[FriendlyName("Check GameObject Alive State")]
[NodeToolTip("Delays execution of a script.")]
[NodeCopyright("Copyright 2012 by Example Studio")]
[NodePath("Actions/GameObjects")]
[NodeAuthor("Example Studio", "http://www.studio.example")]
[NodeDescription("Delays execution of a script but can also fire off an immediate response.\n \nDuration: Amount of time (in seconds) to delay.")]

public class uScriptAct_GameObjectAlive : uScriptLogic
{
    /// <summary>
    /// Starts true, so Alive reads true before the first In call; the value persists between calls.
    /// </summary>
    bool alive = true;
    public uScriptAct_GameObjectAlive()
    {
    }


    public bool Alive
    {
        get { return alive; }
    }

    public bool Dead
    {
        get
        {
            return !alive;
        }
    }

    public void In(UnityEngine.GameObject gameObject)
    {
        if (gameObject == null)
        {
            alive = false;
            return;
        }

        // An object without a FightBase keeps the state left by the previous call.
        FightBase fb = gameObject.GetComponent<FightBase>();
        if (null != fb)
        {
            int hp = fb.CurrentHP;
            // Zero or negative HP means dead: 0 gives Dead true, while 1 gives Alive true.
            if (hp <= 0)
            {
                alive = false;
            }
            else
            {
                alive = true;
            }
        }
    }
}
