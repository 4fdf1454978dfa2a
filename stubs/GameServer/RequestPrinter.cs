// Part of the stand-in for the game's server (see Program.cs and the README): not a rebuild of it.

using System;
using System.Collections.Generic;
using System.Text;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace GameServer
{
    /// <summary>
    /// Turns one request payload into one line of text: id, name and fields as the library's
    /// Request classes write them. The login is described by ClientSession, which can decrypt it.
    /// </summary>
    public static class RequestPrinter
    {
        // Field codes: s string, b sbyte, z bool, i int, item an EquipmentItem, tech the 17
        // Technology flags; any other code names one of the library enums below, sent as one sbyte.
        private static readonly Dictionary<sbyte, string[]> _requests = new Dictionary<sbyte, string[]>
        {
            { -1, new[] { "Alive" } },
            { -2, new[] { "Chat", "text:s", "type:ChatType", "receiver:s" } },
            { -3, new[] { "Move", "direction:Direction" } },
            { -4, new[] { "Attack", "id:i" } },
            { -5, new[] { "Follow", "id:i" } },
            { -6, new[] { "Loot", "id:i" } },
            { -7, new[] { "Harvest", "id:i" } },
            { -8, new[] { "RepairTarget", "id:i" } },
            { -9, new[] { "RepairStarPort" } },
            { -10, new[] { "RepairBlackDollar" } },
            { -11, new[] { "EarthJump", "corpJump:z" } },
            { -12, new[] { "DevelopResources", "id:i", "resource:ResourceType" } },
            { -13, new[] { "DevelopBlackDollars", "id:i", "amount:i" } },
            { -14, new[] { "Jettison", "organics:b", "gas:b", "metals:b", "radioactives:b", "darkMatter:b" } },
            { -15, new[] { "Transfer", "organics:b", "gas:b", "metals:b", "radioactives:b", "darkMatter:b", "shipId:i" } },
            { -16, new[] { "ResourceSell", "resource:ResourceType", "amount:b" } },
            { -17, new[] { "ResourceBuy", "resource:ResourceType", "amount:b" } },
            { -18, new[] { "ItemJettison", "item:item" } },
            { -19, new[] { "ItemSell", "item:item", "starportId:i" } },
            { -20, new[] { "ItemBuy", "item:item", "starportId:i", "blackDollars:z" } },
            { -21, new[] { "ItemMoveToBank", "item:item" } },
            { -22, new[] { "ItemRemoveFromBank", "item:item" } },
            { -23, new[] { "ItemMoveToGarrison", "item:item" } },
            { -24, new[] { "ItemRemoveFromGarrison", "item:item" } },
            { -25, new[] { "ItemEngineer", "item:item", "type:EngineeringType" } },
            { -26, new[] { "ItemEquip", "item:item" } },
            { -27, new[] { "ItemUnequip", "item:item" } },
            { -28, new[] { "AuctionPage", "type:ItemType", "rarity:ItemRarity" } },
            { -29, new[] { "AuctionBid", "auctionId:i", "bid:i" } },
            { -30, new[] { "AuctionBuyout", "auctionId:i", "blackDollars:z" } },
            { -31, new[] { "AuctionCancel", "auctionId:i" } },
            { -32, new[] { "AuctionSell", "item:item", "bid:i", "buyout:i" } },
            { -33, new[] { "SwapShip", "ship:ShipClass" } },
            { -34, new[] { "SetAccountVariables", "shipSkin:b", "v1:i", "v2:i", "v3:i", "v4:i", "v5:i", "v6:i", "v7:i" } },
            { -35, new[] { "BuyShip", "ship:ShipClass", "blackDollars:z" } },
            { -36, new[] { "SetTechnology", "tech:tech" } },
            { -37, new[] { "SetCorpShipColor", "color:b" } },
            { -38, new[] { "Purchase", "number:b" } },
            { -39, new[] { "Inventory", "id:i" } },
            { -40, new[] { "PlayerStats", "id:i" } },
            { -41, new[] { "CorpAcceptInvite" } },
            { -42, new[] { "CorpRejectInvite" } },
            { -43, new[] { "AllianceAcceptInvite" } },
            { -44, new[] { "AllianceRejectInvite" } },
            { -45, new[] { "TradeCancel" } },
            { -67, new[] { "Login" } },
        };

        private static readonly Dictionary<string, Type> _enums = new Dictionary<string, Type>
        {
            { "ChatType", typeof(ChatType) },
            { "Direction", typeof(Direction) },
            { "ResourceType", typeof(ResourceType) },
            { "EngineeringType", typeof(EngineeringType) },
            { "ItemType", typeof(ItemType) },
            { "ItemRarity", typeof(ItemRarity) },
            { "ShipClass", typeof(ShipClass) },
        };

        public static string NameOf(sbyte id)
        {
            string[] spec;
            return _requests.TryGetValue(id, out spec) ? spec[0] : "Unknown";
        }

        /// <summary>
        /// Reads the fields after the id from input. A payload shorter than its fields, or an item
        /// the library cannot read, ends the line with a note instead of the missing fields.
        /// </summary>
        public static string Describe(sbyte id, IByteBuffer input)
        {
            var sb = new StringBuilder(200);
            sb.Append(id).Append(' ').Append(NameOf(id));
            string[] spec;
            if (!_requests.TryGetValue(id, out spec))
                return sb.ToString();
            try
            {
                for (int i = 1; i < spec.Length; i++)
                {
                    string[] parts = spec[i].Split(':');
                    sb.Append(' ').Append(parts[0]).Append('=');
                    AppendField(sb, parts[1], input);
                }
            }
            catch (Exception x)
            {
                sb.Append("(unreadable: ").Append(x.Message).Append(')');
            }
            return sb.ToString();
        }

        private static void AppendField(StringBuilder sb, string code, IByteBuffer input)
        {
            switch (code)
            {
                case "s":
                    sb.Append('"').Append(input.GetString()).Append('"');
                    break;
                case "b":
                    sb.Append(input.Get());
                    break;
                case "z":
                    sb.Append(input.GetBool());
                    break;
                case "i":
                    int value = input.GetInt();
                    sb.Append(value == int.MinValue ? "none" : value.ToString());
                    break;
                case "item":
                    EquipmentItem item = EquipmentItem.Execute(input);
                    sb.Append(item == null ? "none" : "\"" + item.LongName + "\"");
                    break;
                case "tech":
                    for (int i = 0; i < 17; i++)
                        sb.Append(input.GetBool() ? '1' : '0');
                    break;
                default:
                    sb.Append(Enum.ToObject(_enums[code], input.Get()));
                    break;
            }
        }
    }
}
