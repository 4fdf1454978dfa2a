/*
 * Checks the item model on its own: items read from the wire are the cached instances, each kind's
 * engineering steps, prices and costs follow their rules, and the display texts show the stats.
 * Kinds builds one item of each of the seven kinds with a shared rarity, durability, flags, EP and
 * ship class. Because the caches hand back one instance per combination, results are compared with
 * Assert.Same against a freshly built Kinds call. Write and EquipmentItem.Execute are checked as a
 * pair on a RequestBuffer, and a full log-in through TestHost shows the ship stats that equipped
 * items set.
 */
using System;
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;
using Xunit;
using static TheInfiniteBlack.Library.EngineeringType;
using static TheInfiniteBlack.Library.Entities.ShipClass;
using static TheInfiniteBlack.Library.Items.ItemRarity;

namespace Library.Tests
{
    public class ItemModelTests
    {
        // One item of each kind in ItemType order: weapon, armor, storage, harvester, engine, computer, special.
        private static EquipmentItem[] Kinds(ItemRarity r, sbyte dur, bool noDrop = false, bool bind = false,
            sbyte ep = 10, ShipClass ship = Flagship)
        {
            // Harvester and engine take no EP, and only computer and special take a ship class, so
            // ep changes the first three items and ship changes the last two.
            return new EquipmentItem[]
            {
                WeaponCache.Get(WeaponClass.PHASER, ep, r, dur, noDrop, bind),
                ArmorCache.Get(ArmorClass.TITANIUM_HULL, ep, r, dur, noDrop, bind),
                StorageCache.Get(StorageClass.CARGO_BAY, ep, r, dur, noDrop, bind),
                HarvesterCache.Get(HarvesterClass.DCD_V5, r, dur, noDrop, bind),
                EngineCache.Get(EngineClass.GRAVITY, r, dur, noDrop, bind),
                ComputerCache.Get(ComputerClass.TARGETING_COMPUTER, ship, r, dur, noDrop, bind),
                SpecialCache.Get(SpecialClass.NOVA, ship, r, dur, noDrop, bind),
            };
        }

        /// <summary>
        /// Every engineering step, used to check that an item accepts none of them.
        /// </summary>
        private static readonly EngineeringType[] AllTypes = (EngineeringType[])Enum.GetValues(typeof(EngineeringType));

        /// <summary>
        /// Turns CRLF line ends into \n so multi-line Pros and Cons compare with the expected
        /// strings whichever line ends the texts use.
        /// </summary>
        private static string Lines(string s) => s.Replace("\r\n", "\n");

        [Fact]
        public void ItemsOverTheWireAreTheCachedInstancesAndSetTheShipsDamage()
        {
            // Ten times the fourteen kinds: 140 items, more than a signed count byte holds.
            EquipmentItem[] items = Enumerable.Repeat(Kinds(RARE, 80, bind: true).Concat(Kinds(UNCOMMON, 40, noDrop: true)), 10)
                .SelectMany(kinds => kinds).ToArray();
            var weapon = (WeaponItem)items[0];
            // A rare Nova built for Corvette, the class the pushed ship uses.
            var nova = SpecialCache.Get(SpecialClass.NOVA, Corvette, RARE, 100, false, false);
            using (var host = new TestHost())
            {
                // The star port and the garrison both carry all 140 items; short.MinValue is
                // passed as the garrison's corporation.
                host.LogIn(Wire.StarPort(500, items), Wire.Garrison(501, short.MinValue, items));
                Assert.Equal(items, host.State.Local.StarPort.Inventory); // by reference
                Assert.Equal(items, host.State.Local.Garrison.Inventory);
                Assert.Equal(5000, host.State.MyShip.AttackSpeedMS);
                Assert.Equal(5, host.State.MyShip.MinimumDamage); // unarmed: power 1 every 5 s

                // The own ship again, with the Phaser and the Nova equipped and the items in its hold.
                host.Push(7, b =>
                {
                    Wire.Header(b, EntityType.SHIP, TestHost.ShipId);
                    Wire.PlayerFields(b, 100, TestHost.PlayerId);
                    b.Write((sbyte)Corvette);
                    b.Write(new byte[] { 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 }); // resources, pvp, xp
                    weapon.Write(b);
                    b.Write(new byte[] { 0, 0, 0, 0, 0 });
                    nova.Write(b);
                    // The cast wraps 140 to -116, so for Inventory to match items below, the count
                    // must be read back as unsigned.
                    b.Write((sbyte)items.Length);
                    foreach (EquipmentItem item in items)
                        item.Write(b);
                });
                Ship ship = host.State.MyShip;
                // The equipped weapon is the very instance that was written, not an equal copy.
                Assert.Same(weapon, ship.Weapon);
                Assert.Equal(items, ship.Inventory);
                // 10 power * 3 s = 30, +6% from the rare Nova = 31.8, + Level/5 -> 32.
                Assert.Equal(3000, ship.AttackSpeedMS);
                Assert.Equal(32, ship.MinimumDamage);
            }
        }

