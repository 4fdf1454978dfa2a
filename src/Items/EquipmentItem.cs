/*
 * Holds the rarity, durability and drop flags shared by every equipment item and derives from them
 * its prices, auction rules, level requirement and engineering costs. Subclasses supply type,
 * value, name, description and stat bonuses through abstract and virtual members, which the text
 * builders here combine: LongName, SubTitle, Description and the pros-and-cons lists all call back
 * into those overrides. Write serializes the shared fields with the type byte first, and Execute
 * reads that byte back to hand the rest of the stream to a per-type cache.
 */
using System.Text;

namespace TheInfiniteBlack.Library.Items
{
	public abstract class EquipmentItem
	{
		private readonly bool _bindOnEquip;
		/// <summary>
		/// Treated as a percentage: ActualCreditValue divides by 100, LongName prints it with a %
		/// sign and repair is offered only below 100.
		/// </summary>
		private readonly sbyte _durability;
		private readonly bool _noDrop;
		private readonly ItemRarity _rarity;

		public abstract ItemType Type { get; }

		public abstract int EPCost { get; }

		public abstract int MaxCreditValue { get; }

		public abstract string IconTag { get; }

		public string LongName
		{
			get
			{
				var sb = new StringBuilder(200);
				// Uses plain rarity text rather than markup and always includes durability.
				AppendLongName(sb, false, true);
				return sb.ToString();
			}
		}

		public abstract void AppendSubTitle(StringBuilder sb);

		public abstract void AppendDescription(StringBuilder sb);

		public bool IsOfNote
		{
			get
			{
				// Weapons, armor and storage count only from UNCOMMON up; every other type counts
				// at any rarity.
				switch(Type)
				{
					case ItemType.WEAPON:
					case ItemType.ARMOR:
					case ItemType.STORAGE:
						return _rarity >= ItemRarity.UNCOMMON;
					default:
						return true;
				}
			}
		}

		public float DeconstructRewardPointValue
		{
			// A scaled-down credit value, e.g. 34560 credits gives 34560/2000*0.01 = 0.1728
			// points.
			get { return ActualCreditValue/2000f*0.01f; }
		}

		public bool CanAuction
		{
			// Needs rarity above COMMON, durability above 15 and no no-drop flag; bind-on-equip
			// does not block auctioning.
			get { return _rarity > ItemRarity.COMMON && _durability > 15 && !_noDrop; }
		}

		public int AuctionPostCost
		{
			get
			{
				// Three percent of the worn value, worked in integers so 34560 gives 1036; the cap
				// of 15000 applies from a value of 500000 up.
				var cost = ActualCreditValue*3/100;

				return cost > 15000 ? 15000 : cost;
			}
		}

		public int ActualCreditValue
		{
			// Multiplying before dividing keeps precision, and the result is truncated: 43200 at
			// 80% durability gives 34560.
			get { return MaxCreditValue * _durability / 100; }
		}

		public int ActualBlackDollarValue
		{
			get { return GetBlackDollarValue(ActualCreditValue); }
		}

		public int StarPortSellValue
		{
			// One tenth of the worn value, truncated.
			get { return ActualCreditValue/10; }
		}

		public int RequiredLevel
		{
			// Five levels per rarity step above the first, so rarity 3 needs level 10; rarity 1 or
			// lower gives zero or less and AppendProsAndCons then shows no requirement.
			get { return ((int)_rarity - 1)*5; }
		}

		/// <summary>
		/// The stat bonuses below default to zero, which AppendProsAndCons omits, so a subclass
		/// only overrides the ones it grants.
		/// </summary>
		public virtual int EPBonus
		{
			get { return 0; }
		}

		public virtual int ResourceCapacity
		{
			get { return 0; }
		}

		public virtual int MoveSpeedMSAdjust
		{
			get { return 0; }
		}

		public virtual float MetalRepairMod
		{
			get { return 0.0f; }
		}

		public virtual float OutgoingDamageMod
		{
			get { return 0.0f; }
		}

		public virtual float IncomingDamageMod
		{
			get { return 0.0f; }
		}

