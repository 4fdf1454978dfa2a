namespace TheInfiniteBlack.Library.Items
{
    /// <summary>
    /// Armor class, sent as an sbyte: three hulls, three shields, three armors, then the four gambits.
    /// </summary>
    public enum ArmorClass
    {
        TITANIUM_HULL,
        COMPOSITE_HULL,
        CARBIDE_HULL,
        EXOPRENE_SHIELD,
        CYTOPLAST_SHIELD,
        HOLOCRINE_SHIELD,
        DIAMOND_ARMOR,
        THORIUM_ARMOR,
        OSMIUM_ARMOR,
        CITADEL_GAMBIT,
        AJAX_GAMBIT,
        AEGIS_GAMBIT,
        KISMET_GAMBIT
    }
}
