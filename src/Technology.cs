/*
 * A set of seventeen technology flags that can be read and written by TechnologyType, counted as
 * spent points, decoded from and encoded to a byte buffer, cleared, or copied from another set.
 * The buffer constructor and Write handle the flags one bool each in the same fixed order, so a
 * set written by Write reads back unchanged. Adding or reordering a flag means changing both of
 * them, plus the indexer, PointsUsed, Clear and Set, since each lists every flag by hand.
 */
namespace TheInfiniteBlack.Library {
	public class Technology {

		/// <summary>
		/// Maps each TechnologyType to its property, so callers can loop over types instead of
		/// naming flags.
		/// </summary>
		public bool this[TechnologyType type] {
			get {
				switch (type) {
					// Types with no matching flag read as false.
					default: return false;
					case TechnologyType.AdvancedDefense:
						return AdvancedDefense;
					case TechnologyType.Scanners:
						return Scanners;
					case TechnologyType.DefenseTactics:
						return DefenseTactics;
					case TechnologyType.Marauder:
						return Marauder;
					case TechnologyType.Defender:
						return Defender;
					case TechnologyType.Scavenger:
						return Scavenger;
					case TechnologyType.Analysis:
						return Analysis;
					case TechnologyType.Critical:
						return Critical;
					case TechnologyType.Splash:
						return Splash;
					case TechnologyType.Evasion:
						return Evasion;
					case TechnologyType.ToHit:
						return ToHit;
					case TechnologyType.AdvancedWeapons:
						return AdvancedWeapons;
					case TechnologyType.AdvancedHulls:
						return AdvancedHulls;
					case TechnologyType.AdvancedStorage:
						return AdvancedStorage;
					case TechnologyType.AdvancedEngines:
						return AdvancedEngines;
					case TechnologyType.AdvancedDrones:
						return AdvancedDrones;
					case TechnologyType.Nanorobotics:
						return Nanorobotics;
				}
			}
			set {
				switch (type) {
					// Writes to types with no matching flag are ignored rather than throwing.
					default:
						return;
					case TechnologyType.AdvancedDefense:
						AdvancedDefense = value;
						return;
					case TechnologyType.Scanners:
						Scanners = value;
						return;
					case TechnologyType.DefenseTactics:
						DefenseTactics = value;
						return;
					case TechnologyType.Marauder:
						Marauder = value;
						return;
					case TechnologyType.Defender:
						Defender = value;
						return;
					case TechnologyType.Scavenger:
						Scavenger = value;
						return;
					case TechnologyType.Analysis:
						Analysis = value;
						return;
					case TechnologyType.Critical:
						Critical = value;
						return;
					case TechnologyType.Splash:
						Splash = value;
						return;
					case TechnologyType.Evasion:
						Evasion = value;
						return;
					case TechnologyType.ToHit:
						ToHit = value;
						return;
					case TechnologyType.AdvancedWeapons:
						AdvancedWeapons = value;
						return;
					case TechnologyType.AdvancedHulls:
						AdvancedHulls = value;
						return;
					case TechnologyType.AdvancedStorage:
						AdvancedStorage = value;
						return;
					case TechnologyType.AdvancedEngines:
						AdvancedEngines = value;
						return;
					case TechnologyType.AdvancedDrones:
						AdvancedDrones = value;
						return;
					case TechnologyType.Nanorobotics:
						Nanorobotics = value;
						return;
				}
			}
		}

		/// <summary>
		/// One point per enabled flag, so the result runs from 0 to 17; a set with only Scanners
		/// and Splash on reports 2.
		/// </summary>
		public int PointsUsed {
			get {
				var points = 0;
				if (AdvancedDefense) points++;
				if (Scanners) points++;
				if (DefenseTactics) points++;
				if (Marauder) points++;
				if (Defender) points++;
				if (Scavenger) points++;
				if (Analysis) points++;
				if (Critical) points++;
				if (Splash) points++;
				if (Evasion) points++;
				if (ToHit) points++;
				if (AdvancedWeapons) points++;
				if (AdvancedHulls) points++;
				if (AdvancedStorage) points++;
				if (AdvancedEngines) points++;
				if (AdvancedDrones) points++;
				if (Nanorobotics) points++;

				return points;
			}
		}

