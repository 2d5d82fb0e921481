// Stand-in for the game server's extension: footballer.*, learning.* and training.* commands.
using System;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        static readonly string[] Packs = { "treatmentpack", "moralepack", "restpack" };   // by HealType: Health, Morale, Form
        static readonly string[] Skills = { "atack", "defence", "psycho" };               // by TrainingSkill

        void RegisterSquad()
        {
            Func<SFSObject, SFSObject, ISFSObject, string> fire = (c, f, p) => { Remove(c.GetSFSArray("footballers"), "id", f.GetLong("id")); return null; };
            Func<SFSObject, SFSObject, ISFSObject, string> renew = (c, f, p) =>
            {
                f.PutLong("contractstart", Ms(Now));
                f.PutLong("contractend", Ms(Now.AddDays(90)));   // the client counts 30-day "years"; 3 of them
                return null;
            };
            Func<SFSObject, SFSObject, ISFSObject, string> role = (c, f, p) =>
            {
                if (c.GetInt("points") < 100) return "Not enough points";
                c.PutInt("points", c.GetInt("points") - 100);
                f.PutByte("positionlearn", p.GetByte("position"));
                f.PutInt("positionprogress", 0);
                f.PutInt("positioncost", 100);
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
            Footballer("footballer.sell", "id", (c, f, p) => { f.PutByte("transfer", 1); return null; });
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
                if (f.GetByte("positionlearn") != 0)
                {
                    int progress = f.GetInt("positionprogress") + points;
                    if (progress >= f.GetInt("positioncost"))
                    {
                        var known = f.GetByteArray("positions").Bytes;
                        var learnt = new byte[known.Length + 1];
                        known.CopyTo(learnt, 0);
                        learnt[known.Length] = f.GetByte("positionlearn");
                        f.PutByteArray("positions", new Sfs2X.Util.ByteArray(learnt));
                        f.PutByte("positionlearn", 0);
                        progress = 0;
                    }
                    f.PutInt("positionprogress", progress);
                }
                else if (f.GetByte("ability") != 0 && f.GetInt("abilityprogress") < 100)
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
                if (Find(club.GetSFSArray("footballers"), "id", f.GetLong("id")) != null)
                {
                    var one = new SFSObject();
                    one.PutInt("id", club.GetInt("id"));
                    var list = new SFSArray();
                    list.AddSFSObject(CloneObj(f));
                    one.PutSFSArray("footballers", list);
                    s.Reply("footballer.update", one);
                }
                s.Reply("club.update", ClubPayload(club, "footballers"));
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
