// Stand-in for the sign-in server (not the real service): an HTTP server on loopback that keeps
// accounts in memory, and in the file given after the port so that they outlive a restart. The
// game reaches it as its http proxy, so it answers any host's URL: with a method parameter
// (login or reg) as the account URL, else as the Selsatix URL (email empty: sign in; else register).
// Answers {"code":"0","message":"…","id":"…"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public class LoginServer
{
    private class Account
    {
        public string Password, Email, Id;
    }

    private static readonly JsonSerializerOptions Fields = new JsonSerializerOptions { IncludeFields = true };
    private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
    private readonly string _file;
    private int _nextId = 10001;
    private TcpListener _listener;

    public LoginServer(string file = null)
    {
        _file = file;
        if (file != null && File.Exists(file))
            _accounts = JsonSerializer.Deserialize<Dictionary<string, Account>>(File.ReadAllText(file), Fields);
        _nextId += _accounts.Count;
    }

    public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

    public static void Main(string[] args)
    {
        var server = new LoginServer(args.Length > 1 ? args[1] : null);
        server.Start(args.Length > 0 ? int.Parse(args[0]) : 18080);
        Console.WriteLine("login server on 127.0.0.1:" + server.Port);
        Task.Delay(-1).Wait();
    }

    public void Start(int port)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await _listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        });
    }

    public void Stop() { _listener.Stop(); }

    private void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string body = request.Length < 2 ? "{}" : Answer(Query(request[1]));
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            string head = "HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(bytes);
        }
    }

    private static Dictionary<string, string> Query(string target)
    {
        var query = new Dictionary<string, string>();
        int start = target.IndexOf('?');
        if (start < 0) return query;
        foreach (string pair in target.Substring(start + 1).Split('&'))
        {
            string[] kv = pair.Split(new[] { '=' }, 2);
            query[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
        }
        return query;
    }

    private static string Get(Dictionary<string, string> query, string key)
    {
        string value;
        return query.TryGetValue(key, out value) ? value : string.Empty;
    }

    private string Answer(Dictionary<string, string> query)
    {
        lock (_accounts)
        {
            bool accountUrl = query.ContainsKey("method");
            string name = Get(query, accountUrl ? "username" : "id");
            string password = Get(query, accountUrl ? "password" : "pw");
            string email = Get(query, "email");
            bool register = accountUrl ? Get(query, "method") == "reg" : email.Length > 0;
            Account account;
            _accounts.TryGetValue(name, out account);
            if (!register)
            {
                return account != null && account.Password == password
                    ? Json("0", "OK", account.Id) : Json("2", "AUTH_Failed", string.Empty);
            }
            if (name.Length == 0 || account != null)
                return Json("1", "NAME_Repeat", string.Empty);
            foreach (Account other in _accounts.Values)
                if (email.Length > 0 && other.Email == email)
                    return Json("1", "EMAIL_Repeat", string.Empty);
            account = new Account { Password = password, Email = email, Id = (_nextId++).ToString() };
            _accounts[name] = account;
            if (_file != null)
                File.WriteAllText(_file, JsonSerializer.Serialize(_accounts, Fields));
            return Json("0", "OK", account.Id);
        }
    }

    private static string Json(string code, string message, string id)
    {
        return "{\"code\":\"" + code + "\",\"message\":\"" + message + "\",\"id\":\"" + id + "\"}";
    }
}