		/// <summary>
		/// Each flag is a plain auto-property, so setting it through the indexer or directly has
		/// the same effect.
		/// </summary>
		public bool AdvancedDefense { get; set; }
		public bool Scanners { get; set; }
		public bool DefenseTactics { get; set; }
		public bool Marauder { get; set; }
		public bool Defender { get; set; }
		public bool Scavenger { get; set; }
		public bool Analysis { get; set; }
		public bool Critical { get; set; }
		public bool Splash { get; set; }
		public bool Evasion { get; set; }
		public bool ToHit { get; set; }
		public bool AdvancedWeapons { get; set; }
		public bool AdvancedHulls { get; set; }
		public bool AdvancedStorage { get; set; }
		public bool AdvancedEngines { get; set; }
		public bool AdvancedDrones { get; set; }
		public bool Nanorobotics { get; set; }

		/// <summary>
		/// Reads seventeen bools in the order the properties are declared; if the buffer holds them
		/// in any other order, values land on the wrong technologies.
		/// </summary>
		public Technology(IByteBuffer input) {
			AdvancedDefense = input.GetBool();
			Scanners = input.GetBool();
			DefenseTactics = input.GetBool();
			Marauder = input.GetBool();
			Defender = input.GetBool();
			Scavenger = input.GetBool();
			Analysis = input.GetBool();
			Critical = input.GetBool();
			Splash = input.GetBool();
			Evasion = input.GetBool();
			ToHit = input.GetBool();
			AdvancedWeapons = input.GetBool();
			AdvancedHulls = input.GetBool();
			AdvancedStorage = input.GetBool();
			AdvancedEngines = input.GetBool();
			AdvancedDrones = input.GetBool();
			Nanorobotics = input.GetBool();
		}

		/// <summary>
		/// Creates a set with every flag off.
		/// </summary>
		public Technology() {}

		/// <summary>
		/// Writes the flags in the same order the buffer constructor reads them.
		/// </summary>
		public void Write(IByteBuffer output) {
			output.Write(AdvancedDefense);
			output.Write(Scanners);
			output.Write(DefenseTactics);
			output.Write(Marauder);
			output.Write(Defender);
			output.Write(Scavenger);
			output.Write(Analysis);
			output.Write(Critical);
			output.Write(Splash);
			output.Write(Evasion);
			output.Write(ToHit);
			output.Write(AdvancedWeapons);
			output.Write(AdvancedHulls);
			output.Write(AdvancedStorage);
			output.Write(AdvancedEngines);
			output.Write(AdvancedDrones);
			output.Write(Nanorobotics);
		}

		/// <summary>
		/// Turns every flag off, leaving PointsUsed at 0.
		/// </summary>
		public void Clear() {
			AdvancedDefense = false;
			Scanners = false;
			DefenseTactics = false;
			Marauder = false;
			Defender = false;
			Scavenger = false;
			Analysis = false;
			Critical = false;
			Splash = false;
			Evasion = false;
			ToHit = false;
			AdvancedWeapons = false;
			AdvancedHulls = false;
			AdvancedStorage = false;
			AdvancedEngines = false;
			AdvancedDrones = false;
			Nanorobotics = false;
		}

		/// <summary>
		/// Copies every flag from tech, so the two sets match afterwards but later changes to one
		/// do not reach the other; a null tech throws.
		/// </summary>
		public void Set(Technology tech) {
			AdvancedDefense = tech.AdvancedDefense;
			Scanners = tech.Scanners;
			DefenseTactics = tech.DefenseTactics;
			Marauder = tech.Marauder;
			Defender = tech.Defender;
			Scavenger = tech.Scavenger;
			Analysis = tech.Analysis;
			Critical = tech.Critical;
			Splash = tech.Splash;
			Evasion = tech.Evasion;
			ToHit = tech.ToHit;
			AdvancedWeapons = tech.AdvancedWeapons;
			AdvancedHulls = tech.AdvancedHulls;
			AdvancedStorage = tech.AdvancedStorage;
			AdvancedEngines = tech.AdvancedEngines;
			AdvancedDrones = tech.AdvancedDrones;
			Nanorobotics = tech.Nanorobotics;
		}
	}
}
