/*
 * Lists the resource kinds; NULL, the first member, has value 0.
 */
namespace TheInfiniteBlack.Library.Entities {
	public enum ResourceType {
		NULL,
		ORGANIC,
		GAS,
		METAL,
		RADIOACTIVE,
		DARKMATTER
	}
}