		public virtual float XpMod
		{
			get { return 0.0f; }
		}

		public virtual int MaxHullBonus
		{
			get { return 0; }
		}

		public virtual float CriticalDamageMod
		{
			get { return 0.0f; }
		}

		public virtual float CriticalChance
		{
			get { return 0.0f; }
		}

		public virtual float EvasionChance
		{
			get { return 0.0f; }
		}

		public virtual float SplashChance
		{
			get { return 0.0f; }
		}

		public virtual float GrappleChance
		{
			get { return 0.0f; }
		}

		public virtual float StunChance
		{
			get { return 0.0f; }
		}

		public virtual int StunDurationMSAdjust
		{
			get { return 0; }
		}

		public virtual float HitChance
		{
			get { return 0.0f; }
		}

		public virtual float StunResist
		{
			get { return 0.0f; }
		}

		public virtual float GrappleResist
		{
			get { return 0.0f; }
		}

		public virtual float CriticalResist
		{
			get { return 0.0f; }
		}

		public virtual float SplashResist
		{
			get { return 0.0f; }
		}

		public virtual bool CanBeRepaired
		{
			// Needs durability between 2 and 99 and rarity above COMMON; it is virtual, and an
			// override also changes when the NO REPAIR line appears.
			get { return _durability > 1 && _durability < 100 && _rarity > ItemRarity.COMMON; }
		}

		public string SubTitle
		{
			get
			{
				var sb = new StringBuilder(25);
				AppendSubTitle(sb);
				return sb.ToString();
			}
		}

		public string Description
		{
			get
			{
				var sb = new StringBuilder(30);
				AppendDescription(sb);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Pros and Cons each rebuild both lists and discard one, so reading both runs
		/// AppendProsAndCons twice.
		/// </summary>
		public string Pros
		{
			get
			{
				var pros = new StringBuilder(100);
				var cons = new StringBuilder(100);
				AppendProsAndCons(pros, cons);
				return pros.ToString();
			}
		}

		public string Cons
		{
			get
			{
				var pros = new StringBuilder(100);
				var cons = new StringBuilder(100);
				AppendProsAndCons(pros, cons);
				return cons.ToString();
			}
		}

		public ItemIcon Icon
		{
			get { return ItemIconHelper.GetIcon(this); }
		}

		public ItemRarity Rarity
		{
			get { return _rarity; }
		}

		public sbyte Durability
		{
			get { return _durability; }
		}

		public bool NoDrop
		{
			get { return _noDrop; }
		}

		public bool BindOnEquip
		{
			get { return _bindOnEquip; }
		}

		public abstract EquipmentItem GetUpgrade(EngineeringType type);

		public abstract bool CanUpgrade(EngineeringType type);

		internal protected EquipmentItem(ItemRarity rarity, sbyte durability, bool noDrop, bool bindOnEquip)
		{
			_rarity = rarity;
			_durability = durability;
			_noDrop = noDrop;
			_bindOnEquip = bindOnEquip;
		}

		public virtual void Write(IByteBuffer output)
		{
			// Field order is the wire format: type, rarity, durability, no-drop flag, then the
			// bind flag only when the item is droppable, so no-drop items are one byte shorter.
			// Execute consumes the leading type byte, and subclasses append their own fields after
			// calling this.
			output.Write((sbyte)Type);
			output.Write((sbyte)_rarity);
			output.Write(_durability);
			output.Write(_noDrop);

			if(_noDrop)
				return;

			// The bind flag is written as 0x7F for true and 0x80 for false rather than through the
			// bool writer used for the no-drop flag.
			output.Write(_bindOnEquip?(sbyte)0x7F:unchecked((sbyte)0x80));
		}

		/// <summary>
		/// Every stat is read once into a local, then each non-zero one is added to pros or cons by
		/// its sign; a newline is added only when the builder already holds text, so neither list
		/// starts with a blank line. Float stats use 0.0000001 as the zero band so rounding noise
		/// never prints, and '#,0.##' gives at most two decimals with thousands grouping.
		/// </summary>
		public void AppendProsAndCons(StringBuilder pros, StringBuilder cons)
		{
			int ep = EPBonus;
			int rc = ResourceCapacity;
			int mh = MaxHullBonus;
			float mv = MoveSpeedMSAdjust;
			float metal = MetalRepairMod;
			float cr = CriticalChance;
			float cd = CriticalDamageMod;
			float ev = EvasionChance;
			float hit = HitChance;
			float sp = SplashChance;
			float dam = OutgoingDamageMod;
			float vul = IncomingDamageMod;
			float xp = XpMod;
			int level = RequiredLevel;
			float st = StunChance;
			float std = StunDurationMSAdjust;
			float gr = GrappleChance;
			float ser = StunResist;
			float gres = GrappleResist;
			float criticalResist = CriticalResist;
			float splashResist = SplashResist;

			if(ep > 0)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(ep);
				pros.Append(" EquipPoints");
			}
			else if(ep < 0)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(ep);
				cons.Append(" EquipPoints");
			}

			if(rc > 0)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(rc);
				pros.Append(" Resource Capacity");
			}
			else if(rc < 0)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(rc);
				cons.Append(" Resource Capacity");
			}

