/*
 * Reads the shipped server list once at construction and tracks the server for the next login and
 * how it was chosen: recent, recommended or picked by hand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.GameLogic.GameModules.GameOnlineModule
{
    /// <summary>
    /// The server list shipped in Resources/serverlist.txt (id,name,open,recommended) and the
    /// server chosen for the next login.
    /// </summary>
    public class GameServerManager
    {
        public enum ServerType
        {
            Recent,
            Recommend,
            Selected,
        }

        public List<GameServer> GameServers = new List<GameServer>();
        public GameServer CurrentServer { get; private set; }
        public ServerType CurrentType { get; private set; }

        public GameServerManager()
        {
            TextAsset list = Resources.Load("serverlist") as TextAsset;
            foreach (string line in list.text.Split('\n'))
            {
                // Trimming drops a trailing '\r', so "3,Alpha,1,0\r" gives ID 3, Name "Alpha",
                // open and not recommended. A flag is true only when its field is exactly "1".
                string[] fields = line.Trim().Split(',');
                // Lines with fewer than four fields, such as blank lines, are skipped. A
                // non-numeric ID makes int.Parse throw.
                if (fields.Length < 4 || line.StartsWith("#"))
                    continue;
                GameServers.Add(new GameServer
                {
                    ID = int.Parse(fields[0]),
                    Name = fields[1],
                    Open = fields[2] == "1",
                    Recommend = fields[3] == "1",
                });
            }
        }

        /// <summary>The account's recent server unless it is new, else the recommended one.</summary>
        public void SetCurrentServer(GameAccount account)
        {
            // A null or new account, or a recent ID missing from the list, falls back to the
            // recommended server with type Recommend. If no server is recommended, CurrentServer
            // is null.
            GameServer recent = account != null && !account.New ? GetServer(account.RecentServer) : null;
            CurrentServer = recent ?? GetRecommend();
            CurrentType = recent != null ? ServerType.Recent : ServerType.Recommend;
        }

        public void SetCurrentServer(GameServer server)
        {
            CurrentServer = server;
            CurrentType = ServerType.Selected;
        }

        public GameServer GetRecommend()
        {
            // The first recommended entry in file order wins.
            return GameServers.Find(server => server.Recommend);
        }

        public GameServer GetServer(int id)
        {
            return GameServers.Find(server => server.ID == id);
        }
    }
}
