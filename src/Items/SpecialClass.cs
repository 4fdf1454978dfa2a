/*
 * Lists the special item classes. With no NULL member, ADVANCED_CONSTRUCT is 0 and the rest count
 * up by one, reaching 16 at WEIRD_ALIEN_ARTIFACT.
 */
namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Special item class, sent as an sbyte.
    /// </summary>
    public enum SpecialClass
    {
        ADVANCED_CONSTRUCT,
        ADVANCED_ELECTRONICS,
        ADVANCED_MUNITIONS,
        ADVANCED_PROPULSION,
        ADVANCED_SHIELDS,
        ALIEN_HUNTER,
        BATTLE_RAM,
        BOUNTY_HUNTER,
        DEFLECTOR,
        GRAPPLING_HOOK,
        NOVA,
        PROSPECTOR,
        SCOUT,
        TANK,
        TECHNICIAN,
        TRACTOR,
        WEIRD_ALIEN_ARTIFACT
    }
}
