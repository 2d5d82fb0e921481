// Stand-in for the game server's extension: game.init and the club, logo, kit, sponsor, staff, building, mail and check commands.
using System;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Infrastructure level keys by building type (1 hospital ... 7 training, as UIBuilding numbers them).</summary>
        public static readonly string[] LevelKeys = { null, "hospitallevel", "parkinglevel", "foodlevel", "schoollevel", "stadiumlevel", "shoplevel", "traininglevel" };

        void RegisterClub()
        {
            On("game.init", GameInit);
            On("club.update", ClubUpdate);
            On("club.schema", ClubSchema);
            On("club.tactic", ClubTactic);
            On("logo.update", LogoUpdate);
            On("logo.select", (s, c, p) => Select(s, c, p, "logo", "logo.update", "logos"));
            On("shirts.update", (s, c, p) =>
            {
                if (p.ContainsKey("home")) c.PutInt("shirthome", SaveShirt(c, p.GetSFSObject("home")));
                if (p.ContainsKey("away")) c.PutInt("shirtguest", SaveShirt(c, p.GetSFSObject("away")));
                s.Reply("shirts.update", ClubPayload(c, "shirts", "logos"));
            });
            On("shirt.update", (s, c, p) =>
            {
                int id = SaveShirt(c, p);
                if (p.GetByte("role") < 2) c.PutInt(p.GetByte("role") == 0 ? "shirthome" : "shirtguest", id);
                s.Reply("shirts.update", ClubPayload(c, "shirts", "logos"));
            });
            On("shirt.selecthome", (s, c, p) => Select(s, c, p, "shirthome", "shirts.update", "shirts"));
            On("shirt.selectaway", (s, c, p) => Select(s, c, p, "shirtguest", "shirts.update", "shirts"));
            On("sponsorship.sign", (s, c, p) => Sponsor(s, c, p, "sponsorship.sign", true));
            On("sponsorship.release", (s, c, p) => Sponsor(s, c, p, "sponsorship.release", false));
            On("staff.hire", (s, c, p) => Staff(s, c, p, "staff.hire"));
            On("staff.getbetter", (s, c, p) => Staff(s, c, p, "staff.getbetter"));
            On("building.upgrade", BuildingUpgrade);
            On("building.speedup", (s, c, p) => SpeedUp(s, c, "building.speedup"));
            On("building.checkstate", (s, c, p) => s.Reply("building.update", ClubPayload(c)));
            On("mail.markasread", (s, c, p) => { var m = Find(c.GetSFSArray("messages"), "id", p.GetLong("id")); if (m != null) m.PutBool("isRead", true); });
            On("mail.delete", (s, c, p) => { foreach (var id in p.GetLongArray("ids") ?? new long[0]) Remove(c.GetSFSArray("messages"), "id", id); });
            On("check.validate", (s, p) => s.Error("check.validate", "Receipt refused"));
        }

        void GameInit(Session s, ISFSObject p)
        {
            var r = new SFSObject();
            r.PutSFSObject("league", CloneObj(World.League));
            var club = s.Club;
            if (club != null)
            {
                r.PutSFSObject("club", FullClubPayload(club));
                r.Put("mail", Clone(club.GetData("messages")));
            }
            s.Reply("game.init", r);
            // The client skips "infrastructure" while reading game.init's club (it is not yet the current club), so a
            // complete club (no registration step follows) gets its buildings again at once.
            if (club != null && club.GetInt("logo") != 0 && club.GetInt("shirthome") != 0 && club.GetInt("shirtguest") != 0)
                s.Reply("building.update", ClubPayload(club));
        }

        /// <summary>Makes the user's club on first call (fresh id, new-club template); later calls rename it.</summary>
        void ClubUpdate(Session s, ISFSObject p)
        {
            var club = s.Club;
            bool created = club == null;
            if (created) club = CreateClub(s.User);
            foreach (var k in new[] { "name", "city", "managernamefirst", "managernamelast" })
                if (p.ContainsKey(k)) club.PutUtfString(k, p.GetUtfString(k));
            if (p.ContainsKey("country")) club.PutByte("country", p.GetByte("country"));
            if (created) club.GetSFSObject("infrastructure").PutUtfString("name", club.GetUtfString("name") + " Arena");
            var r = created ? FullClubPayload(club) : ClubPayload(club);
            if (p.GetInt("id") != club.GetInt("id")) r.PutInt("id_old", p.GetInt("id"));
            s.Reply("club.update", r);
        }

        SFSObject CreateClub(UserAccount user)
        {
            int id = (int)NextId(World.Clubs, "id", 0);
            long b = id * 1000L;
            var c = CloneObj(World.NewClub);
            c.PutInt("id", id);
            c.PutLong("founded", Ms(Now));
            foreach (SFSObject f in c.GetSFSArray("footballers")) { f.PutLong("id", b + f.GetLong("id")); f.PutInt("club_id", id); }
            foreach (SFSObject x in c.GetSFSArray("staff")) x.PutLong("staffid", b + x.GetLong("staffid"));
            foreach (var k in new[] { "captains", "cornerkickers", "freekickers", "penaltytackers" })   // set-piece takers' footballer ids
                if (c.ContainsKey(k)) c.PutLongArray(k, Array.ConvertAll(c.GetLongArray(k), x => b + x));
            foreach (SFSObject x in c.GetSFSArray("sponsorship")) x.PutLong("sponsorId", b + x.GetLong("sponsorId"));
            foreach (SFSObject m in c.GetSFSArray("messages"))
            {
                m.PutLong("id", b + m.GetLong("id"));
                if (m.GetInt("messageType") != 3) m.PutLong("objectId", b + m.GetLong("objectId"));   // 3 = building type, not an id
            }
            ((SFSArray)World.Clubs).AddSFSObject(c);
            var board = World.League.GetSFSArray("leaderboard");
            var row = new SFSObject();
            row.PutInt("club_id", id);
            row.PutInt("position", board.Count + 1);
            foreach (var k in new[] { "played", "wins", "draws", "looses", "goalsfor", "goalsagainst", "points" }) row.PutInt(k, 0);
            board.AddSFSObject(row);
            c.PutInt("position", board.Count);
            user.ClubId = id;
            return c;
        }

        void ClubSchema(Session s, SFSObject club, ISFSObject p)
        {
            club.GetSFSObject("tactic").PutByte("schema", p.GetByte("schema"));
            var ids = p.GetLongArray("footballers");
            var pos = p.GetByteArray("positions");
            for (int i = 0; ids != null && pos != null && i < ids.Length && i < pos.Bytes.Length; i++)
                Find(club.GetSFSArray("footballers"), "id", ids[i])?.PutByte("position", pos.Bytes[i]);
            var r = new SFSObject();
            r.PutInt("id", club.GetInt("id"));
            r.PutByte("teamwork", club.GetByte("teamwork"));
            s.Reply("club.schema", r);
        }

        void ClubTactic(Session s, SFSObject club, ISFSObject p)
        {
            var t = club.GetSFSObject("tactic");
            foreach (var k in new[] { "schema", "mentality", "pressing", "tracking", "focuspassing", "passingstyle", "marking" })
                if (p.ContainsKey(k)) t.PutByte(k, p.GetByte(k));
            foreach (var k in new[] { "playtrap", "forceatack" }) if (p.ContainsKey(k)) t.PutBool(k, p.GetBool(k));
            var r = new SFSObject();
            r.PutInt("id", club.GetInt("id"));
            if (p.GetBool("temp")) r.PutBool("temp", true);
            s.Reply("club.tactic", r);
        }

        /// <summary>Keys as DataLogo.BuildData: id (0 or unknown = a new logo), color1..3, shape, pattern, image.</summary>
        void LogoUpdate(Session s, SFSObject club, ISFSObject p)
        {
            var logos = club.GetSFSArray("logos");
            var logo = p.GetInt("id") > 0 ? Find(logos, "id", p.GetInt("id")) : null;
            if (logo == null)
            {
                logo = new SFSObject();
                logo.PutInt("id", (int)NextId(logos, "id", club.GetInt("id") * 1000L));
                logos.AddSFSObject(logo);
            }
            logo.PutBool("isPremium", p.GetBool("isPremium"));
            if (p.ContainsKey("premiumid")) logo.PutInt("premiumid", p.GetInt("premiumid"));
            foreach (var k in new[] { "shape", "pattern", "image" }) if (p.ContainsKey(k)) logo.PutByte(k, p.GetByte(k));
            foreach (var k in new[] { "color1", "color2", "color3" }) if (p.ContainsKey(k)) logo.PutUtfString(k, p.GetUtfString(k));
            club.PutInt("logo", logo.GetInt("id"));
            s.Reply("logo.update", ClubPayload(club, "logos"));
        }

        /// <summary>Keys: id (0 or unknown = a new kit), pattern, color1, color2 ("RRGGBB"), isPremium, premiumid. Returns the kit id.</summary>
        int SaveShirt(SFSObject club, ISFSObject p)
        {
            var shirts = club.GetSFSArray("shirts");
            var shirt = p.GetInt("id") > 0 ? Find(shirts, "id", p.GetInt("id")) : null;
            if (shirt == null)
            {
                shirt = new SFSObject();
                shirt.PutInt("id", (int)NextId(shirts, "id", club.GetInt("id") * 1000L));
                shirts.AddSFSObject(shirt);
            }
            shirt.PutBool("isPremium", p.GetBool("isPremium"));
            if (p.ContainsKey("premiumid")) shirt.PutInt("premiumid", p.GetInt("premiumid"));
            if (p.ContainsKey("pattern")) shirt.PutByte("pattern", p.GetByte("pattern"));
            foreach (var k in new[] { "color1", "color2" }) if (p.ContainsKey(k)) shirt.PutUtfString(k, p.GetUtfString(k));
            return shirt.GetInt("id");
        }

        void Select(Session s, SFSObject club, ISFSObject p, string key, string replyCmd, string part)
        {
            club.PutInt(key, p.GetInt("itemid"));
            s.Reply(replyCmd, ClubPayload(club, part));
        }

        void Sponsor(Session s, SFSObject club, ISFSObject p, string cmd, bool sign)
        {
            var all = club.GetSFSArray("sponsorship");
            var sp = Find(all, "sponsorId", p.GetLong("sponsorId"));
            if (sp == null) { s.Error(cmd, "No such sponsor"); return; }
            // While one contract of a type is signed, the other offers of that type are closed.
            bool taken = false;
            foreach (ISFSObject o in all) taken |= o.GetBool("isSigned") && o.GetByte("contractType") == sp.GetByte("contractType");
            if (sign ? taken : !sp.GetBool("isSigned")) { s.Error(cmd, sign ? "A contract of this type is signed" : "Not signed"); return; }
            long now = Secs(Now);
            sp.PutBool("isSigned", sign);
            sp.PutLong("signedAt", sign ? now : 0);
            sp.PutLong("expiresAt", sign ? now + sp.GetLong("duration") * 86400 : 0);
            sp.PutLong("lastTimeMoneyTaken", sign ? now : 0);
            s.Reply("sponsorship.update", ClubPayload(club, "sponsorship"));
        }

        /// <summary>staff.hire pays marketvalue and hires; staff.getbetter pays levelupcost and raises the level.</summary>
        void Staff(Session s, SFSObject club, ISFSObject p, string cmd)
        {
            var x = Find(club.GetSFSArray("staff"), "staffid", p.GetLong("personalid"));
            bool hire = cmd == "staff.hire";
            if (x == null || x.GetBool("ishired") == hire) { s.Error(cmd, "No such staff member"); return; }
            if (!Pay(club, hire ? x.GetLong("marketvalue") : (long)x.GetDouble("levelupcost"), 0)) { s.Error(cmd, "Not enough money"); return; }
            if (hire) x.PutBool("ishired", true);
            else
            {
                x.PutInt("level", x.GetInt("level") + 1);
                x.PutDouble("levelupcost", x.GetDouble("levelupcost") * 1.5);
            }
            s.Reply("staff.update", ClubPayload(club, "staff"));
        }

        /// <summary>Keys: id (club), building (type 1..7). Pays upgradecosts[level - 1]; takes 7 + level - 1 days.</summary>
        void BuildingUpgrade(Session s, SFSObject club, ISFSObject p)
        {
            var infra = club.GetSFSObject("infrastructure");
            int type = p.GetByte("building");
            if (type < 1 || type >= LevelKeys.Length || infra.GetBool("isbuildingnow")) { s.Error("building.upgrade", "Cannot build now"); return; }
            int level = infra.GetInt(LevelKeys[type]);
            var costs = World.UpgradeCosts;
            if (level < 1 || level > costs.Length) { s.Error("building.upgrade", "Top level"); return; }
            if (!Pay(club, costs[level - 1], 0)) { s.Error("building.upgrade", "Not enough money"); return; }
            var now = Now;
            infra.PutBool("isbuildingnow", true);
            infra.PutByte("building", (byte)type);
            infra.PutLong("buildingstarted", Secs(now));
            infra.PutLong("buildingend", Secs(now.AddDays(7 + level - 1)));
            s.Reply("building.update", ClubPayload(club));
        }

        /// <summary>Finishes the building now for 5 tokens per started day left (as UIBuilding shows).</summary>
        void SpeedUp(Session s, SFSObject club, string cmd)
        {
            var infra = club.GetSFSObject("infrastructure");
            if (!infra.GetBool("isbuildingnow")) { s.Error(cmd, "Nothing is being built"); return; }
            var left = DateTime.UnixEpoch.AddSeconds(infra.GetLong("buildingend")) - Now;
            if (!Pay(club, 0, (Math.Max(0, left.Days) + 1) * 5)) { s.Error(cmd, "Not enough tokens"); return; }
            FinishBuilding(club);
            s.Reply("building.update", ClubPayload(club));
        }

        static void FinishBuilding(SFSObject club)
        {
            var infra = club.GetSFSObject("infrastructure");
            var key = LevelKeys[infra.GetByte("building")];
            infra.PutInt(key, infra.GetInt(key) + 1);
            infra.PutBool("isbuildingnow", false);
        }
    }
}
