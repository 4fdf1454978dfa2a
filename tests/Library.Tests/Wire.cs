/*
 * Writes server frame payloads field by field in the order the client reads them. Entity writers
 * return delegates, so a test can list them in Location or Push and have them written later into
 * the frame's buffer; Ship, Player, Sector and Location write at once. Every entity starts with
 * Header, and the owned kinds follow it with PlayerFields, so changing either shifts every layout
 * built on them.
 */
using System;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;

namespace Library.Tests
{
    /// <summary>
    /// Writes server frames' fields in the layouts the commands and entities read.
    /// </summary>
    public static class Wire
    {
        /// <summary>
        /// The type comes first as one signed byte and the id as an int, so the reader knows which
        /// layout follows.
        /// </summary>
        public static void Header(IByteBuffer b, EntityType type, int id)
        {
            b.Write((sbyte)type);
            b.Write(id);
        }

        /// <summary>
        /// Hull, then the player combat fields: player, corporation, alliance, no technology.
        /// </summary>
        public static void PlayerFields(IByteBuffer b, short hull, int playerId, short corpId = short.MinValue, short allianceId = short.MinValue)
        {
            b.Write(hull);
            b.Write(playerId);
            b.Write(corpId);
            b.Write(allianceId);
            b.Write(false);
        }

        /// <summary>
        /// With defaults this writes a 100-hull corvette with resources 1, 2, metals, 4 and 5, no
        /// pvp and zero xp.
        /// </summary>
        public static void Ship(IByteBuffer b, int id, int playerId, short hull = 100, ShipClass shipClass = ShipClass.Corvette,
            sbyte metals = 5, short corpId = short.MinValue, bool pvp = false, params EquipmentItem[] inventory)
        {
            Header(b, EntityType.SHIP, id);
            PlayerFields(b, hull, playerId, corpId);
            b.Write((sbyte)shipClass);
            b.Write((sbyte)1); // dark matter
            b.Write((sbyte)2); // radioactives
            b.Write(metals);
            b.Write((sbyte)4); // gas
            b.Write((sbyte)5); // organics
            b.Write(pvp);
            b.Write(0); // xp
            // Seven empty ItemType.NULL entries precede the inventory. Its count is a signed byte,
            // so at most 127 items fit.
            for (int i = 0; i < 7; i++)
                b.Write((sbyte)ItemType.NULL);
            b.Write((sbyte)inventory.Length);
            foreach (EquipmentItem item in inventory)
                item.Write(b);
        }

        /// <summary>
        /// A deferred ship with defaults for frame lists; ShipOf(BobShip, BobId) is a plain
        /// corvette owned by BobId.
        /// </summary>
        public static Action<IByteBuffer> ShipOf(int id, int playerId, short corpId = short.MinValue, bool pvp = false)
        {
            return b => Ship(b, id, playerId, corpId: corpId, pvp: pvp);
        }

        /// <summary>
        /// An NPC has no player fields, only header, hull and class. The default is a 500-hull
        /// Raider, which displays as "[r]Raider[-]".
        /// </summary>
        public static Action<IByteBuffer> Npc(int id, NpcClass npcClass = NpcClass.Raider, short hull = 500)
        {
            return b =>
            {
                Header(b, EntityType.NPC, id);
                b.Write(hull);
                b.Write((sbyte)npcClass);
            };
        }

        /// <summary>
        /// Written with int.MinValue as player and short.MinValue as corp, 5000 hull and the COLONY
        /// class.
        /// </summary>
        public static Action<IByteBuffer> Planet(int id, short allianceId = short.MinValue)
        {
            return b =>
            {
                Header(b, EntityType.PLANET, id);
                PlayerFields(b, 5000, int.MinValue, short.MinValue, allianceId);
                b.Write((sbyte)PlanetClass.COLONY);
            };
        }

        public static Action<IByteBuffer> Garrison(int id, short corpId = short.MinValue, params EquipmentItem[] items)
        {
            return b =>
            {
                Header(b, EntityType.GARRISON, id);
                PlayerFields(b, 5000, int.MinValue, corpId);
                b.Write((sbyte)3); // level
                // The item count is a signed byte, followed by each item.
                b.Write((sbyte)items.Length);
                foreach (EquipmentItem item in items)
                    item.Write(b);
            };
        }

        /// <summary>
        /// A defense platform or intradictor: the player fields and a level.
        /// </summary>
        public static Action<IByteBuffer> Defense(EntityType type, int id)
        {
            return b =>
            {
                Header(b, type, id);
                PlayerFields(b, 3000, int.MinValue);
                // The level byte, always 2 here.
                b.Write((sbyte)2);
            };
        }

        public static Action<IByteBuffer> Asteroid(int id)
        {
            return b =>
            {
                Header(b, EntityType.ASTEROID, id);
                // Only the class follows the header; METAL displays as "Metal Asteroid".
                b.Write((sbyte)AsteroidClass.METAL);
            };
        }

        public static Action<IByteBuffer> StarPort(int id, params EquipmentItem[] items)
        {
            return b =>
            {
                // A star port has no hull or owner fields, just its item list.
                Header(b, EntityType.STARPORT, id);
                b.Write((sbyte)items.Length);
                foreach (EquipmentItem item in items)
                    item.Write(b);
            };
        }

        public static Action<IByteBuffer> Cargo(int id, ResourceType resource, short count)
        {
            return b =>
            {
                // The resource kind is a byte and the amount a short.
                Header(b, EntityType.CARGO_RESOURCE, id);
                b.Write((sbyte)resource);
                b.Write(count);
            };
        }

        public static void Player(IByteBuffer b, int id, string name, short corpId, CorpRankType rank, sbyte x, sbyte y)
        {
            // Fields in order: id, name, corp, rank byte, skin, position as two signed bytes, then
            // a closing false flag.
            b.Write(id);
            b.Write(name);
            b.Write(corpId);
            b.Write((sbyte)rank);
            b.Write((sbyte)0); // ship skin
            b.Write(x);
            b.Write(y);
            b.Write(false);
        }

        /// <summary>
        /// A normal-map sector; links has bit n set for a link toward Direction n.
        /// </summary>
        public static void Sector(IByteBuffer b, sbyte x, sbyte y, sbyte links, SectorStatus status = SectorStatus.NULL,
            short statusSeconds = 0, bool starPort = false)
        {
            // After x, y and a false flag come the link bits, status and its seconds, no asteroid,
            // the star port flag, another false and three short.MinValue values.
            b.Write(x);
            b.Write(y);
            b.Write(false);
            b.Write(links);
            b.Write((sbyte)status);
            b.Write(statusSeconds);
            b.Write((sbyte)AsteroidClass.NULL);
            b.Write(starPort);
            b.Write(false);
            b.Write(short.MinValue);
            b.Write(short.MinValue);
            b.Write(short.MinValue);
        }

        public static void Location(IByteBuffer b, sbyte x, sbyte y, params Action<IByteBuffer>[] entities)
        {
            // Opens like Sector with x, y and false. The entity count is a signed byte, and
            // entities follow in the given order, which becomes the arrival order the column tests
            // check.
            b.Write(x);
            b.Write(y);
            b.Write(false);
            b.Write((sbyte)entities.Length);
            foreach (Action<IByteBuffer> entity in entities)
                entity(b);
        }
    }
}
