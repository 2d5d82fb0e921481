// Stand-in for the game server's extension: the transfer market (auction.* commands, lot rounds, lotupdate and lotdelete).
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        public const int LotsPerPage = 5;
        /// <summary>Sessions between auction.login and auction.disconnect: they get every lotupdate and lotdelete.</summary>
        readonly HashSet<Session> inAuction = new HashSet<Session>();

        /// <summary>
        /// World lots: lotid, seller (club id), footballer (id in the seller's squad), round, roundstarts/roundends
        /// (unix s), nextoffer, bids [{bidid, clubid, offer, roundnumber}], favouriteof (club ids, long[]).
        /// </summary>
        public ISFSArray Lots { get { return World.Root.GetSFSArray("lots"); } }

        partial void RegisterAuction()
        {
            On("auction.login", (s, c, p) => { inAuction.Add(s); Page(s, c, "auction.login", 0, true); });
            On("auction.nextpage", (s, c, p) => Page(s, c, "auction.nextpage", p.GetInt("curpage") + 1, false));
            On("auction.previouspage", (s, c, p) => Page(s, c, "auction.previouspage", p.GetInt("curpage") - 1, false));
            On("auction.disconnect", (s, p) => { inAuction.Remove(s); });
            On("auction.addFavourite", (s, c, p) =>
            {
                var lot = Find(Lots, "lotid", p.GetLong("lotid"));
                if (lot == null) { s.Error("auction.addFavourite", "No such lot"); return; }
                lot.PutLongArray("favouriteof", Fans(lot).Append(c.GetInt("id")).Distinct().ToArray());
                var r = new SFSObject();
                r.PutSFSArray("favourites", LotList(l => Fans(l).Contains(c.GetInt("id"))));
                s.Reply("auction.addFavourite", r);
            });
            On("auction.bid", Bid);
        }

        static long[] Fans(ISFSObject lot) { return lot.GetLongArray("favouriteof") ?? new long[0]; }

        static bool HasBid(ISFSObject lot, int clubId) { return Find(lot.GetSFSArray("bids"), "clubid", clubId) != null; }

        /// <summary>Pages count from 0, lots by deadline; a page out of range is clamped. The login reply also carries negotiations and favourites.</summary>
        void Page(Session s, SFSObject club, string cmd, int page, bool login)
        {
            int pages = Math.Max(1, (Lots.Count + LotsPerPage - 1) / LotsPerPage);
            page = Math.Clamp(page, 0, pages - 1);
            var r = new SFSObject();
            r.PutInt("curpage", page);
            r.PutInt("allpages", pages);
            var all = Lots.Cast<ISFSObject>().OrderBy(l => l.GetLong("roundends")).ToList();   // the client's default order: deadline
            r.PutSFSArray("lots", LotList(l => all.IndexOf(l) / LotsPerPage == page));
            if (login)
            {
                r.PutSFSArray("negotiations", LotList(l => HasBid(l, club.GetInt("id"))));
                r.PutSFSArray("favourites", LotList(l => Fans(l).Contains(club.GetInt("id"))));
            }
            s.Reply(cmd, r);
        }

        /// <summary>A bid by the club at the lot's next offer (which it must have), for one token; the offer after it is 10% higher.</summary>
        void Bid(Session s, SFSObject club, ISFSObject p)
        {
            int id = club.GetInt("id");
            var lot = Find(Lots, "lotid", p.GetLong("lotid"));
            if (lot == null || lot.GetInt("seller") == id) { s.Error("auction.bid", "No such lot"); return; }
            long offer = lot.GetLong("nextoffer");
            if (club.GetLong("moneys") < offer) { s.Error("auction.bid", "Not enough money"); return; }
            if (!Pay(club, 0, 1)) { s.Error("auction.bid", "Not enough tokens"); return; }
            var bids = lot.GetSFSArray("bids");
            Remove(bids, "clubid", id);
            var bid = new SFSObject();
            bid.PutLong("bidid", NextId(bids, "bidid", 0));
            bid.PutInt("clubid", id);
            bid.PutLong("offer", offer);
            bid.PutInt("roundnumber", lot.GetInt("round"));
            bids.AddSFSObject(bid);
            lot.PutLong("nextoffer", offer + offer / 10);
            s.Reply("club.update", ClubPayload(club));
            var r = new SFSObject();
            r.PutSFSArray("negotiations", LotList(l => l == lot));
            s.Reply("auction.bid", r);
            var u = new SFSObject();
            u.PutSFSArray("lots", LotList(l => l == lot));
            foreach (var w in Watchers(lot)) w.Reply("lotupdate.lot", u);
        }

        IEnumerable<Session> Watchers(ISFSObject lot)
        {
            return sessions.Where(x => x.User != null && (inAuction.Contains(x) || HasBid(lot, x.User.ClubId))).ToList();
        }

        /// <summary>
        /// Ends every lot whose round is over (lotdelete; the highest bid whose club can still pay it: that club pays
        /// its offer to the seller and gets the footballer as a reserve).
        /// </summary>
        partial void TickAuction(DateTime now)
        {
            foreach (SFSObject lot in Lots.Cast<SFSObject>().Where(l => l.GetLong("roundends") <= Secs(now)).ToList())
            {
                var r = new SFSObject();
                r.PutLong("lotid", lot.GetLong("lotid"));
                foreach (var w in Watchers(lot)) w.Reply("lotdelete.lot", r);
                Remove(Lots, "lotid", lot.GetLong("lotid"));
                var seller = World.Club(lot.GetInt("seller"));
                var f = Find(seller.GetSFSArray("footballers"), "id", lot.GetLong("footballer"));
                var top = f == null ? null : lot.GetSFSArray("bids").Cast<ISFSObject>().OrderByDescending(b => b.GetLong("offer"))
                    .FirstOrDefault(b => Pay(World.Club(b.GetInt("clubid")), b.GetLong("offer"), 0));   // the first that pays wins
                var winner = top == null ? null : World.Club(top.GetInt("clubid"));
                f?.PutByte("transfer", 0);
                if (winner == null) continue;
                Remove(seller.GetSFSArray("footballers"), "id", f.GetLong("id"));
                f.PutInt("club_id", winner.GetInt("id"));
                f.PutByte("position", 16);   // reserve
                winner.GetSFSArray("footballers").AddSFSObject(f);
                seller.PutLong("moneys", seller.GetLong("moneys") + top.GetLong("offer"));
                foreach (var c in new[] { winner, seller })
                    foreach (var x in SessionsOf(c.GetInt("id"))) x.Reply("club.update", ClubPayload(c, "footballers"));
            }
        }

        /// <summary>footballer.sell: the footballer goes on the market as a lot of his club for a day, at his cost.</summary>
        void PutUp(SFSObject club, SFSObject f)
        {
            f.PutByte("transfer", 1);
            var lot = new SFSObject();
            lot.PutLong("lotid", NextId(Lots, "lotid", 0));
            lot.PutInt("seller", club.GetInt("id"));
            lot.PutLong("footballer", f.GetLong("id"));
            lot.PutInt("round", 1);
            lot.PutLong("roundstarts", Secs(Now));
            lot.PutLong("roundends", Secs(Now.AddDays(1)));
            lot.PutLong("nextoffer", f.GetLong("cost"));
            lot.PutSFSArray("bids", new SFSArray());
            ((SFSArray)Lots).AddSFSObject(lot);
        }

        /// <summary>The chosen lots as TransferLot.FromSFSObject reads them; bidders as TransferCustomer reads them.</summary>
        SFSArray LotList(Func<ISFSObject, bool> which)
        {
            var list = new SFSArray();
            foreach (ISFSObject lot in Lots.Cast<ISFSObject>().Where(which).ToList())
            {
                var f = Find(World.Club(lot.GetInt("seller")).GetSFSArray("footballers"), "id", lot.GetLong("footballer"));
                if (f == null) continue;   // fired or sold at once while on the market
                var o = new SFSObject();
                o.PutLong("lotid", lot.GetLong("lotid"));
                o.PutSFSObject("footballer", CloneObj(f));
                o.PutInt("round", lot.GetInt("round"));
                o.PutLong("nextoffer", lot.GetLong("nextoffer"));
                o.PutLong("roundstarts", lot.GetLong("roundstarts"));
                o.PutLong("roundends", lot.GetLong("roundends"));
                o.PutBool("isfinished", false);
                var bids = new SFSArray();
                foreach (ISFSObject b in lot.GetSFSArray("bids"))
                {
                    var club = World.Club(b.GetInt("clubid"));
                    var bidder = new SFSObject();
                    bidder.PutInt("clubid", club.GetInt("id"));
                    bidder.PutUtfString("clubname", club.GetUtfString("name"));
                    bidder.PutUtfString("firstname", club.GetUtfString("managernamefirst"));
                    bidder.PutUtfString("lastname", club.GetUtfString("managernamelast"));
                    var logo = Find(club.GetSFSArray("logos"), "id", club.GetInt("logo"));
                    if (logo != null) bidder.PutSFSObject("logo", CloneObj(logo));
                    var w = new SFSObject();
                    w.PutLong("bidid", b.GetLong("bidid"));
                    w.PutLong("offer", b.GetLong("offer"));
                    w.PutInt("roundnumber", b.GetInt("roundnumber"));
                    w.PutSFSObject("bidder", bidder);
                    bids.AddSFSObject(w);
                }
                o.PutSFSArray("bids", bids);
                list.AddSFSObject(o);
            }
            return list;
        }
    }
}
