// Stand-in for the game server's data: the world loaded from world.json into typed SFSObjects (see the file's _comment).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace GameServer
{
    public class UserAccount
    {
        public int Id;
        public string Name, LoginType;   // LoginType: null (guest), "fb", "vk" or "t2"
        public int ClubId;                          // 0 until club.update makes the user's club
    }

    public class World
    {
        /// <summary>Every top-level section of the world file (league, clubs, newClub, shop, lots, matches, ...).</summary>
        public readonly SFSObject Root;
        public readonly Dictionary<string, UserAccount> Users = new Dictionary<string, UserAccount>();

        public World(string json, DateTime now)
        {
            using (var doc = JsonDocument.Parse(json)) Root = Obj(doc.RootElement, now);
            foreach (var club in Clubs.Cast<SFSObject>()) FillDefaults(club);
            FillDefaults(NewClub);
        }

        public static World Load(DateTime now)
        {
            var path = Environment.GetEnvironmentVariable("GAME_WORLD");
            if (!string.IsNullOrEmpty(path)) return new World(File.ReadAllText(path), now);
            using (var s = typeof(World).Assembly.GetManifestResourceStream("GameServer.world.json"))
            using (var r = new StreamReader(s)) return new World(r.ReadToEnd(), now);
        }

        public ISFSArray Clubs { get { return Root.GetSFSArray("clubs"); } }
        public SFSObject NewClub { get { return (SFSObject)Root.GetSFSObject("newClub"); } }
        public SFSObject League { get { return (SFSObject)Root.GetSFSObject("league"); } }
        public long[] UpgradeCosts { get { return Root.GetLongArray("upgradecosts"); } }
        public SFSObject Club(int id) { return Server.Find(Clubs, "id", id); }
        public SFSObject ClubOf(string userName) { UserAccount u; return Users.TryGetValue(userName, out u) ? Club(u.ClubId) : null; }

        void FillDefaults(SFSObject club)
        {
            foreach (var (list, defaults) in new[] { ("footballers", "footballerDefaults"), ("staff", "staffDefaults"), ("sponsorship", "sponsorDefaults") })
            {
                var d = (SFSObject)Root.GetSFSObject(defaults);
                foreach (SFSObject item in club.GetSFSArray(list))
                    foreach (var k in d.GetKeys().Where(k => !item.ContainsKey(k))) item.Put(k, Server.Clone(d.GetData(k)));
            }
            foreach (ISFSObject f in club.GetSFSArray("footballers")) f.PutInt("club_id", club.GetInt("id"));
        }

        // JSON -> typed values: "key:suffix" names the wire type, see world.json's _comment.
        static SFSObject Obj(JsonElement e, DateTime now)
        {
            var o = new SFSObject();
            foreach (var p in e.EnumerateObject())
            {
                int i = p.Name.IndexOf(':');
                o.Put(i < 0 ? p.Name : p.Name.Substring(0, i), Val(p.Value, i < 0 ? "" : p.Name.Substring(i + 1), now));
            }
            return o;
        }

        static SFSDataWrapper Val(JsonElement v, string type, DateTime now)
        {
            switch (type)
            {
                case "b": return new SFSDataWrapper(SFSDataType.BYTE, v.GetByte());
                case "l": return new SFSDataWrapper(SFSDataType.LONG, v.GetInt64());
                case "f": return new SFSDataWrapper(SFSDataType.FLOAT, v.GetSingle());
                case "d": return new SFSDataWrapper(SFSDataType.DOUBLE, v.GetDouble());
                case "date": return new SFSDataWrapper(SFSDataType.LONG, Server.Ms(now.AddDays(v.GetDouble())));
                case "unix": return new SFSDataWrapper(SFSDataType.LONG, Server.Secs(now.AddDays(v.GetDouble())));
                case "la": return new SFSDataWrapper(SFSDataType.LONG_ARRAY, v.EnumerateArray().Select(x => x.GetInt64()).ToArray());
                case "ia": return new SFSDataWrapper(SFSDataType.INT_ARRAY, v.EnumerateArray().Select(x => x.GetInt32()).ToArray());
                case "bytes": return new SFSDataWrapper(SFSDataType.BYTE_ARRAY, new ByteArray(v.EnumerateArray().Select(x => x.GetByte()).ToArray()));
            }
            switch (v.ValueKind)
            {
                case JsonValueKind.String: return new SFSDataWrapper(SFSDataType.UTF_STRING, v.GetString());
                case JsonValueKind.True:
                case JsonValueKind.False: return new SFSDataWrapper(SFSDataType.BOOL, v.GetBoolean());
                case JsonValueKind.Object: return new SFSDataWrapper(SFSDataType.SFS_OBJECT, Obj(v, now));
                case JsonValueKind.Array:
                    var a = new SFSArray();
                    foreach (var x in v.EnumerateArray()) a.AddSFSObject(Obj(x, now));
                    return new SFSDataWrapper(SFSDataType.SFS_ARRAY, a);
                default: return new SFSDataWrapper(SFSDataType.INT, v.GetInt32());
            }
        }
    }
}
