using UnityEngine;

// <summary>
// User defined variable types can be defined in this file.
// The user types must be identified by using the [NodeAddType]
// attribute or they will be ignored when running uScript.
// </summary>

public class uScriptUserTypes
{
}