        [Fact]
        public void WriteThenExecuteGivesTheSameInstanceForEveryKindAndBinding()
        {
            var all = Kinds(RARE, 60).Concat(Kinds(RARE, 60, bind: true))
                .Concat(Kinds(RARE, 60, noDrop: true)).Concat(Kinds(ULTIMATE, 1, ep: 30, ship: TWISTED_GP));
            foreach (EquipmentItem item in all)
            {
                // The buffer begins with its code -1, which is read back first; the int written
                // after the item marks where the item's bytes must end.
                var buffer = new RequestBuffer(-1, 16);
                item.Write(buffer);
                buffer.Write(0x12345678);
                Assert.Equal(-1, buffer.Get());
                Assert.Same(item, EquipmentItem.Execute(buffer));
                Assert.Equal(0x12345678, buffer.GetInt()); // it took exactly its own bytes
            }

            // Kind, rarity, durability, no-drop, the bind flag as 0x7F or 0x80, the class; a no-drop
            // item has no bind flag and reads back unbound; an empty slot or unknown kind is null.
            var wire = new RequestBuffer(0, 16);
            // Index 4 is the gravity engine, written bound, then unbound, then no-drop with bind
            // set.
            Kinds(RARE, 60, bind: true)[4].Write(wire);
            Kinds(RARE, 60)[4].Write(wire);
            Kinds(RARE, 60, noDrop: true, bind: true)[4].Write(wire);
            wire.Write(new byte[] { 0, 99 });
            // Skips the buffer's code 0 so the reads below start at the first item.
            wire.Get();
            // Reads the first two items' twelve bytes raw, which leaves the no-drop item next in
            // the buffer.
            Assert.Equal(new sbyte[] { 5, 3, 60, 0, 0x7F, 0, 5, 3, 60, 0, -128, 0 }, Enumerable.Range(0, 12).Select(_ => wire.Get()));
            // The no-drop item written with bind set comes back as the unbound no-drop instance.
            Assert.Same(Kinds(RARE, 60, noDrop: true)[4], EquipmentItem.Execute(wire));
            // The 0 and the 99 each give a null.
            Assert.Null(EquipmentItem.Execute(wire));
            Assert.Null(EquipmentItem.Execute(wire));
        }

