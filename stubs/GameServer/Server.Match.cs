// Stand-in for the game server's extension: the user club's matches, match.start, match.substitution and the match clock.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>
    /// A user club gets the world's "matches" fixtures as its own records (club "matches"): in a fixture "club" 0 and
    /// footballer ids below 1000 name the user's club and its footballers (local ids, rebased as the club's are). A match
    /// lasts 90 s of server time, one second a minute; as its clock passes, the events listed for it are played.
    /// </summary>
    public partial class Server
    {
        const int MatchMinutes = 90, SubsAllowed = 3;
        const byte Goal = 0, CardYellow = 1, CardRed = 2, Injure = 3, Substitution = 4, SubPosition = 15;

        partial void RegisterMatch()
        {
            On("match.start", MatchStart);
            On("match.substitution", MatchSubstitution);
        }

        partial void AddMatches(SFSObject club, SFSObject payload)
        {
            var list = new SFSArray();
            foreach (SFSObject m in Matches(club)) list.AddSFSObject(MatchPayload(club, m));
            payload.PutSFSArray("matches", list);
        }

        partial void TickMatch(DateTime now)
        {
            foreach (SFSObject club in World.Clubs)
                foreach (SFSObject m in club.GetSFSArray("matches")?.Cast<SFSObject>() ?? Enumerable.Empty<SFSObject>())
                {
                    if (m.ContainsKey("datetimeend")) continue;
                    if (m.GetInt("minute") < 0 && m.GetLong("datetimestart") <= Ms(now)) KickOff(club, m);
                    else if (m.GetInt("minute") >= 0 && Minute(m, now) > m.GetInt("minute")) Play(club, m, Minute(m, now));
                }
        }

        /// <summary>The club's match records, made from the world's fixtures on first use; already ended ones are ended.</summary>
        ISFSArray Matches(SFSObject club)
        {
            if (club.ContainsKey("matches")) return club.GetSFSArray("matches");
            int id = club.GetInt("id");
            Func<long, long> own = k => k > 0 && k < 1000 ? id * 1000L + k : k;
            var list = new SFSArray();
            foreach (SFSObject f in World.Root.GetSFSArray("matches").Cast<SFSObject>().OrderBy(f => f.GetLong("datetimestart")))
            {
                var m = CloneObj(f);
                m.PutInt("id", id * 100 + f.GetInt("id"));
                foreach (SFSObject e in m.GetSFSArray("events"))
                {
                    if (e.GetInt("club") == 0) { e.PutInt("club", id); e.PutLong("footballer", own(e.GetLong("footballer"))); }
                    if (e.ContainsKey("footballerother")) e.PutLong("footballerother", own(e.GetLong("footballerother")));
                }
                foreach (SFSObject r in m.GetSFSArray("rating")) r.PutLong("footballerId", own(r.GetLong("footballerId")));
                foreach (var k in new[] { "minute", "scoreown", "scoreenemy", "subs" }) m.PutInt(k, 0);
                m.PutInt("minute", -1);
                if (m.GetLong("datetimestart") + MatchMinutes * 1000L <= Ms(Now))
                {
                    foreach (SFSObject e in m.GetSFSArray("events")) if (e.GetByte("type") == Goal) Score(m, e);
                    End(club, m);
                }
                list.AddSFSObject(m);
            }
            club.PutSFSArray("matches", list);
            return list;
        }

        static int Minute(SFSObject m, DateTime now)
        {
            return (int)Math.Clamp((Ms(now) - m.GetLong("datetimestart")) / 1000, 0, MatchMinutes);
        }

        static void Score(SFSObject m, ISFSObject goal)
        {
            var key = goal.GetInt("club") == m.GetInt("enemy") ? "scoreenemy" : "scoreown";
            m.PutInt(key, m.GetInt(key) + 1);
        }

        /// <summary>Starts the club's next match now (the one being played, if any, is not restarted).</summary>
        void MatchStart(Session s, SFSObject club, ISFSObject p)
        {
            var all = Matches(club).Cast<SFSObject>().Where(m => !m.ContainsKey("datetimeend")).ToList();
            var next = all.Where(m => m.GetInt("minute") < 0).OrderBy(m => m.GetLong("datetimestart")).FirstOrDefault();
            if (all.Any(m => m.GetInt("minute") >= 0) || next == null) { s.Error("match.start", "No match to start"); return; }
            next.PutLong("datetimestart", Math.Min(next.GetLong("datetimestart"), Ms(Now)));
            KickOff(club, next);
        }

        /// <summary>
        /// Keys: matchId, sum (substitutions it uses), subs[{footballerOld, footballerNew}], each taking a footballer then
        /// on the pitch off for one then on the bench. "Error" for any other, or once 3 are spent.
        /// </summary>
        void MatchSubstitution(Session s, SFSObject club, ISFSObject p)
        {
            var m = Matches(club).Cast<SFSObject>().FirstOrDefault(x => x.GetInt("id") == p.GetInt("matchId") && x.GetInt("minute") >= 0 && !x.ContainsKey("datetimeend"));
            var pos = club.GetSFSArray("footballers").Cast<ISFSObject>().ToDictionary(f => f.GetLong("id"), f => (int)f.GetByte("position"));
            bool valid = true;
            foreach (ISFSObject sub in p.GetSFSArray("subs"))
            {
                long off = sub.GetLong("footballerOld"), on = sub.GetLong("footballerNew");
                valid &= pos.ContainsKey(off) && pos[off] > 0 && pos[off] < SubPosition && pos.ContainsKey(on) && pos[on] == SubPosition;
                if (valid) { pos[on] = pos[off]; pos[off] = SubPosition; }
            }
            var r = new SFSObject();
            if (m == null || !valid || m.GetInt("subs") + p.GetInt("sum") > SubsAllowed) r.PutBool("Error", true);
            else
            {
                m.PutInt("subs", m.GetInt("subs") + p.GetInt("sum"));
                foreach (ISFSObject sub in p.GetSFSArray("subs")) Move(club, sub.GetLong("footballerOld"), sub.GetLong("footballerNew"));
                m.PutBool("lineup", true);
                r.PutBool("Success", true);
            }
            s.Reply("match.substitution", r);
        }

        /// <summary>The footballer coming on takes the place of the one going off, who goes to the bench.</summary>
        static List<SFSObject> Move(SFSObject club, long off, long on)
        {
            var a = Find(club.GetSFSArray("footballers"), "id", off);
            var b = Find(club.GetSFSArray("footballers"), "id", on);
            if (a == null || b == null) return new List<SFSObject>();
            b.PutByte("position", a.GetByte("position"));
            a.PutByte("position", SubPosition);
            return new List<SFSObject> { b, a };
        }

        void KickOff(SFSObject club, SFSObject m)
        {
            m.PutInt("minute", 0);
            var sessions = SessionsOf(club.GetInt("id"));
            foreach (var s in sessions) s.Reply("match.start", MatchPayload(club, m));
        }

        /// <summary>Plays the events after the last minute sent up to minute; at minute 90 the match ends and its award is credited.</summary>
        void Play(SFSObject club, SFSObject m, int minute)
        {
            var played = new SFSArray();
            var moved = new List<SFSObject>();
            bool lineup = m.GetBool("lineup");
            foreach (SFSObject e in m.GetSFSArray("events"))
            {
                int at = e.GetInt("minute");
                if (at <= m.GetInt("minute") || at > minute) continue;
                played.AddSFSObject(CloneObj(e));
                byte type = e.GetByte("type");
                if (type == Goal) Score(m, e);
                lineup |= type == CardYellow || type == CardRed || type == Injure || type == Substitution;
                if (type == Substitution && e.GetInt("club") == club.GetInt("id"))
                {
                    moved.AddRange(Move(club, e.GetLong("footballer"), e.GetLong("footballerother")));
                    m.PutInt("subs", m.GetInt("subs") + 1);
                }
            }
            m.PutInt("minute", minute);
            m.PutBool("lineup", false);
            var u = Snapshot(club, m, lineup);
            u.PutSFSArray("events", played);
            u.PutSFSArray("rating", Ratings(club, m));
            u.PutSFSArray("ratingEnemy", Ratings(World.Club(m.GetInt("enemy")), m));
            var sessions = SessionsOf(club.GetInt("id")).ToList();
            foreach (var s in sessions) s.Reply("match.update", u);
            foreach (var f in moved)
                foreach (var s in sessions)
                {
                    var pos = new SFSObject();
                    pos.PutInt("id", (int)f.GetLong("id"));
                    pos.PutByte("position", f.GetByte("position"));
                    s.Reply("footballer.setpos", pos);
                }
            if (minute < MatchMinutes) return;
            End(club, m);
            var fin = new SFSObject();
            fin.PutLong("datetimeend", m.GetLong("datetimeend"));
            var award = (SFSObject)m.GetSFSObject("award");
            fin.PutSFSObject("Award", CloneObj(award));
            club.PutInt("points", club.GetInt("points") + (int)award.GetLong("points"));
            club.PutLong("moneys", club.GetLong("moneys") + award.GetLong("money"));
            foreach (SFSObject f in club.GetSFSArray("footballers"))
            {
                f.PutFloat("form", Math.Min(100f, f.GetFloat("form") + award.GetInt("form")));
                f.PutInt("morale", Math.Min(100, f.GetInt("morale") + award.GetInt("morale")));
            }
            foreach (var s in sessions)
            {
                s.Reply("match.finish", fin);
                s.Reply("club.update", ClubPayload(club, "footballers"));
            }
        }

        /// <summary>Ends a match at start + 90 s with its line-ups as they stand.</summary>
        void End(SFSObject club, SFSObject m)
        {
            m.PutInt("minute", MatchMinutes);
            m.PutLong("datetimeend", m.GetLong("datetimestart") + MatchMinutes * 1000L);
            m.PutSFSArray("team", Team(club, m));
            m.PutSFSArray("enemyTeam", Team(World.Club(m.GetInt("enemy")), m));
        }

        /// <summary>Minute, score and figures; with lineup, both line-ups (cards and injuries from the events so far).</summary>
        SFSObject Snapshot(SFSObject club, SFSObject m, bool lineup)
        {
            var p = new SFSObject();
            p.PutInt("id", m.GetInt("id"));
            foreach (var k in new[] { "minute", "scoreown", "scoreenemy", "possession", "passaccuracy", "shotsaccuracy" }) p.PutInt(k, m.GetInt(k));
            if (!lineup) return p;
            p.PutSFSArray("team", m.ContainsKey("team") ? Clone(m.GetData("team")).Data as ISFSArray : Team(club, m));
            p.PutSFSArray("enemyTeam", m.ContainsKey("enemyTeam") ? Clone(m.GetData("enemyTeam")).Data as ISFSArray : Team(World.Club(m.GetInt("enemy")), m));
            return p;
        }

        /// <summary>A match as DataMatch.ReadData reads it; a started one with what has been played.</summary>
        SFSObject MatchPayload(SFSObject club, SFSObject m)
        {
            var enemy = World.Club(m.GetInt("enemy"));
            bool started = m.GetInt("minute") >= 0;
            var p = started ? Snapshot(club, m, true) : new SFSObject();
            p.PutInt("id", m.GetInt("id"));
            p.PutByte("weather", m.GetByte("weather"));
            p.PutLong("datetimestart", m.GetLong("datetimestart"));
            if (m.ContainsKey("datetimeend")) p.PutLong("datetimeend", m.GetLong("datetimeend"));
            p.PutSFSObject("clubenemy", OtherClubPayload(enemy, "footballers", "staff", "tactic", "shirts", "logos"));
            p.PutBool("isGuestArena", m.GetBool("isGuestArena"));
            p.PutByte("schema", club.GetSFSObject("tactic").GetByte("schema"));
            p.PutByte("enemySchema", enemy.GetSFSObject("tactic").GetByte("schema"));
            if (!started) return p;
            var played = new SFSArray();
            foreach (SFSObject e in m.GetSFSArray("events")) if (e.GetInt("minute") <= m.GetInt("minute")) played.AddSFSObject(CloneObj(e));
            p.PutSFSArray("events", played);
            p.PutSFSArray("rating", Ratings(club, m));
            p.PutSFSArray("ratingEnemy", Ratings(enemy, m));
            return p;
        }

        /// <summary>The club's footballers on the pitch: name, number, country, position, rating, card and injury.</summary>
        ISFSArray Team(SFSObject club, SFSObject m)
        {
            var team = new SFSArray();
            var played = m.GetSFSArray("events").Cast<ISFSObject>().Where(e => e.GetInt("minute") <= m.GetInt("minute")).ToList();
            foreach (SFSObject f in OnPitch(club))
            {
                long id = f.GetLong("id");
                var mine = played.Where(e => e.GetLong("footballer") == id).Select(e => e.GetByte("type")).ToList();
                var t = new SFSObject();
                t.PutUtfString("name", f.GetUtfString("namefirst") + " " + f.GetUtfString("namelast"));
                t.PutInt("number", f.GetInt("num"));
                t.PutInt("cardState", mine.Contains(CardRed) || mine.Count(x => x == CardYellow) > 1 ? 2 : mine.Contains(CardYellow) ? 1 : 0);
                t.PutInt("injure", mine.Contains(Injure) ? 1 : 0);
                t.PutInt("country", f.GetByte("country"));
                var r = Find(m.GetSFSArray("rating"), "footballerId", id);
                if (r != null) t.PutInt("rating", r.GetInt("footballerRating"));
                t.PutByte("position", f.GetByte("position"));
                team.AddSFSObject(t);
            }
            return team;
        }

        static IEnumerable<SFSObject> OnPitch(SFSObject club)
        {
            return club.GetSFSArray("footballers").Cast<SFSObject>().Where(f => f.GetByte("position") > 0 && f.GetByte("position") < SubPosition);
        }

        /// <summary>The match's ratings of the club's footballers now on the pitch.</summary>
        static ISFSArray Ratings(SFSObject club, SFSObject m)
        {
            var ids = OnPitch(club).Select(f => f.GetLong("id")).ToList();
            var list = new SFSArray();
            foreach (SFSObject r in m.GetSFSArray("rating")) if (ids.Contains(r.GetLong("footballerId"))) list.AddSFSObject(CloneObj(r));
            return list;
        }
    }
}
