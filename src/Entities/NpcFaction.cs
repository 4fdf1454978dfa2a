/*
 * Lists the NPC factions; NULL, the first member, has value 0.
 */
namespace TheInfiniteBlack.Library.Entities {
	public enum NpcFaction {
		NULL,
		HETEROCLITE,
		PIRATE,
		WYRD
	}
}
