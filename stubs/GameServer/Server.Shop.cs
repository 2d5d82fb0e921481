// Stand-in for the game server's extension: the shop lists (shop.*) from the world's "shop" section and shop.buy.
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Item types (ItemShopType): 0 logo, 1 shirt, 2 token pack, 3 money, 4 treatment, 5 morale, 6 rest packs.</summary>
        static readonly Dictionary<string, Func<ISFSObject, bool>> ShopLists = new Dictionary<string, Func<ISFSObject, bool>>
        {
            { "new", i => i.GetBool("isNew") }, { "onsale", i => i.GetBool("isOnSale") },
            { "logos", i => i.GetByte("type") == 0 }, { "shirts", i => i.GetByte("type") == 1 }, { "forents", i => i.GetByte("type") == 2 },
            { "moneys", i => i.GetByte("type") == 3 }, { "treatments", i => i.GetByte("type") == 4 },
            { "morale", i => i.GetByte("type") == 5 }, { "rests", i => i.GetByte("type") == 6 },
        };

        ISFSArray ShopItems { get { return World.Root.GetSFSArray("shop"); } }

        partial void RegisterShop()
        {
            foreach (var list in ShopLists)
            {
                string cmd = "shop." + list.Key;
                var pick = list.Value;
                On(cmd, (s, p) =>
                {
                    var items = new SFSArray();
                    foreach (SFSObject i in ShopItems) if (pick(i)) items.AddSFSObject(CloneObj(i));
                    var r = new SFSObject();
                    r.PutSFSArray("items", items);
                    s.Reply(cmd, r);
                });
            }
            On("shop.buy", ShopBuy);
        }

        /// <summary>
        /// Keys: itemid, clubid. Takes the price (salePrice while on sale) from the club's tokens and adds the item. Token
        /// packs are sold for real money only (check.validate), never here. The changed club comes back as club.update
        /// (the client routes shop.* replies to the shop list only), then shop.buy answers the request.
        /// </summary>
        void ShopBuy(Session s, SFSObject club, ISFSObject p)
        {
            var item = Find(ShopItems, "id", p.GetInt("itemid"));
            int type = item == null ? -1 : item.GetByte("type");
            if (type < 0 || type == 2) { s.Error("shop.buy", "No such item"); return; }
            long price = item.GetBool("isOnSale") && item.ContainsKey("salePrice") ? item.GetInt("salePrice") : item.GetInt("cost");
            if (!Pay(club, 0, price)) { s.Error("shop.buy", "Not enough tokens"); return; }
            if (type < 2)
            {
                var owned = club.GetSFSArray(type == 0 ? "logos" : "shirts");
                var copy = new SFSObject();
                foreach (var k in new[] { "isPremium", "premiumid", "shape", "pattern", "image", "color1", "color2", "color3" })
                    if (item.ContainsKey(k)) copy.Put(k, Clone(item.GetData(k)));
                copy.PutInt("id", (int)NextId(owned, "id", club.GetInt("id") * 1000L));
                owned.AddSFSObject(copy);
            }
            else if (type == 3) club.PutLong("moneys", club.GetLong("moneys") + item.GetInt("count"));
            else
            {
                string key = Packs[type - 4];
                club.PutInt(key, club.GetInt(key) + item.GetInt("count"));
            }
            s.Reply("club.update", ClubPayload(club, "shirts", "logos"));
            s.Reply("shop.buy", new SFSObject());
        }
    }
}