        [Fact]
        public void EngineeringStepsFollowEachKindsBounds()
        {
            // Common items and the artifact take none; repair adds 10 up to 100 from 2-99.
            var artifact = SpecialCache.Get(SpecialClass.WEIRD_ALIEN_ARTIFACT, Corvette, RARE, 50, true, false);
            // The common kinds are built no-drop here, and neither they nor the artifact allow any
            // step in AllTypes.
            Assert.All(Kinds(COMMON, 50, noDrop: true).Append(artifact), item => Assert.DoesNotContain(AllTypes, item.CanUpgrade));
            Assert.Contains("NO REPAIR", artifact.Cons);

            EquipmentItem[] rare = Kinds(RARE, 95, bind: true), ultimate = Kinds(ULTIMATE, 100, noDrop: true);
            for (int i = 0; i < 7; i++)
            {
                // Repair keeps rarity and binding and only moves durability: 95 goes to the cap of
                // 100, and 50 goes to 60.
                Assert.Same(Kinds(RARE, 100, bind: true)[i], rare[i].GetUpgrade(REPAIR));
                Assert.Same(Kinds(RARE, 60)[i], Kinds(RARE, 50)[i].GetUpgrade(REPAIR));
                // A rarity step moves RARE to ULTRA_RARE and keeps durability 95 and the bind.
                Assert.Same(Kinds(ULTRA_RARE, 95, bind: true)[i], rare[i].GetUpgrade(RARITY));
                Assert.False(ultimate[i].CanUpgrade(REPAIR));
                // Durability 1 is below the repairable range, yet the same item can still be
                // deconstructed.
                Assert.False(Kinds(RARE, 1)[i].CanUpgrade(REPAIR));
                Assert.False(ultimate[i].CanUpgrade(RARITY));
                Assert.True(Kinds(RARE, 1)[i].CanUpgrade(DECONSTRUCT));
                Assert.False(rare[i].CanUpgrade(UNBIND));
                Assert.True(ultimate[i].CanUpgrade(UNBIND));
            }

            // Rank: weapon, armor and storage, up to EP 30, down while the EP cost is above 1.
            for (int i = 0; i < 3; i++)
            {
                EquipmentItem item = Kinds(RARE, 50)[i], top = Kinds(RARE, 50, ep: 30)[i];
                // Rank steps move EP by one each way, giving the EP 11 and EP 9 instances.
                Assert.Same(Kinds(RARE, 50, ep: 11)[i], item.GetUpgrade(RANK_UP));
                Assert.Same(Kinds(RARE, 50, ep: 9)[i], item.GetUpgrade(RANK_DOWN));
                Assert.False(top.CanUpgrade(RANK_UP));
                Assert.False(Kinds(RARE, 50, ep: 3)[i].CanUpgrade(RANK_DOWN));
            }
            // Class: computer and special, between PIONEER and TWISTED_GP.
            for (int i = 5; i < 7; i++)
            {
                EquipmentItem pioneer = Kinds(RARE, 50, ship: PIONEER)[i], twisted = Kinds(RARE, 50, ship: TWISTED_GP)[i];
                // No step goes down from PIONEER or up from TWISTED_GP; the step up from PIONEER
                // gives Shuttle, and the step down from TWISTED_GP gives Annihilator.
                Assert.False(pioneer.CanUpgrade(CLASS_DOWN));
                Assert.Same(Kinds(RARE, 50, ship: Shuttle)[i], pioneer.GetUpgrade(CLASS_UP));
                Assert.False(twisted.CanUpgrade(CLASS_UP));
                // GetUpgrade returns null where CanUpgrade is false.
                Assert.Null(twisted.GetUpgrade(CLASS_UP));
                Assert.Same(Kinds(RARE, 50, ship: Annihilator)[i], twisted.GetUpgrade(CLASS_DOWN));
            }
            // Each kind refuses the steps it does not have.
            rare = Kinds(RARE, 50);
            // Skip(3) leaves harvester, engine, computer and special, none of which has rank
            // steps; Take(5) leaves the first five kinds, none of which has class steps.
            Assert.All(rare.Skip(3), item => Assert.False(item.CanUpgrade(RANK_UP) || item.CanUpgrade(RANK_DOWN)));
            Assert.All(rare.Take(5), item => Assert.False(item.CanUpgrade(CLASS_UP) || item.CanUpgrade(CLASS_DOWN)));
        }

        [Fact]
        public void ValuesFeesLevelsAndEngineeringCostsAgree()
        {
            for (int k = 0; k < 7; k++)
            {
                EquipmentItem common = Kinds(COMMON, 100)[k], uncommon = Kinds(UNCOMMON, 100)[k];
                // Only weapon, armor and storage are built with EP 10; the other kinds carry no
                // EP, so their EP terms drop to 0.
                int ep = k < 3 ? 10 : 0;
                // Common is half the per-rarity factor (+50 per EP); above it, factor * rarity^3 + 100 * EP * rarity.
                Assert.Equal((uncommon.MaxCreditValue - 200 * ep) / 8, 2 * (common.MaxCreditValue - 50 * ep));
                // Common harvester, engine, computer and special count as of note; common weapon,
                // armor and storage do not.
                Assert.Equal(k >= 3, common.IsOfNote);
                int last = 0;
                // Walks the rarities upward, requiring each value to be higher than the one
                // before.
                for (var r = COMMON; r <= ULTIMATE; r++)
                {
                    EquipmentItem item = Kinds(r, 50)[k];
                    Assert.True(item.MaxCreditValue > last, item.ToString());
                    last = item.MaxCreditValue;
                    // Required level is 5 per rarity step above the first, and only a nonzero
                    // level is listed in Cons.
                    Assert.Equal(((int)r - 1) * 5, item.RequiredLevel);
                    Assert.Equal(r > COMMON, item.Cons.Contains("Requires Level " + item.RequiredLevel));
                    // The star port value is the maximum value halved and then divided by 10 with
                    // integer division. The auction fee is 3% of the actual value, capped at
                    // 15000.
                    Assert.Equal(item.MaxCreditValue / 2 / 10, item.StarPortSellValue);
                    Assert.Equal(Math.Min(item.ActualCreditValue * 3 / 100, 15000), item.AuctionPostCost);
                    Assert.Equal(r > COMMON, item.CanAuction);
                }
                // A rare item at 15% durability, or a no-drop one, cannot be auctioned.
                Assert.False(Kinds(RARE, 15)[k].CanAuction || Kinds(RARE, 90, noDrop: true)[k].CanAuction);
            }

            // A rare gravity drive at 50%: 27 * 5400 / 2 = 72900 credits.
            Assert.Equal(74, Kinds(RARE, 50)[4].ActualBlackDollarValue);
            Assert.Equal(0.3645f, Kinds(RARE, 50)[4].DeconstructRewardPointValue, 4);

            // Rare costs, free and bound: only repair and unbind keep the full price when bound.
            int[] repair = { 27, 24, 21, 48, 72, 42, 60 }, rarity = { 243, 202, 162, 324, 405, 243, 405 };
            EquipmentItem[] free = Kinds(RARE, 50), bound = Kinds(RARE, 50, bind: true);
            for (int k = 0; k < 7; k++)
            {
                Assert.Equal(repair[k], bound[k].GetEngineeringCost(REPAIR));
                Assert.Equal(rarity[k], free[k].GetEngineeringCost(RARITY));
                // Binding halves the rarity cost with integer division, while unbind costs a flat
                // 300.
                Assert.Equal(rarity[k] / 2, bound[k].GetEngineeringCost(RARITY));
                Assert.Equal(300, bound[k].GetEngineeringCost(UNBIND));
            }
            Assert.Equal(new[] { 66, 54, 42 }, free.Take(3).Select(i => i.GetEngineeringCost(RANK_UP)));
            // A step a kind does not have, such as rank up on the engine, costs int.MaxValue.
            Assert.Equal(int.MaxValue, free[4].GetEngineeringCost(RANK_UP));
            Assert.Equal(4 * 1 * 3, Kinds(RARE, 50, ship: PIONEER)[5].GetEngineeringCost(CLASS_UP)); // Pioneer is 1
            Assert.Equal(6 * 10 * 3 / 2, bound[6].GetEngineeringCost(CLASS_DOWN)); // Flagship is 10
        }

