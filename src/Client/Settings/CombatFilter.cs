namespace TheInfiniteBlack.Library.Client.Settings
{
    /// <summary>
    /// Which attack events show: by the kinds of entity involved and by attack type and relation.
    /// </summary>
    public class CombatFilter
    {
        public UnitFilter Units { get; set; }
        public AttackFilter Attacks { get; set; }

        public CombatFilter()
        {
            Units = new UnitFilter();
            Attacks = new AttackFilter();
        }
    }
}
