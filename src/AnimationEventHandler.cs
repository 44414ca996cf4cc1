using System;
using UnityEngine;

/// <summary>
/// The bind points of a fighter's model, where effects attach.
/// </summary>
public class AnimationEventHandler : MonoBehaviour
{
    public Transform[] BindPoints = new Transform[0];

    public Transform getBindPointbyName(string name)
    {
        return Array.Find(BindPoints, point => point.name == name);
    }
}
