using System;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Entities {
	/// <summary>
	/// Extension methods for the entity enums. GameState reaches them through the EntityExtensions
	/// alias.
	/// </summary>
	public static class Extensions {

		/// <summary>
		/// Makes the client object for an entity kind; an unknown value throws an
		/// ArgumentException.
		/// </summary>
		public static Entity Create(this EntityType type, IGameState state, int id) {
			switch (type) {
				case EntityType.SHIP:
					return new Ship(state, id);
				case EntityType.NPC:
					return new Npc(state, id);
				case EntityType.FIGHTER:
					return new Fighter(state, id);
				case EntityType.REPAIR_DRONE:
					return new RepairDrone(state, id);
				case EntityType.MINES:
					return new Mines(state, id);
				case EntityType.PLANET:
					return new Planet(state, id);
				case EntityType.GARRISON:
					return new Garrison(state, id);
				case EntityType.DEFENSE_PLATFORM:
					return new DefensePlatform(state, id);
				case EntityType.INTRADICTOR:
					return new Intradictor(state, id);
				case EntityType.STARPORT:
					return new StarPort(state, id);
				case EntityType.CAPTURE_POINT:
					return new CapturePoint(state, id);
				case EntityType.ASTEROID:
					return new Asteroid(state, id);
				case EntityType.CARGO_ITEM:
					return new CargoItem(state, id);
				case EntityType.CARGO_MONEY:
					return new CargoMoney(state, id);
				case EntityType.CARGO_RESOURCE:
					return new CargoResource(state, id);
				default:
					throw new ArgumentException("No entity class for entity type " + type, "type");
			}
		}

		/// <summary>
		/// Ships and the player-owned structures take metal repairs.
		/// </summary>
		public static bool CanBeRepaired(this EntityType type) {
			switch (type) {
				case EntityType.SHIP:
				case EntityType.PLANET:
				case EntityType.GARRISON:
				case EntityType.DEFENSE_PLATFORM:
				case EntityType.INTRADICTOR:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Every combat kind; starports, capture points, asteroids and cargo cannot be attacked.
		/// </summary>
		public static bool CanBeAttacked(this EntityType type) {
			switch (type) {
				case EntityType.SHIP:
				case EntityType.NPC:
				case EntityType.FIGHTER:
				case EntityType.REPAIR_DRONE:
				case EntityType.MINES:
				case EntityType.PLANET:
				case EntityType.GARRISON:
				case EntityType.DEFENSE_PLATFORM:
				case EntityType.INTRADICTOR:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Only ships and NPCs move between sectors on their own.
		/// </summary>
		public static bool CanBeFollowed(this EntityType type) {
			switch (type) {
				case EntityType.SHIP:
				case EntityType.NPC:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Resources and BlackDollars can be invested in the planet and the defense structures.
		/// </summary>
		public static bool CanBeDeveloped(this EntityType type) {
			switch (type) {
				case EntityType.PLANET:
				case EntityType.GARRISON:
				case EntityType.DEFENSE_PLATFORM:
				case EntityType.INTRADICTOR:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The display name; point unlocks send it with the spaces removed, for example
		/// "WyrdInvader".
		/// </summary>
		public static string Name(this ShipClass ship) {
			switch (ship) {
				default:
					return "Unknown";
				case ShipClass.None:
					return "None";
				case ShipClass.PIONEER:
					return "Pioneer";
				case ShipClass.Shuttle:
					return "Shuttle";
				case ShipClass.Corvette:
					return "Corvette";
				case ShipClass.Frigate:
					return "Frigate";
				case ShipClass.Destroyer:
					return "Destroyer";
				case ShipClass.Cruiser:
					return "Cruiser";
				case ShipClass.Battleship:
					return "Battleship";
				case ShipClass.Dreadnought:
					return "Dreadnought";
				case ShipClass.Titan:
					return "Titan";
				case ShipClass.Flagship:
					return "Flagship";
				case ShipClass.Carrier:
					return "Carrier";
				case ShipClass.Flayer:
					return "Flayer";
				case ShipClass.Executioner:
					return "Executioner";
				case ShipClass.Devastator:
					return "Devastator";
				case ShipClass.Despoiler:
					return "Despoiler";
				case ShipClass.Annihilator:
					return "Annihilator";
				case ShipClass.TWISTED_GP:
					return "Twisted GP";
				case ShipClass.WyrdInvader:
					return "Wyrd Invader";
				case ShipClass.WyrdAssassin:
					return "Wyrd Assassin";
				case ShipClass.WyrdReaper:
					return "Wyrd Reaper";
				case ShipClass.WyrdTerminus:
					return "Wyrd Terminus";
			}
		}

		/// <summary>
		/// Equipment points before item bonuses. A Wyrd hull matches its regular equivalent, except
		/// the Terminus, which tops every class.
		/// </summary>
		public static int BaseEquipPoints(this ShipClass ship) {
			switch (ship) {
				case ShipClass.PIONEER: return 8;
				case ShipClass.Shuttle: return 10;
				case ShipClass.Corvette: return 13;
				case ShipClass.Frigate: return 16;
				case ShipClass.Destroyer: return 19;
				case ShipClass.Cruiser: return 22;
				case ShipClass.Battleship: return 25;
				case ShipClass.Dreadnought: return 28;
				case ShipClass.Titan: return 31;
				case ShipClass.Flagship: return 34;
				case ShipClass.Carrier: return 32;
				case ShipClass.Flayer: return 36;
				case ShipClass.Executioner: return 38;
				case ShipClass.Devastator: return 40;
				case ShipClass.Despoiler: return 42;
				case ShipClass.Annihilator: return 44;
				case ShipClass.TWISTED_GP: return 46;
				case ShipClass.WyrdInvader: return 34;
				case ShipClass.WyrdAssassin: return 36;
				case ShipClass.WyrdReaper: return 38;
				case ShipClass.WyrdTerminus: return 48;
				default: return 0;
			}
		}

		/// <summary>
		/// Evasion in percent points: small hulls dodge best, and the WyrdAssassin is built for it.
		/// </summary>
		public static float EvasionBonus(this ShipClass ship) {
			switch (ship) {
				case ShipClass.PIONEER: return 6f;
				case ShipClass.Shuttle: return 5.5f;
				case ShipClass.Corvette: return 5f;
				case ShipClass.Frigate: return 4.5f;
				case ShipClass.Destroyer: return 4f;
				case ShipClass.Cruiser: return 3.5f;
				case ShipClass.Battleship: return 3f;
				case ShipClass.Dreadnought: return 2.5f;
				case ShipClass.Titan: return 2f;
				case ShipClass.Flagship: return 1.5f;
				case ShipClass.Carrier: return 0.5f;
				case ShipClass.Flayer: return 2f;
				case ShipClass.Executioner: return 1f;
				case ShipClass.Devastator: return 0.5f;
				case ShipClass.WyrdInvader: return 3f;
				case ShipClass.WyrdAssassin: return 6f;
				case ShipClass.WyrdReaper: return 3f;
				case ShipClass.WyrdTerminus: return 1f;
				default: return 0f;
			}
		}

		/// <summary>
		/// Milliseconds added to the 8000 ms base move time. Larger hulls are slower; Wyrd hulls move
		/// faster than regular hulls of their size.
		/// </summary>
		public static int MoveSpeedPenalty(this ShipClass ship) {
			switch (ship) {
				case ShipClass.PIONEER: return 0;
				case ShipClass.Shuttle: return 0;
				case ShipClass.Corvette: return 150;
				case ShipClass.Frigate: return 300;
				case ShipClass.Destroyer: return 450;
				case ShipClass.Cruiser: return 600;
				case ShipClass.Battleship: return 750;
				case ShipClass.Dreadnought: return 900;
				case ShipClass.Titan: return 1050;
				case ShipClass.Flagship: return 1200;
				case ShipClass.Carrier: return 1500;
				case ShipClass.Flayer: return 1200;
				case ShipClass.Executioner: return 1350;
				case ShipClass.Devastator: return 1500;
				case ShipClass.Despoiler: return 1650;
				case ShipClass.Annihilator: return 1800;
				case ShipClass.TWISTED_GP: return 2000;
				case ShipClass.WyrdInvader: return 600;
				case ShipClass.WyrdAssassin: return 300;
				case ShipClass.WyrdReaper: return 600;
				case ShipClass.WyrdTerminus: return 1200;
				default: return 0;
			}
		}

		/// <summary>
		/// Equipment that requires a class works in that class and in its Wyrd equivalent.
		/// </summary>
		public static bool CanUseEquipment(this ShipClass required, ShipClass ship) {
			if (ship == required)
				return true;
			var wyrd = required.GetWyrdEquiv();
			return wyrd != ShipClass.None && ship == wyrd;
		}

		/// <summary>
		/// The Wyrd hull that shares the equipment of a regular hull, or None when there is none.
		/// </summary>
		public static ShipClass GetWyrdEquiv(this ShipClass ship) {
			switch (ship) {
				case ShipClass.Flagship: return ShipClass.WyrdInvader;
				case ShipClass.Flayer: return ShipClass.WyrdAssassin;
				case ShipClass.Executioner: return ShipClass.WyrdReaper;
				case ShipClass.Annihilator: return ShipClass.WyrdTerminus;
				default: return ShipClass.None;
			}
		}

		/// <summary>
		/// A ship is sold for a currency when it has a price in it.
		/// </summary>
		public static bool CanBuy(this ShipClass ship, CurrencyType currency) {
			return ship.GetCost(currency) > 0;
		}

		/// <summary>
		/// Credit and BlackDollar purchases of Battleship to Carrier are built at a friendly
		/// planet; the Wyrd hulls are bought anywhere. Combat point unlocks need a friendly planet,
		/// reward point unlocks do not.
		/// </summary>
		public static bool BuyRequiresPlanet(this ShipClass ship, CurrencyType currency) {
			switch (currency) {
				case CurrencyType.Credits:
				case CurrencyType.BlackDollars:
					switch (ship) {
						case ShipClass.Battleship:
						case ShipClass.Dreadnought:
						case ShipClass.Titan:
						case ShipClass.Flagship:
						case ShipClass.Carrier:
							return true;
						default:
							return false;
					}
				case CurrencyType.CombatPoints:
					return ship.CanBuy(currency);
				default:
					return false;
			}
		}

		/// <summary>
		/// Battleship needs an OUTPOST, Dreadnought a COLONY, Titan a CITY, and Flagship and Carrier
		/// a METROPOLIS; any planet builds the other classes.
		/// </summary>
		public static bool CanBuildShip(this PlanetClass planet, ShipClass ship) {
			switch (ship) {
				case ShipClass.Battleship:
					return planet >= PlanetClass.OUTPOST;
				case ShipClass.Dreadnought:
					return planet >= PlanetClass.COLONY;
				case ShipClass.Titan:
					return planet >= PlanetClass.CITY;
				case ShipClass.Flagship:
				case ShipClass.Carrier:
					return planet >= PlanetClass.METROPOLIS;
				default:
					return true;
			}
		}

		/// <summary>
		/// 0 means the ship is not sold for Credits.
		/// </summary>
		public static int CreditCost(this ShipClass ship) {
			switch (ship) {
				case ShipClass.Shuttle: return 10000;
				case ShipClass.Corvette: return 25000;
				case ShipClass.Frigate: return 60000;
				case ShipClass.Destroyer: return 120000;
				case ShipClass.Cruiser: return 250000;
				case ShipClass.Battleship: return 500000;
				case ShipClass.Dreadnought: return 1000000;
				case ShipClass.Titan: return 2000000;
				case ShipClass.Flagship: return 4000000;
				case ShipClass.Carrier: return 4000000;
				default: return 0;
			}
		}

		/// <summary>
		/// The credit ships cost one BlackDollar per 200 Credits; the three Wyrd hulls sold through
		/// purchase items are BlackDollar only. 0 means not sold for BlackDollars.
		/// </summary>
		public static int BlackDollarCost(this ShipClass ship) {
			switch (ship) {
				case ShipClass.WyrdInvader: return 15000;
				case ShipClass.WyrdAssassin: return 20000;
				case ShipClass.WyrdReaper: return 25000;
				default: return ship.CreditCost() / 200;
			}
		}

		/// <summary>
		/// 0 means the ship is not unlocked with reward points.
		/// </summary>
		public static float RewardPointCost(this ShipClass ship) {
			switch (ship) {
				case ShipClass.Flayer: return 500f;
				case ShipClass.Executioner: return 750f;
				case ShipClass.Devastator: return 1000f;
				default: return 0f;
			}
		}

		/// <summary>
		/// 0 means the ship is not unlocked with combat points.
		/// </summary>
		public static int CombatPointCost(this ShipClass ship) {
			switch (ship) {
				case ShipClass.Despoiler: return 5000;
				case ShipClass.Annihilator: return 10000;
				case ShipClass.WyrdTerminus: return 20000;
				default: return 0;
			}
		}

		/// <summary>
		/// The price in the given currency, 0 when the ship is not sold for it. Reward points are
		/// rounded up to a whole point.
		/// </summary>
		public static int GetCost(this ShipClass ship, CurrencyType currency) {
			switch (currency) {
				case CurrencyType.Credits:
					return ship.CreditCost();
				case CurrencyType.BlackDollars:
					return ship.BlackDollarCost();
				case CurrencyType.RewardPoints:
					return (int) Math.Ceiling(ship.RewardPointCost());
				case CurrencyType.CombatPoints:
					return ship.CombatPointCost();
				default:
					return 0;
			}
		}

		public static string Name(this ResourceType resource) {
			switch (resource) {
				default:
					return "Unknown";
				case ResourceType.ORGANIC:
					return "Organics";
				case ResourceType.GAS:
					return "Gas";
				case ResourceType.METAL:
					return "Metals";
				case ResourceType.RADIOACTIVE:
					return "Radioactives";
				case ResourceType.DARKMATTER:
					return "Dark Matter";
			}
		}

		public static string Name(this Direction dir) {
			switch (dir) {
				default:
					return "Unknown";
				case Direction.NW:
					return "Northwest";
				case Direction.N:
					return "North";
				case Direction.NE:
					return "Northeast";
				case Direction.E:
					return "East";
				case Direction.SE:
					return "Southeast";
				case Direction.S:
					return "South";
				case Direction.SW:
					return "Southwest";
				case Direction.W:
					return "West";
			}
		}

		public static string Name(this AsteroidClass asteroid) {
			switch (asteroid) {
				default:
					return "Unknown";
				case AsteroidClass.ORGANIC:
					return "Organic";
				case AsteroidClass.GAS:
					return "Gas";
				case AsteroidClass.METAL:
					return "Metal";
				case AsteroidClass.RADIOACTIVE:
					return "Radioactive";
				case AsteroidClass.DARKMATTER:
					return "Dark Matter";
			}
		}

		public static string Name(this PlanetClass planet) {
			switch (planet) {
				default:
					return "Unknown";
				case PlanetClass.OUTPOST:
					return "Outpost";
				case PlanetClass.COLONY:
					return "Colony";
				case PlanetClass.CITY:
					return "City";
				case PlanetClass.METROPOLIS:
					return "Metropolis";
			}
		}

		/// <summary>
		/// Drone to Hive are Heteroclite, Raider to Stronghold pirates, Colonizer to SeedWorld Wyrd.
		/// </summary>
		public static NpcFaction Faction(this NpcClass npc) {
			switch (npc) {
				case NpcClass.Drone:
				case NpcClass.Warrior:
				case NpcClass.Defender:
				case NpcClass.Predator:
				case NpcClass.Queen:
				case NpcClass.King:
				case NpcClass.Hive:
					return NpcFaction.HETEROCLITE;
				case NpcClass.Raider:
				case NpcClass.Bandit:
				case NpcClass.Outlaw:
				case NpcClass.Hijacker:
				case NpcClass.Brigand:
				case NpcClass.Prowler:
				case NpcClass.Marauder:
				case NpcClass.Corsair:
				case NpcClass.Enforcer:
				case NpcClass.Stronghold:
					return NpcFaction.PIRATE;
				case NpcClass.Colonizer:
				case NpcClass.Wayfarer:
				case NpcClass.Invader:
				case NpcClass.Assassin:
				case NpcClass.Reaper:
				case NpcClass.SeedWorld:
					return NpcFaction.WYRD;
				default:
					return NpcFaction.NULL;
			}
		}

		public static string Name(this NpcClass npc) {
			switch (npc) {
				case NpcClass.SeedWorld:
					return "Seed World";
				default:
					return npc.ToString();
			}
		}

		public static string Name(this NpcFaction faction) {
			switch (faction) {
				default:
					return "Unknown";
				case NpcFaction.HETEROCLITE:
					return "Heteroclite";
				case NpcFaction.PIRATE:
					return "Pirate";
				case NpcFaction.WYRD:
					return "Wyrd";
			}
		}
	}
}
