// Stand-in for the game server, in process: it keeps roles in memory and answers the client on a
// later frame (the client calls Poll each frame). Not the real server.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RemoteGameServer
{
    // Attribute ids of the protocol, as the client's CProto.CONSTANT names them.
    public const int AttrVersion = 1;
    public const int AttrGangId = 2;
    // The data version given to roles made now.
    public const uint RoleVersion = 11;

    public static RemoteGameServer Instance = new RemoteGameServer();

    public class Role
    {
        public uint Id;
        public readonly Dictionary<int, uint> Attributes = new Dictionary<int, uint>();
        public readonly HashSet<string> UsedCodes = new HashSet<string>();
        public string PhoneCode;
    }

    private static readonly string[] GiftCodes = { "WELCOME2026", "DRAGON888", "NEWHERO" };
    private readonly Dictionary<string, Role> _roles = new Dictionary<string, Role>();
    private readonly Random _random = new Random();
    private List<Action> _answers = new List<Action>();
    private Role _current;
    private uint _nextRoleId = 1;

    /// <summary>The open-function flags (phone, gift, QQ group).</summary>
    public int[] OpenFunctions = { 1, 1, 1 };
    public bool InviteCodeOn = true;

    /// <summary>Delivers the answers to the requests made before this call.</summary>
    public void Poll()
    {
        List<Action> due = _answers;
        _answers = new List<Action>();
        foreach (Action answer in due) answer();
    }

    private void Answer(Action answer) { _answers.Add(answer); }

    public Role GetRole(int serverId, string account)
    {
        Role role;
        return _roles.TryGetValue(serverId + "/" + account, out role) ? role : null;
    }

    /// <summary>Logs the account's role in on the server, making it at its first login; answers
    /// an error code (0: success), a message and the role's id and attributes.</summary>
    public void LoginRole(int serverId, string account, string ticket, Action<int, string, Role> answer)
    {
        if (string.IsNullOrEmpty(account))
        {
            Answer(() => answer(1, "no such account", null));
            return;
        }
        Role role = GetRole(serverId, account);
        if (role == null)
        {
            role = new Role { Id = _nextRoleId++ };
            role.Attributes[AttrVersion] = RoleVersion;
            role.Attributes[AttrGangId] = 0;
            _roles[serverId + "/" + account] = role;
        }
        _current = role;
        Answer(() => answer(0, "ok", role));
    }

    public void Logout()
    {
        _current = null;
    }

    /// <summary>Deletes the role that is logged in.</summary>
    public void DeleteRole(Action<int, string> answer)
    {
        Role role = _current;
        string key = null;
        foreach (var pair in _roles) if (pair.Value == role) key = pair.Key;
        if (key != null) _roles.Remove(key);
        _current = null;
        Answer(() => answer(key != null ? 0 : 1, key != null ? "ok" : "no role"));
    }

    /// <summary>Each code of the table redeems once per role.</summary>
    public void RedeemGiftCode(string code, Action<int, string> answer)
    {
        Role role = _current;
        int ret = role == null ? 1 : Array.IndexOf(GiftCodes, code) < 0 ? 2 : !role.UsedCodes.Add(code) ? 3 : 0;
        string[] messages = { "ok", "no role", "unknown code", "code used" };
        Answer(() => answer(ret, messages[ret]));
    }

    /// <summary>Sends a 6-digit code to the phone: the stand-in prints the text message.</summary>
    public void SendPhone(string phone, Action<int, string> answer)
    {
        Role role = _current;
        if (role == null)
        {
            Answer(() => answer(1, "no role"));
            return;
        }
        role.PhoneCode = _random.Next(0, 1000000).ToString("D6");
        Debug.Log("[GameServer] text message to " + phone + ": your code is " + role.PhoneCode);
        Answer(() => answer(0, "ok"));
    }

    public void CheckPhoneCode(string code, Action<int, string> answer)
    {
        Role role = _current;
        bool right = role != null && role.PhoneCode != null && role.PhoneCode == code;
        if (right) role.PhoneCode = null;
        Answer(() => answer(right ? 0 : 1, right ? "ok" : "wrong code"));
    }

    public void GetOpenFunctions(Action<int[], bool> answer)
    {
        int[] flags = (int[])OpenFunctions.Clone();
        bool invite = InviteCodeOn;
        Answer(() => answer(flags, invite));
    }
}
