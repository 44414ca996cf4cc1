// Stand-in for the uScript visual scripting runtime: the node base class and the attributes
// that describe a node to the editor.
using System;

public class uScriptLogic
{
}

public class NodeHelp : Attribute { public NodeHelp(string url) { } }
public class FriendlyName : Attribute { public FriendlyName(string name) { } }
public class NodeToolTip : Attribute { public NodeToolTip(string tip) { } }
public class NodeCopyright : Attribute { public NodeCopyright(string copyright) { } }
public class NodePath : Attribute { public NodePath(string path) { } }
public class NodeAuthor : Attribute { public NodeAuthor(string author, string url) { } }
public class NodeDescription : Attribute { public NodeDescription(string description) { } }