        [Fact]
        public void NamesProsConsAndDescriptionsShowTheStats()
        {
            // The subtitle is the rarity name followed by the kind's name.
            foreach (EquipmentItem item in Kinds(ULTRA_RARE, 70))
                Assert.Equal("Ultra Rare " + item.Type.Name(), item.SubTitle);
            EquipmentItem phaser = Kinds(RARE, 80)[0];
            Assert.Equal("Rare [Phaser X] 80%", phaser.LongName);
            // ToString has the same shape as LongName: rarity, bracketed name, durability.
            Assert.Equal("Ultimate [DCD V5] 1%", Kinds(ULTIMATE, 1)[3].ToString());
            var sb = new System.Text.StringBuilder();
            // With these flags only the bracketed name is appended, wrapped in bold tags, with no
            // rarity or durability.
            phaser.AppendLongName(sb, true, false);
            Assert.Equal("[b][Phaser X][-]", sb.ToString());
            // A rare EP 10 Phaser deals 30 damage every 3 s, the same figures the own ship took in
            // the wire test above.
            Assert.Equal("30 Damage\n3s Attack Speed", phaser.Description);

            // Rare, bound, 90% durability and EP 5, for the stat texts below.
            EquipmentItem[] rare = Kinds(RARE, 90, bind: true, ep: 5);
            Assert.Equal("+1075 Hull Capacity\n-1.25s Movement Cooldown\n+2.5 Evasion\n+4 Grapple Resist", Lines(rare[1].Pros));
            Assert.Equal("15 Resource Capacity", rare[2].Description);
            Assert.Equal("5 Harvest Capacity\n70s Harvest Speed", rare[3].Description);
            Assert.Equal("+1 EquipPoints\n+3 Evasion\n+4.5 Hit Chance", Lines(rare[4].Pros));
            Assert.Equal("+3 Critical Chance\n+6 Hit Chance", Lines(rare[5].Pros));
            Assert.Equal("Flagship-Class Ships\nWyrd Invader Ships", rare[5].Description);
            Assert.Equal("+6% Damage", rare[6].Pros);

            // A rare tank at 20% durability that is no-drop.
            var tank = SpecialCache.Get(SpecialClass.TANK, Corvette, RARE, 20, true, false);
            Assert.Equal("-54% Damage Reduction", tank.Pros);
            // Cons gather the penalty, the level requirement, the stealable note, the
            // low-durability note and the no-drop flag, in that order.
            Assert.Equal("-70% Damage\nRequires Level 10\nCAN BE STOLEN\n(LOW DURABILITY)\nNO DROP", Lines(tank.Cons));
            Assert.Contains("NO REPAIR", Kinds(RARE, 1)[0].Cons);

            // Armor icons by EP tier.
            Assert.Equal(new[] { "hull_1", "hull_2", "hull_3" }, new sbyte[] { 10, 11, 21 }.Select(ep => ArmorClass.TITANIUM_HULL.IconTag(ep)));
        }
    }
}
