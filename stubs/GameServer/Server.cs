// Stand-in for the game's SmartFoxServer 2X server and its extension: one in-memory world, sessions, login, command dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace GameServer
{
    /// <summary>One client connection (a SmartFox stand-in) and the user logged in on it.</summary>
    public class Session
    {
        readonly Server server;
        internal Session(Server server, SmartFox client) { this.server = server; Client = client; }

        public SmartFox Client { get; }
        public UserAccount User { get; internal set; }
        internal long TimeTold;   // the server time (unix ms) last sent to the client
        public SFSObject Club { get { return User == null ? null : server.World.Club(User.ClubId); } }

        public void Handle(IRequest request) { server.Handle(this, request); }
        internal void Poll() { server.Tick(); }
        internal void Close() { server.Close(this); }

        public void Deliver(string type, Hashtable args) { Client.Deliver(new SFSEvent(type, args)); }

        /// <summary>Sends an extension response; every reply carries "servertime" (unix ms) for the client's clock.</summary>
        public void Reply(string cmd, ISFSObject data)
        {
            data.PutLong("servertime", TimeTold = Server.Ms(server.Now));
            Deliver(SFSEvent.EXTENSION_RESPONSE, new Hashtable { { "cmd", cmd }, { "params", data } });
        }

        public void Error(string cmd, string message)
        {
            var o = new SFSObject();
            o.PutInt("error", -1);
            o.PutUtfString("errorMessage", message);
            Reply(cmd, o);
        }
    }

    /// <summary>
    /// The server. Command groups live in partial files (Server.Club.cs, Server.Squad.cs, ...): each registers
    /// its "group.action" handlers in a Register* method called from the constructor.
    /// </summary>
    public partial class Server
    {
        static Server instance;
        static readonly object instanceGate = new object();
        readonly object gate = new object();
        readonly List<Session> sessions = new List<Session>();
        readonly Dictionary<string, Action<Session, ISFSObject>> handlers = new Dictionary<string, Action<Session, ISFSObject>>();

        public static Server Instance { get { lock (instanceGate) return instance ?? (instance = new Server()); } }
        public static void Reset() { lock (instanceGate) instance = null; }

        public World World { get; }
        public bool RefuseLogins;
        /// <summary>Added to the real clock; tests move it forward to make scheduled things happen.</summary>
        public TimeSpan TimeOffset;
        public DateTime Now { get { return DateTime.UtcNow + TimeOffset; } }

        Server()
        {
            World = World.Load(Now);
            RegisterClub();
            RegisterSquad();
            RegisterMatch();
            RegisterAuction();
            RegisterShop();
        }

        partial void RegisterMatch();
        partial void RegisterAuction();
        partial void RegisterShop();
        partial void TickMatch(DateTime now);
        partial void TickAuction(DateTime now);
        /// <summary>Adds "matches" to a full own-club payload (match helper).</summary>
        partial void AddMatches(SFSObject club, SFSObject payload);

        void On(string cmd, Action<Session, ISFSObject> handler) { handlers[cmd] = handler; }

        /// <summary>A handler that needs the user's club; without one the request is answered with an error.</summary>
        void On(string cmd, Action<Session, SFSObject, ISFSObject> handler)
        {
            On(cmd, (s, p) => { var club = s.Club; if (club == null) s.Error(cmd, "No club"); else handler(s, club, p); });
        }

        public Session Open(SmartFox client)
        {
            lock (gate) { var s = new Session(this, client); sessions.Add(s); return s; }
        }

        internal void Close(Session s) { lock (gate) sessions.Remove(s); }

        /// <summary>Drops every connection: each client gets CONNECTION_LOST.</summary>
        public void DropConnection()
        {
            Session[] all;
            lock (gate) { all = sessions.ToArray(); sessions.Clear(); }
            foreach (var s in all) s.Deliver(SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", "unknown" } });
        }

        public IEnumerable<Session> SessionsOf(int clubId) { lock (gate) return sessions.Where(s => s.User != null && s.User.ClubId == clubId).ToArray(); }

        internal void Handle(Session s, IRequest request)
        {
            lock (gate)
            {
                Tick();
                if (request is LoginRequest login) Login(s, login);
                else if (request is LogoutRequest)
                {
                    s.User = null;
                    s.Deliver(SFSEvent.LOGOUT, new Hashtable());
                }
                else if (request is ExtensionRequest ext)
                {
                    Action<Session, ISFSObject> h;
                    if (s.User != null && handlers.TryGetValue(ext.Command, out h)) h(s, ext.Params ?? new SFSObject());
                    else Console.Error.WriteLine("[GameServer] ignored " + ext.Command + (s.User == null ? " (not logged in)" : " (unknown command)"));
                }
            }
        }

        /// <summary>Login params: "logintype" = "fb" | "vk" | "t2" (t2 also "signInCode", "signature"); absent = guest.</summary>
        void Login(Session s, LoginRequest r)
        {
            if (RefuseLogins)
            {
                s.Deliver(SFSEvent.LOGIN_ERROR, new Hashtable { { "errorMessage", "Login refused" }, { "errorCode", (short)2 } });
                return;
            }
            var name = string.IsNullOrEmpty(r.UserName) ? "Guest#" + (World.Users.Count + 1) : r.UserName;
            UserAccount u;
            if (!World.Users.TryGetValue(name, out u))
                World.Users[name] = u = new UserAccount { Id = World.Users.Count + 1, Name = name };
            if (r.Params != null && r.Params.ContainsKey("logintype")) u.LoginType = r.Params.GetUtfString("logintype");
            s.User = u;
            var data = new SFSObject();
            data.PutLong("servertime", Ms(Now));
            s.Deliver(SFSEvent.LOGIN, new Hashtable { { "user", new SFSUser(u.Id, u.Name) }, { "data", data } });
        }

        /// <summary>
        /// Runs what is due: on every request and on every SmartFox.ProcessEvents of a connected client. A logged-in
        /// client not told the server's time for a second of its clock gets it ("time", only "servertime"), so the
        /// client's clock follows the server's also when nothing else is sent.
        /// </summary>
        public void Tick()
        {
            lock (gate)
            {
                var now = Now;
                foreach (var s in sessions.Where(s => s.User != null && Math.Abs(Ms(now) - s.TimeTold) >= 1000).ToArray()) s.Reply("time", new SFSObject());
                foreach (SFSObject club in World.Clubs)
                {
                    var infra = club.GetSFSObject("infrastructure");
                    if (infra.GetBool("isbuildingnow") && infra.GetLong("buildingend") <= Secs(now))
                    {
                        FinishBuilding(club);
                        foreach (var s in SessionsOf(club.GetInt("id"))) s.Reply("building.update", ClubPayload(club));
                    }
                }
                TickMatch(now);
                TickAuction(now);
                RecoverForm(now);
            }
        }

        // ---- payloads ----

        /// <summary>
        /// Keys of a club that are sent only when asked for (or in a full payload); the rest is always sent, including
        /// "infrastructure" (DataClub reads it only once the club is FootballManager.ClubCurrent, i.e. not on game.init).
        /// </summary>
        public static readonly string[] ClubParts = { "footballers", "staff", "sponsorship", "shirts", "logos", "tactic", "finances", "messages", "matches" };

        /// <summary>
        /// An own-club payload as DataClub.ReadData reads it, top level: the scalar keys, the named parts, plus
        /// "leaderboard" and "league" (the table). Values are copies.
        /// </summary>
        public SFSObject ClubPayload(SFSObject club, params string[] parts)
        {
            var p = OtherClubPayload(club, parts);
            p.Put("leaderboard", Clone(World.League.GetData("leaderboard")));
            p.PutSFSObject("league", CloneObj(World.League));
            return p;
        }

        /// <summary>Everything the club has (game.init, a new club), plus "matches" from the match handlers.</summary>
        public SFSObject FullClubPayload(SFSObject club)
        {
            var p = ClubPayload(club, ClubParts);
            AddMatches(club, p);
            return p;
        }

        /// <summary>Scalar keys and the named parts, without the table (e.g. a match's "clubenemy").</summary>
        public SFSObject OtherClubPayload(SFSObject club, params string[] parts)
        {
            var p = new SFSObject();
            foreach (var k in club.GetKeys())
                if (parts.Contains(k) || !ClubParts.Contains(k)) p.Put(k, Clone(club.GetData(k)));
            return p;
        }

        // ---- helpers ----

        public static long Ms(DateTime utc) { return (long)(utc - DateTime.UnixEpoch).TotalMilliseconds; }
        public static long Secs(DateTime utc) { return (long)(utc - DateTime.UnixEpoch).TotalSeconds; }

        public static SFSObject Find(ISFSArray items, string key, long id)
        {
            foreach (SFSObject o in items) if (o.GetLong(key) == id) return o;
            return null;
        }

        public static void Remove(ISFSArray items, string key, long id)
        {
            var a = (SFSArray)items;
            for (int i = a.Count - 1; i >= 0; i--) if (a.GetSFSObject(i).GetLong(key) == id) a.RemoveElementAt(i);
        }

        /// <summary>Next free id among items[key]: above both the largest one and floor.</summary>
        public static long NextId(ISFSArray items, string key, long floor)
        {
            return Math.Max(floor, items.Cast<ISFSObject>().Select(o => o.GetLong(key)).DefaultIfEmpty(0).Max()) + 1;
        }

        public static SFSDataWrapper Clone(SFSDataWrapper w)
        {
            switch (w.Data)
            {
                case SFSObject o: return new SFSDataWrapper(w.Type, CloneObj(o));
                case SFSArray a:
                    var c = new SFSArray();
                    for (int i = 0; i < a.Count; i++) c.Add(Clone(a.GetWrappedElementAt(i)));
                    return new SFSDataWrapper(w.Type, c);
                case ByteArray b: return new SFSDataWrapper(w.Type, new ByteArray((byte[])b.Bytes.Clone()));
                case Array arr: return new SFSDataWrapper(w.Type, arr.Clone());
                default: return w;
            }
        }

        public static SFSObject CloneObj(SFSObject o)
        {
            var c = new SFSObject();
            foreach (var k in o.GetKeys()) c.Put(k, Clone(o.GetData(k)));
            return c;
        }

        /// <summary>Takes money and tokens from a club; false (nothing taken) when it has too little.</summary>
        public static bool Pay(ISFSObject club, long money, long tokens)
        {
            if (club.GetLong("moneys") < money || club.GetLong("tokens") < tokens) return false;
            club.PutLong("moneys", club.GetLong("moneys") - money);
            club.PutLong("tokens", club.GetLong("tokens") - tokens);
            return true;
        }
    }
}