			if(mh > 0)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(mh);
				pros.Append(" Hull Capacity");
			}
			else if(mh < 0)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(mh);
				cons.Append(" Hull Capacity");
			}

			// A shorter cooldown is a benefit, so a negative adjustment goes to pros: -1500 ms
			// prints as -1.5s, the minus sign coming from the number itself while positive values
			// need the explicit plus.
			if(mv < -0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append((mv / 1000f).ToString("#,0.##"));
				pros.Append("s Movement Cooldown");
			}
			else if(mv > 0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append("+");
				cons.Append((mv / 1000f).ToString("#,0.##"));
				cons.Append("s Movement Cooldown");
			}

			// Fractional modifiers are shown as percentages, e.g. 0.15 prints as +15%, while
			// chance and resist values are printed unscaled.
			if(metal > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append((metal * 100).ToString("#,0.##"));
				pros.Append("% Metal Hull Repair");
			}
			else if(metal < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append((metal * 100).ToString("#,0.##"));
				cons.Append("% Metal Hull Repair");
			}

			if(cr > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(cr.ToString("#,0.##"));
				pros.Append(" Critical Chance");
			}
			else if(cr < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(cr.ToString("#,0.##"));
				cons.Append(" Critical Chance");
			}

			if(cd > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append((cd * 100f).ToString("#,0.##"));
				pros.Append("% Critical Damage");
			}
			else if(cd < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append((cd*100f).ToString("#,0.##"));
				cons.Append("% Critical Damage");
			}

			if(ev > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(ev.ToString("#,0.##"));
				pros.Append(" Evasion");
			}
			else if(ev < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(ev.ToString("#,0.##"));
				cons.Append(" Evasion");
			}

			if(hit > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(hit.ToString("#,0.##"));
				pros.Append(" Hit Chance");
			}
			else if(hit < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(hit.ToString("#,0.##"));
				cons.Append(" Hit Chance");
			}

			if(sp > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(sp.ToString("#,0.##"));
				pros.Append(" Splash Chance");
			}
			else if(sp < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(sp.ToString("#,0.##"));
				cons.Append(" Splash Chance");
			}

			if(dam > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append((dam * 100f).ToString("#,0.##"));
				pros.Append("% Damage");
			}
			else if(dam < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append((dam*100f).ToString("#,0.##"));
				cons.Append("% Damage");
			}

			// Incoming damage is inverted like movement: a negative modifier is a reduction and a
			// pro, a positive one a vulnerability and a con.
			if(vul < -0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append((vul*100f).ToString("#,0.##"));
				pros.Append("% Damage Reduction");
			}
			else if(vul > 0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append("+");
				cons.Append((vul * 100f).ToString("#,0.##"));
				cons.Append("% Damage Vulnerability");
			}

			if(xp > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append((xp * 100f).ToString("#,0.##"));
				pros.Append("% XP Gain");
			}
			else if(xp < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append((xp*100f).ToString("#,0.##"));
				cons.Append("% XP Gain");
			}

			if(st > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(st.ToString("#,0.##"));
				pros.Append(" Stun Chance");
			}
			else if(st < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(st.ToString("#,0.##"));
				cons.Append(" Stun Chance");
			}

			// Stun duration is in milliseconds like movement but, unlike it, a longer duration
			// counts as a pro.
			if(std > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append((std / 1000f).ToString("#,0.##"));
				pros.Append("s Stun Duration");
			}
			else if(std < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append((std / 1000f).ToString("#,0.##"));
				cons.Append("s Stun Duration");
			}

			if(gr > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(gr.ToString("#,0.##"));
				pros.Append(" Grapple Chance");
			}
			else if(gr < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(gr.ToString("#,0.##"));
				cons.Append(" Grapple Chance");
			}

			if(ser > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(ser.ToString("#,0.##"));
				pros.Append(" Stun Resist");
			}
			else if(ser < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(ser.ToString("#,0.##"));
				cons.Append(" Stun Resist");
			}

			if(gres > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(gres.ToString("#,0.##"));
				pros.Append(" Grapple Resist");
			}
			else if(gres < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(gres.ToString("#,0.##"));
				cons.Append(" Grapple Resist");
			}

			if(criticalResist > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(criticalResist.ToString("#,0.##"));
				pros.Append(" Critical Resist");
			}
			else if(criticalResist < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(criticalResist.ToString("#,0.##"));
				cons.Append(" Critical Resist");
			}

			if(splashResist > 0.0000001f)
			{
				if(pros.Length > 0)
					pros.AppendLine();

				pros.Append("+");
				pros.Append(splashResist.ToString("#,0.##"));
				pros.Append(" Splash Resist");
			}
			else if(splashResist < -0.0000001f)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append(splashResist.ToString("#,0.##"));
				cons.Append(" Splash Resist");
			}

			// The level requirement, handling flags and durability warnings always go to cons,
			// after every stat line.
			if(level > 0)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append("Requires Level ");
				cons.Append(level);
			}

			// Flags a non-common item that is damaged yet not repairable, which with the base rule
			// means durability of 1 or less.
			if(!CanBeRepaired && _durability < 100 && _rarity > ItemRarity.COMMON)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append("NO REPAIR");
			}

			// Warns at 25% durability or below; this entry spans two lines of cons.
			if(_durability <= 25)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append("CAN BE STOLEN");
				cons.AppendLine();
				cons.Append("(LOW DURABILITY)");
			}

			if(_noDrop)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append("NO DROP");
			}

			if(_bindOnEquip)
			{
				if(cons.Length > 0)
					cons.AppendLine();

				cons.Append("BIND ON EQUIP");
			}
		}

		public abstract void AppendName(StringBuilder sb);

		public void AppendLongName(StringBuilder sb, bool markup, bool showDurability)
		{
			// With markup the rarity name is replaced by its markup tag and the bracketed name is
			// closed with [-]; without it, the rarity name and a space come first. Durability
			// follows as a percentage only when requested.
			if(!markup)
			{
				sb.Append(_rarity.Name());
				sb.Append(" ");
			}
			else
				sb.Append(Rarity.GetMarkup());

			sb.Append("[");
			AppendName(sb);
			sb.Append("]");

			if(markup)
				sb.Append("[-]");

			if(!showDurability)
				return;

			sb.Append(" ");
			sb.Append(_durability);
			sb.Append("%");
		}

		public int GetEngineeringCost(EngineeringType type)
		{
			var cost = GetCost(type);

			// Items that are no-drop or bind-on-equip pay half for every operation except repair
			// and unbind; with integer division a bound engine's 405 rarity upgrade costs 202.
			return type == EngineeringType.REPAIR || type == EngineeringType.UNBIND || (!_noDrop && !_bindOnEquip)
				? cost : cost/2;
		}

		private int GetCost(EngineeringType type)
		{
			// Returns 0 for engineering types with no case, such as DECONSTRUCT, and int.MaxValue
			// for item types an operation has no price for; halving that in GetEngineeringCost
			// keeps it positive.
			switch(type)
			{
				default:
					return 0;
				case EngineeringType.REPAIR:
					// Repair price is linear in rarity with a per-type rate, e.g. an engine of
					// rarity 3 costs 72.
					switch(Type)
					{
						case ItemType.WEAPON:
							return (int)_rarity * 9;
						case ItemType.ARMOR:
							return (int)_rarity * 8;
						case ItemType.STORAGE:
							return (int)_rarity * 7;
						case ItemType.COMPUTER:
							return (int)_rarity * 14;
						case ItemType.HARVESTER:
							return (int)_rarity * 16;
						case ItemType.ENGINE:
							return (int)_rarity * 24;
						case ItemType.SPECIAL:
							return (int)_rarity * 20;
						default:
							return int.MaxValue;
					}
				case EngineeringType.RANK_UP:
				case EngineeringType.RANK_DOWN:
					switch(Type)
					{
						case ItemType.WEAPON:
							return (int)_rarity * 22;
						case ItemType.ARMOR:
							return (int)_rarity * 18;
						case ItemType.STORAGE:
							return (int)_rarity * 14;
						default:
							return int.MaxValue;
					}
				case EngineeringType.CLASS_UP:
				case EngineeringType.CLASS_DOWN:
					switch(Type)
					{
						case ItemType.COMPUTER:
							// Class changes cast to the concrete item type to read RequiredShip,
							// so they rely on Type matching the subclass; a computer of rarity 2
							// needing ship number 3 costs 4*3*2 = 24.
							return 4 * (int) ((ComputerItem) this).RequiredShip*(int) _rarity;
						case ItemType.SPECIAL:
							return 6 * (int) ((SpecialItem) this).RequiredShip*(int) _rarity;
						default:
							return int.MaxValue;
					}
				case EngineeringType.RARITY:
				{
					int rarityToFourth = (int) _rarity;
					// This holds the fourth power of the rarity, so
					// rarity 3 gives 81 and an engine would cost 81*10/2 = 405.
					rarityToFourth = rarityToFourth*rarityToFourth*rarityToFourth*rarityToFourth;

					switch(Type)
					{
						case ItemType.WEAPON:
							return rarityToFourth*6/2;
						case ItemType.ARMOR:
							return rarityToFourth*5/2;
						case ItemType.STORAGE:
							return rarityToFourth*4/2;
						case ItemType.COMPUTER:
							return rarityToFourth*6/2;
						case ItemType.HARVESTER:
							return rarityToFourth*8/2;
						case ItemType.ENGINE:
							return rarityToFourth*10/2;
						case ItemType.SPECIAL:
							return rarityToFourth*10/2;
						default:
							return int.MaxValue;
					}
				}
				case EngineeringType.UNBIND:
					// Unbinding costs 100 per rarity step and is never halved.
					return (int)_rarity * 100;
			}
		}

		public override string ToString()
		{
			return LongName;
		}

		public static int GetBlackDollarValue(float creditValue)
		{
			// Values up to 1000 are worth 1; above that, one plus the value in thousands rounded
			// with Math.Round's default midpoint-to-even rule, so 34560 gives 36 and 2500 gives 3.
			return (int)(creditValue <= 1000 ? 1 : 1 + System.Math.Round(creditValue / 1000));
		}

		public static EquipmentItem Execute(IByteBuffer input)
        {
            // Consumes the type byte written first by Write and hands the rest of the stream to
            // that type's cache; an unknown type returns null with only that byte read.
            switch ((ItemType)input.Get())
            {
                case ItemType.WEAPON:
                    return WeaponCache.Get(input);
                case ItemType.ARMOR:
                    return ArmorCache.Get(input);
                case ItemType.STORAGE:
                    return StorageCache.Get(input);
                case ItemType.HARVESTER:
                    return HarvesterCache.Get(input);
                case ItemType.ENGINE:
                    return EngineCache.Get(input);
                case ItemType.COMPUTER:
                    return ComputerCache.Get(input);
                case ItemType.SPECIAL:
                    return SpecialCache.Get(input);
                default:
                    return null;
            }
        }
	}
}
