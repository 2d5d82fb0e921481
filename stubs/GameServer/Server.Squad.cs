// Stand-in for the game server's extension: footballer.*, learning.* and training.* commands, and form recovery.
using System;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        static readonly string[] Packs = { "treatmentpack", "moralepack", "restpack" };   // by HealType: Health, Morale, Form
        static readonly string[] Skills = { "atack", "defence", "psycho" };               // by TrainingSkill

        void RegisterSquad()
        {
            // Fire and renew cost what the card's alert shows (DataFootballer.ContractFirePrice / ContractRenewPrice).
            Func<SFSObject, SFSObject, ISFSObject, string> fire = (c, f, p) =>
            {
                int level = f.GetInt("level");
                if (!Pay(c, Math.Max(0, (int)((5 * (level * level) - 20 * level) * (0.25 + ((37 - f.GetInt("age")) * 0.1)) * 1000)), 0)) return "Not enough money";
                Remove(c.GetSFSArray("footballers"), "id", f.GetLong("id"));
                return null;
            };
            Func<SFSObject, SFSObject, ISFSObject, string> renew = (c, f, p) =>
            {
                double days = (DateTime.UnixEpoch.AddMilliseconds(f.GetLong("contractend")) - Now).TotalDays;
                int years = 3 - (days > 0 ? (int)(days / 30 + 1) : 0);
                if (!Pay(c, Math.Max(0, (int)((long)f.GetDouble("salary") * 1.1f * years)), 0)) return "Not enough money";
                f.PutLong("contractstart", Ms(Now));
                f.PutLong("contractend", Ms(Now.AddDays(90)));   // the client counts 30-day "years"; 3 of them
                return null;
            };
            Func<SFSObject, SFSObject, ISFSObject, string> role = (c, f, p) =>
            {
                if (c.GetInt("points") < 100) return "Not enough points";
                c.PutInt("points", c.GetInt("points") - 100);
                var known = f.GetByteArray("positions").Bytes;
                f.PutByteArray("positions", new Sfs2X.Util.ByteArray(known.Append(p.GetByte("position")).ToArray()));
                return null;
            };
            Func<SFSObject, SFSObject, ISFSObject, string> ability = (c, f, p) =>
            {
                if (c.GetInt("points") < 100) return "Not enough points";
                c.PutInt("points", c.GetInt("points") - 100);
                f.PutByte("ability", p.GetByte("ability"));
                f.PutInt("abilityprogress", 0);
                return null;
            };
            Footballer("footballer.edit", "id", (c, f, p) => Rename(f, p.GetUtfString("firstName"), p.GetUtfString("lastName"), p.GetByte("country")));
            Footballer("footballer.fire", "id", fire);
            Footballer("footballer.renew", "id", renew);
            Footballer("footballer.sell", "id", (c, f, p) => { PutUp(c, f); return null; });
            Footballer("footballer.sellnow", "id", (c, f, p) =>
            {
                c.PutLong("moneys", c.GetLong("moneys") + f.GetLong("cost") / 2);
                Remove(c.GetSFSArray("footballers"), "id", f.GetLong("id"));
                return null;
            });
            Footballer("footballer.heal", "footballerId", (c, f, p) =>
            {
                int type = p.GetByte("healType"), kits = p.GetInt("kitsCount");
                if (type >= Packs.Length || kits <= 0 || c.GetInt(Packs[type]) < kits) return "Not enough packs";
                c.PutInt(Packs[type], c.GetInt(Packs[type]) - kits);
                if (type == 1) f.PutInt("morale", Math.Min(100, f.GetInt("morale") + 25 * kits));
                else if (type == 2) f.PutFloat("form", Math.Min(100f, f.GetFloat("form") + 25 * kits));
                else if (f.GetByte("injure") != 0 && f.GetLong("injureends") - kits * 86400000L > Ms(Now))
                    f.PutLong("injureends", f.GetLong("injureends") - kits * 86400000L);   // one day less per pack
                else { f.PutByte("injure", 0); f.PutInt("health", 100); }
                return null;
            });
            Footballer("learning.spendTrainingPoints", "footballerId", (c, f, p) =>
            {
                int points = p.GetInt("trainingpoints");
                if (points <= 0 || c.GetInt("points") < points) return "Not enough points";
                c.PutInt("points", c.GetInt("points") - points);
                if (f.GetByte("ability") != 0 && f.GetInt("abilityprogress") < 100)
                    f.PutInt("abilityprogress", Math.Min(100, f.GetInt("abilityprogress") + points));
                else f.PutInt("skillpoints", f.GetInt("skillpoints") + points);
                return null;
            });
            Footballer("learning.role", "footballerId", role);
            Footballer("learning.ability", "footballerId", ability);
            On("training.train", (s, c, p) =>
            {
                int intensity = p.GetInt("intensity");   // 20, 60 or 100 (TrainingIntensity)
                foreach (ISFSObject t in p.GetSFSArray("footballers") ?? new SFSArray())
                {
                    var f = Find(c.GetSFSArray("footballers"), "id", t.GetLong("id"));
                    if (f == null) continue;
                    string skill = Skills[Math.Min((int)t.GetByte("skill"), 2)];
                    int age = f.GetInt("age");
                    // The client's own estimate (TrainigController.CalcPoints / CalcFormLose).
                    double gain = Math.Exp(-0.022 * f.GetFloat(skill)) * intensity * 0.01 * (1 + (28 - age) * 0.1);
                    f.PutFloat(skill, f.GetFloat(skill) + (float)Math.Max(0, gain));
                    double lose = 15 * intensity * 0.01 + 0.005 * (age - 24) * intensity;
                    f.PutFloat("form", (float)Math.Clamp(f.GetFloat("form") - lose, 0, 100));
                }
                s.Reply("club.update", ClubPayload(c, "footballers"));
            });
            On("training.boostrest", (s, c, p) =>
            {
                if (c.GetInt("restpack") < 5) { s.Error("training.boostrest", "Not enough rest packs"); return; }
                c.PutInt("restpack", c.GetInt("restpack") - 5);
                foreach (ISFSObject t in p.GetSFSArray("footballers") ?? new SFSArray())
                    Find(c.GetSFSArray("footballers"), "id", t.GetLong("id"))?.PutFloat("form", 100);
                s.Reply("club.update", ClubPayload(c, "footballers"));
            });
        }

        /// <summary>Half-days (00:00 and 12:00 server time) passed since 1970 when the server last recovered form.</summary>
        long recovered = Secs(DateTime.UtcNow) / 43200;

        /// <summary>
        /// At 00:00 and 12:00 server time (where UIPageTraining's timer counts down to) every footballer recovers 5 form
        /// points, as TrainigController.AddFormPoints adds; each club then goes to its users as club.update.
        /// </summary>
        void RecoverForm(DateTime now)
        {
            long due = Secs(now) / 43200 - recovered;
            if (due <= 0) return;
            recovered += due;
            foreach (SFSObject club in World.Clubs)
            {
                foreach (SFSObject f in club.GetSFSArray("footballers")) f.PutFloat("form", Math.Min(100f, f.GetFloat("form") + 5 * due));
                foreach (var s in SessionsOf(club.GetInt("id"))) s.Reply("club.update", ClubPayload(club, "footballers"));
            }
        }

        static string Rename(SFSObject f, string first, string last, byte country)
        {
            f.PutUtfString("namefirst", first);
            f.PutUtfString("namelast", last);
            f.PutByte("country", country);
            return null;
        }

        /// <summary>
        /// A command on one footballer of the user's club: change returns an error text or null. A footballer still in the
        /// club goes out alone as footballer.update (the client repaints his card from a one-footballer club payload),
        /// then the club with its squad as club.update; a fired footballer's id follows as footballer.fire.
        /// </summary>
        void Footballer(string cmd, string idKey, Func<SFSObject, SFSObject, ISFSObject, string> change)
        {
            On(cmd, (s, club, p) =>
            {
                var f = Find(club.GetSFSArray("footballers"), "id", p.GetLong(idKey));
                var error = f == null ? "No such footballer" : change(club, f, p);
                if (error != null) { s.Error(cmd, error); return; }
                // The client learns a role or an ability itself, on the card's bars: only the club's points go back.
                bool card = cmd != "learning.role" && cmd != "learning.ability";
                if (card && Find(club.GetSFSArray("footballers"), "id", f.GetLong("id")) != null)
                {
                    var one = new SFSObject();
                    one.PutInt("id", club.GetInt("id"));
                    var list = new SFSArray();
                    list.AddSFSObject(CloneObj(f));
                    one.PutSFSArray("footballers", list);
                    s.Reply("footballer.update", one);
                }
                s.Reply("club.update", card ? ClubPayload(club, "footballers") : ClubPayload(club));
                if (cmd == "footballer.fire")
                {
                    var r = new SFSObject();
                    r.PutLong("id", f.GetLong("id"));
                    s.Reply("footballer.fire", r);
                }
            });
        }
    }
}
