/*
 * Finds a named child transform under a GameObject and returns its world position. In uses the
 * bind points of the FightBase's animation event handler when one exists, otherwise a recursive
 * child search. Success and Failed read the flag left by the last In call.
 */
using UnityEngine;
using Assets.Core.Helper;


[NodeToolTip("Delays execution of a script.")]
[NodeAuthor("Example Studio", "http://www.studio.example")]
[NodePath("Actions/GameObjects")]
[FriendlyName("get child GameObject position by name recursively")]
[NodeDescription("Delays execution of a script but can also fire off an immediate response.\n \nDuration: Amount of time (in seconds) to delay.")]
[NodeCopyright("Copyright 2012 by Example Studio")]
[NodeHelp("http://uscript.net/manual/node_delay.html")]

public class uScriptAct_GetChildRecursively : uScriptLogic
{
    private bool success = false;
    public uScriptAct_GetChildRecursively()
    {
    }

    public Vector3 In(GameObject root,string name)
    {
        // Reset first so a failed lookup never reports the previous call's success.
        success = false;
        // Stays the zero vector when nothing is found, so callers must check Success to tell a
        // real origin position from a miss.
        Vector3 position = new Vector3();
        FightBase fb = root.GetComponent<FightBase>();
        AnimationEventHandler aeh = null;
        if (fb != null)
        {
            aeh = fb.getAnimationEventHandler();
        }
        Transform ts = null;
        if (aeh != null)
        {
            // When a handler exists, its result is final and the recursive search is not tried.
            ts = aeh.getBindPointbyName(name);
        }
        else
        {
            ts = DRAVEVANHelper.GetChildRecursively(root, name);
        }
        if (ts != null)
        {
            success = true;
            position = ts.position;
        }
        return position;
    }

    public bool Success
    {
        get
        {
            return success;
        }
    }

    public bool Failed
    {
        get
        {
            return !success;
        }
    }
}
