namespace TheInfiniteBlack.Library {
	/// <summary>
	/// Extension methods for the enums of the root namespace. GameState reaches them through the
	/// CoreExtensions alias.
	/// </summary>
	public static class Extensions {

		/// <summary>
		/// True for the channels a player may type into. System channels are only ever received.
		/// </summary>
		public static bool CanClientSend(this ChatType type) {
			switch (type) {
				case ChatType.UNIVERSE:
				case ChatType.SECTOR:
				case ChatType.CORP:
				case ChatType.ALLIANCE:
				case ChatType.PRIVATE:
				case ChatType.MARKET:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Colour tag that starts a chat line of this channel.
		/// </summary>
		public static string GetMarkup(this ChatType type) {
			switch (type) {
				default:
					return "[w]";
				case ChatType.UNIVERSE:
					return "[w]";
				case ChatType.SERVER:
					return "[r]";
				case ChatType.SECTOR:
					return "[lb]";
				case ChatType.CORP:
					return "[g]";
				case ChatType.ALLIANCE:
					return "[b]";
				case ChatType.PRIVATE:
					return "[y]";
				case ChatType.MARKET:
				case ChatType.MARKET_EVENT:
					return "[o]";
				case ChatType.CONSOLE:
					return "[r]";
				case ChatType.EVENT:
					return "[g]";
				case ChatType.ALERT:
					return "[y]";
			}
		}

		/// <summary>
		/// Colour tag for a name of this relation; the caller closes it with "[-]".
		/// </summary>
		public static string GetMarkup(this RelationType type) {
			switch (type) {
				default:
					return "[w]";
				case RelationType.SELF:
					return "[g]";
				case RelationType.FRIEND:
					return "[b]";
				case RelationType.NEUTRAL:
					return "[w]";
				case RelationType.ENEMY:
					return "[r]";
			}
		}

		public static string Name(this EngineeringType type) {
			switch (type) {
				default:
					return "Unknown";
				case EngineeringType.REPAIR:
					return "Repair";
				case EngineeringType.DECONSTRUCT:
					return "Deconstruct";
				case EngineeringType.RANK_UP:
					return "Rank Up";
				case EngineeringType.RANK_DOWN:
					return "Rank Down";
				case EngineeringType.CLASS_UP:
					return "Class Up";
				case EngineeringType.CLASS_DOWN:
					return "Class Down";
				case EngineeringType.RARITY:
					return "Rarity Upgrade";
				case EngineeringType.UNBIND:
					return "Unbind";
			}
		}

		public static string Name(this CurrencyType type) {
			switch (type) {
				default:
					return "Unknown";
				case CurrencyType.Credits:
					return "Credits";
				case CurrencyType.BlackDollars:
					return "BlackDollars";
				case CurrencyType.RewardPoints:
					return "Reward Points";
				case CurrencyType.CombatPoints:
					return "Combat Points";
			}
		}

		public static string Name(this TechnologyType type) {
			switch (type) {
				default:
					return "Unknown";
				case TechnologyType.AdvancedDefense:
					return "Advanced Defense";
				case TechnologyType.Scanners:
					return "Scanners";
				case TechnologyType.DefenseTactics:
					return "Defense Tactics";
				case TechnologyType.Marauder:
					return "Marauder";
				case TechnologyType.Defender:
					return "Defender";
				case TechnologyType.Scavenger:
					return "Scavenger";
				case TechnologyType.Analysis:
					return "Analysis";
				case TechnologyType.Critical:
					return "Critical";
				case TechnologyType.Splash:
					return "Splash";
				case TechnologyType.Evasion:
					return "Evasion";
				case TechnologyType.ToHit:
					return "To Hit";
				case TechnologyType.AdvancedWeapons:
					return "Advanced Weapons";
				case TechnologyType.AdvancedHulls:
					return "Advanced Hulls";
				case TechnologyType.AdvancedStorage:
					return "Advanced Storage";
				case TechnologyType.AdvancedEngines:
					return "Advanced Engines";
				case TechnologyType.AdvancedDrones:
					return "Advanced Drones";
				case TechnologyType.Nanorobotics:
					return "Nanorobotics";
			}
		}

		public static string Name(this CorpRankType type) {
			switch (type) {
				default:
					return "Unknown";
				case CorpRankType.Recruit:
					return "Recruit";
				case CorpRankType.Member:
					return "Member";
				case CorpRankType.Officer:
					return "Officer";
				case CorpRankType.Leader:
					return "Leader";
			}
		}

		/// <summary>
		/// Officers and the leader may invite players into the corporation.
		/// </summary>
		public static bool CanInvite(this CorpRankType type) {
			return type >= CorpRankType.Officer;
		}

		/// <summary>
		/// Officers and the leader may kick themselves or members of lower rank.
		/// </summary>
		public static bool CanKick(this CorpRankType type) {
			return type >= CorpRankType.Officer;
		}

		/// <summary>
		/// Officers and the leader may demote themselves or members of lower rank.
		/// </summary>
		public static bool CanDemote(this CorpRankType type) {
			return type >= CorpRankType.Officer;
		}

		/// <summary>
		/// Officers may promote members of lower rank; the leader may promote anyone below Leader.
		/// </summary>
		public static bool CanPromote(this CorpRankType type) {
			return type >= CorpRankType.Officer;
		}

		/// <summary>
		/// Popup text for a notice. ShowNoticeCommand handles the known notices itself and shows
		/// this text for any other.
		/// </summary>
		public static string Description(this NoticeType type) {
			switch (type) {
				default:
					return "Notice " + (int) type + " received from the server.";
				case NoticeType.LoginInvalid:
					return "Login Invalid! Is your name and password correct?";
				case NoticeType.NameUnavailable:
					return "Name unavailable! Pick a different one!";
				case NoticeType.AccountCreateSuccess:
					return "Account created!";
				case NoticeType.ExploreBonus:
					return "New Sector Explored!";
				case NoticeType.TradeFailCancel:
					return "Trade failed or was cancelled!";
			}
		}
	}
}
