/*
 * Declares what client objects can read from the running game through their State: the local ship,
 * player, location, targets, settings and bank, the shared player, corporation, alliance and
 * entity collections, world time, move cooldown, network link and login. It also declares the
 * attack, follow, repair, loot and harvest actions that take an entity to act on.
 */
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The part of GameState that client objects reach through their State.
    /// </summary>
    public interface IGameState
    {
        IUserInterface UI { get; }
        Ship MyShip { get; }
        CombatEntity MyAttackTarget { get; }
        CombatEntity MyFollowTarget { get; }
        long WorldTimeMS { get; }
        AccountSettings MySettings { get; }
        ClientBuyables Buyables { get; }
        PlayerCollection Players { get; }
        CorporationCollection Corporations { get; }
        AllianceCollection Alliances { get; }
        EntityCollection Entities { get; }
        Sector MyLoc { get; }
        TimeComponent MoveCooldown { get; }
        INetwork Net { get; }
        LoginRequest Login { get; }
        ClientPlayer MyPlayer { get; }
        ClientBank Bank { get; }

        void DoAttack(CombatEntity target);
        void DoFollow(CombatEntity target);
        void DoRepair(PlayerCombatEntity target);
        /// <summary>
        /// Unlike DoRepair, which takes a PlayerCombatEntity, this overload takes a StarPort.
        /// </summary>
        void DoRepairWith(StarPort starport);
        void DoLoot(CargoEntity target);
        void DoHarvest(Asteroid target);
    }
}
