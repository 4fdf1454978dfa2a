/*
 * Acts as the hub between the user interface and the network connection for one game client. UI
 * code calls the Do* methods, which check local state such as the ship, bank, nearby entities and
 * corporation rank. Each then does one of three things: sends a request through the network, shows
 * an alert or popup explaining the refusal, or hands the request to an accept/decline window so it
 * goes out only after confirmation. OnUpdate must be called repeatedly: it advances a client-side
 * world clock, drains queued server commands (each executes against this object and can call back
 * into OnLogin, OnMove, OnAttack and the other callbacks), sends keep-alives, and expires stale
 * attack targets. Many members dereference the player, ship and sector that OnLogin and OnMove
 * set, so they assume a logged-in session, and Disconnect clears that state again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;
using TheInfiniteBlack.Library.Network.Commands;
using TheInfiniteBlack.Library.Network.Requests;
using CoreExtensions = TheInfiniteBlack.Library.Extensions;
using EntityExtensions = TheInfiniteBlack.Library.Entities.Extensions;
using ItemExtensions = TheInfiniteBlack.Library.Items.Extensions;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// The common interface between the UI and the client Network
    /// Processes responses and provides requests
    /// </summary>
    public class GameState : IGameState
    {
        #region Private Fields

        /// <summary>
        /// Most-recent-first list of up to 10 private-message partners, filled by AddReply and
        /// cycled by GetNextReply; being static, it is shared by every GameState in the process and
        /// survives disconnects.
        /// </summary>
        private static readonly List<string> _lastPrivates = new List<string>();
        /// <summary>
        /// Cursor into _lastPrivates for GetNextReply; -1 makes the next call return the newest
        /// name (index 0), because -1 plus one is 0 for any non-empty list.
        /// </summary>
        private static int _lastPrivateIndex = -1;

        private readonly AccountManager _accounts;
        private readonly AllianceCollection _alliances;
        /// <summary>
        /// Marks auction pages already requested, indexed by (int)ItemType and (int)ItemRarity, so
        /// DoAuctionRequestPage asks for each type/rarity pair at most once; nothing in this class
        /// clears it.
        /// </summary>
        private readonly bool[,] _auctionRequestCheck = new bool[8, 8];
        private readonly AuctionCollection _auctions;
        /// <summary>
        /// The cooldowns and the earth-jump timer are all built in the private constructor with a
        /// reference back to this state, and the Do* methods and status strings query them.
        /// </summary>
        private readonly TimeComponent _attackCooldown;
        private readonly ClientBank _bank = new ClientBank();
        private readonly ClientBuyables _buyables;
        private readonly CasinoManager _casino;
        private readonly CorporationCollection _corporations;
        private readonly CourseController _course;
        private readonly EntityCollection _entities = new EntityCollection();
        private readonly TimeComponent _earthJumpTime;
        private readonly TimeComponent _harvestCooldown;

        private readonly LocalEntities _local;
        private readonly LoginRequest _login;
        private readonly ClientMap _map = new ClientMap();
        private readonly TimeComponent _moveCooldown;
        private readonly INetwork _net;
        private readonly PlayerCollection _players;

        private readonly TimeComponent _repairCooldown;
        private readonly ShipBank _ships = new ShipBank();

        private readonly IUserInterface _ui;
        /// <summary>
        /// World time at which the attack target was last set or refreshed; UpdateAttack compares
        /// it with _worldTimeMS to drop a target after 30000 ms.
        /// </summary>
        private long _lastAttackTimeMS;
        /// <summary>
        /// Key remembered from the last Connect call that supplied one, so a later Connect(null)
        /// can log in again with the same key.
        /// </summary>
        private sbyte[] _lastKey;
        /// <summary>
        /// Environment.TickCount seen on the previous OnUpdate; it starts at 0, so the first delta
        /// equals the raw tick count and is counted only if it falls within the 1..10000 window.
        /// </summary>
        private int _lastTicks;
        private Account _myAccount;
        private CombatEntity _myAttackTarget;
        private CombatEntity _myFollowTarget;
        private Sector _myLoc;
        private ClientPlayer _myPlayer;
        private Ship _myShip;

        /// <summary>
        /// Accumulates elapsed milliseconds toward the next one-second map tick; it keeps any
        /// remainder above 1000 rather than discarding it.
        /// </summary>
        private int _secondTimeMS;
        /// <summary>
        /// Client-side game clock in milliseconds, advanced only by OnUpdate and used for
        /// attack-target expiry.
        /// </summary>
        private long _worldTimeMS;

        #endregion

        #region Public Properties

        /// <summary>
        /// Becomes true in OnLogin after the account record is refreshed, and false at the start of
        /// Disconnect.
        /// </summary>
        public bool IsLoggedIn { get; private set; }

        public IUserInterface UI
        {
            get { return _ui; }
        }

        public INetwork Net
        {
            get { return _net; }
        }

        /// <summary>
        /// Chooses background music from the current sector. Any incomplete session state, or a
        /// PROTECTED sector, gives the Login mood. Engagement, pirate, Wyrd and heteroclite
        /// statuses give Invasion, and POST_ENGAGE or any other status gives Explore.
        /// </summary>
        public MusicMoodType Music
        {
            get
            {
                if (!IsLoggedIn || _myLoc == null || _myPlayer == null || _myShip == null ||
                    _myLoc.Class == SectorClass.PROTECTED)
                {
                    return MusicMoodType.Login;
                }
                switch (_myLoc.Status)
                {
                    case SectorStatus.PRE_ENGAGE:
                    case SectorStatus.ENGAGED:
                    case SectorStatus.PIRATE:
                    case SectorStatus.WYRD:
                    case SectorStatus.HETEROCLITE:
                        return MusicMoodType.Invasion;
                    case SectorStatus.POST_ENGAGE:
                    default:
                        return MusicMoodType.Explore;
                }
            }
        }

        public AccountManager Accounts
        {
            get { return _accounts; }
        }

        public LoginRequest Login
        {
            get { return _login; }
        }

        public Account MyAccount
        {
            get { return _myAccount; }
        }

        /// <summary>
        /// Null until OnLogin refreshes the account and again after Disconnect, so callers such as
        /// TryDoChatCommand must check for null.
        /// </summary>
        public AccountSettings MySettings
        {
            get
            {
                if (_myAccount != null)
                    return _myAccount.Settings;
                return null;
            }
        }

        public ClientPlayer MyPlayer
        {
            get { return _myPlayer; }
        }

        public Ship MyShip
        {
            get { return _myShip; }
        }

        public Sector MyLoc
        {
            get { return _myLoc; }
        }

        public CombatEntity MyAttackTarget
        {
            get { return _myAttackTarget; }
        }

        public CombatEntity MyFollowTarget
        {
            get { return _myFollowTarget; }
        }

        public LocalEntities Local
        {
            get { return _local; }
        }

        public ClientBank Bank
        {
            get { return _bank; }
        }

        public ClientBuyables Buyables
        {
            get { return _buyables; }
        }

        public PlayerCollection Players
        {
            get { return _players; }
        }

        public CorporationCollection Corporations
        {
            get { return _corporations; }
        }

        public AllianceCollection Alliances
        {
            get { return _alliances; }
        }

        public AuctionCollection Auctions
        {
            get { return _auctions; }
        }

        public EntityCollection Entities
        {
            get { return _entities; }
        }

        public ClientMap Map
        {
            get { return _map; }
        }

        public ShipBank Ships
        {
            get { return _ships; }
        }

        public CourseController Course
        {
            get { return _course; }
        }

        public TimeComponent AttackCooldown
        {
            get { return _attackCooldown; }
        }

        public TimeComponent MoveCooldown
        {
            get { return _moveCooldown; }
        }

        public TimeComponent RepairCooldown
        {
            get { return _repairCooldown; }
        }

        public TimeComponent HarvestCooldown
        {
            get { return _harvestCooldown; }
        }

        public TimeComponent EarthJumpTime
        {
            get { return _earthJumpTime; }
        }

        public CasinoManager Casino
        {
            get { return _casino; }
        }

        public long WorldTimeMS
        {
            get { return _worldTimeMS; }
        }

        /// <summary>
        /// Reports the most urgent movement state, in priority order grappled, stunned, then moving
        /// or paused; it reads _myShip directly, so it needs a logged-in session.
        /// </summary>
        public string CourseStatusHeader
        {
            get
            {
                if (_myShip.Grappled)
                    return "!GRAPPLED!";
                if (_myShip.Stunned)
                    return "!! STUN !!";
                if (_course.Count > 0)
                {
                    if (!_course.Paused)
                    {
                        return "| MOVING |";
                    }
                    return "| PAUSED |";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds text such as "3 Jumps to " followed by the destination name, with the singular "1
        /// Jump to " when exactly one jump remains and an empty string when there is no course.
        /// </summary>
        public string CourseStatus
        {
            get
            {
                if (_course.Count == 0)
                {
                    return string.Empty;
                }
                StringBuilder sb = new StringBuilder(200);
                if (_course.Count == 1)
                {
                    sb.Append("1 Jump to ");
                }
                else
                {
                    sb.Append(_course.Count);
                    sb.Append(" Jumps to ");
                }
                _course.Destination.AppendName(sb);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Uses the same grappled-then-stunned priority as the course header, so a disabled ship
        /// shows that state instead of the follow indicator.
        /// </summary>
        public string FollowStatusHeader
        {
            get
            {
                if (_myShip.Grappled)
                    return "!GRAPPLED!";
                if (_myShip.Stunned)
                    return "!! STUN !!";
                if (_myFollowTarget != null)
                    return "| FOLLOW |";
                return string.Empty;
            }
        }

        public string FollowStatus
        {
            get
            {
                if (_myFollowTarget == null)
                {
                    return string.Empty;
                }
                StringBuilder sb = new StringBuilder(200);
                _myFollowTarget.AppendName(sb, false);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Uses the same priority order as the other headers: grappled, stunned, then an active
        /// attack target.
        /// </summary>
        public string AttackStatusHeader
        {
            get
            {
                if (_myShip.Grappled)
                    return "!GRAPPLED!";
                if (_myShip.Stunned)
                    return "!! STUN !!";
                if (_myAttackTarget != null)
                    return "| ATTACK |";
                return string.Empty;
            }
        }

        /// <summary>
        /// With no target but the cooldown still running, it shows "No Target (n)" with the
        /// remaining seconds formatted with no decimals. With a target, the name is followed by the
        /// same countdown in parentheses only while the cooldown runs.
        /// </summary>
        public string AttackStatus
        {
            get
            {
                if (_myAttackTarget == null)
                {
                    if (!_attackCooldown.IsFinished)
                    {
                        return "No Target (" + _attackCooldown.RemainingSeconds.ToString("0") + ")";
                    }
                    return string.Empty;
                }
                StringBuilder sb = new StringBuilder(200);
                _myAttackTarget.AppendName(sb, false);
                if (!_attackCooldown.IsFinished)
                {
                    sb.Append(" (");
                    sb.Append(_attackCooldown.RemainingSeconds.ToString("0"));
                    sb.Append(")");
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns null rather than an empty string once the harvest cooldown has finished, unlike
        /// the other status properties.
        /// </summary>
        public string HarvestStatus
        {
            get
            {
                if (!_harvestCooldown.IsFinished)
                {
                    StringBuilder sb = new StringBuilder(200);
                    sb.Append("Next Harvest in ");
                    sb.Append(_harvestCooldown.RemainingSeconds.ToString("0"));
                    sb.Append("s");
                    return sb.ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Cycles through recent private-message partners, wrapping to the newest after the oldest.
        /// With names [A, B, C] and a fresh cursor, successive calls give "/A ", "/B ", "/C ", "/A
        /// ". The "/name " form is exactly what TryDoPrivateMessage parses, so the UI can prefill
        /// the chat box with it.
        /// </summary>
        public string GetNextReply()
        {
            if (_lastPrivates.Count > 0)
            {
                if (_lastPrivateIndex >= _lastPrivates.Count - 1)
                    _lastPrivateIndex = 0;
                else
                    _lastPrivateIndex++;

                return "/" + _lastPrivates[_lastPrivateIndex] + " ";
            }
            return string.Empty;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor using the given network
        /// </summary>
        public GameState(IUserInterface ui, INetwork net, AccountManager accounts, LoginRequest login)
            : this()
        {
            // Every argument is checked before any is stored, so a failed construction leaves no
            // half-assigned fields; the private constructor has already run through this() and
            // built the components.
            if (ui == null)
            {
                throw new ArgumentNullException("ui");
            }
            if (net == null)
            {
                throw new ArgumentNullException("net");
            }
            if (accounts == null)
            {
                throw new ArgumentNullException("accounts");
            }
            if (login == null)
            {
                throw new ArgumentNullException("login");
            }
            _ui = ui;
            _net = net;
            _accounts = accounts;
            _login = login;
        }
        /// <summary>
        /// Constructor using a new client network
        /// </summary>
        public GameState(IUserInterface ui, AccountManager accounts, LoginRequest login)
            : this()
        {
            // Same checks as the other constructor, minus the network argument, because this
            // overload creates its own ClientNet.
            if (ui == null)
            {
                throw new ArgumentNullException("ui");
            }
            if (accounts == null)
            {
                throw new ArgumentNullException("accounts");
            }
            if (login == null)
            {
                throw new ArgumentNullException("login");
            }
            _ui = ui;
            _net = new ClientNet();
            _accounts = accounts;
            _login = login;
        }

        /// <summary>
        /// Runs before either public constructor body, so _ui, _net, _accounts and _login are still
        /// null while these components receive their reference to this object.
        /// </summary>
        private GameState()
        {
            _local = new LocalEntities(this);
            _buyables = new ClientBuyables(this);
            _players = new PlayerCollection(this);
            _corporations = new CorporationCollection(this);
            _alliances = new AllianceCollection(this);
            _auctions = new AuctionCollection(this);
            _course = new CourseController(this);
            _casino = new CasinoManager(this);
            _attackCooldown = new TimeComponent(this);
            _moveCooldown = new TimeComponent(this);
            _repairCooldown = new TimeComponent(this);
            _harvestCooldown = new TimeComponent(this);
            _earthJumpTime = new TimeComponent(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows a popup message on the UI
        /// </summary>
        /// <param name="text">Text to show</param>
        /// <param name="canClose">If true, the user can dismiss the message</param>
        public void ShowPopup(string text, bool canClose)
        {
            // Closable popups are also copied into the chat log as a yellow-prefixed alert.
            // Non-closable ones, used for progress text such as "Connecting to server...", are not
            // copied.
            _ui.Show(new PopupWindowEventArgs(this, text, canClose));
            if (canClose)
            {
                ShowAlert("[y]" + text);
            }
        }

        public void ShowAlert(string text)
        {
            // Alerts and events are chat entries with empty sender fields, told apart only by
            // their ChatType.
            _ui.Show(new ChatEventArgs(this, text, string.Empty, string.Empty, ChatType.ALERT));
        }

        public void ShowEvent(string text)
        {
            _ui.Show(new ChatEventArgs(this, text, string.Empty, string.Empty, ChatType.EVENT));
        }

        public void ShowAcceptDecline(string title, string text, INetworkData accept, INetworkData decline)
        {
            _ui.Show(new AcceptDeclineWindowEventArgs(this, title, text, accept, decline));
        }

        public void Play(SoundEffectType sound)
        {
            // The shorter overloads default to a rate of 1 and a delay of 0.
            Play(sound, 1f, 0f);
        }

        public void Play(SoundEffectType sound, float rate)
        {
            Play(sound, rate, 0f);
        }

        /// <summary>
        /// Sound playback goes through the same UI event channel as popups and chat.
        /// </summary>
        public void Play(SoundEffectType sound, float rate, float delay)
        {
            _ui.Show(new SoundEventArgs(this, new EventSoundEffect(sound, rate, delay)));
        }

        /// <summary>
        /// Per-frame driver. The connection check comes first: a dropped link ends the session
        /// before any further commands or timers are processed on stale state.
        /// </summary>
        public void OnUpdate()
        {
            if (!_net.Connected)
            {
                Disconnect("Connection Lost");
                return;
            }
            int ticks = Environment.TickCount;
            // The delta is counted only when it is between 1 and 10000 ms, so a long pause or a
            // TickCount wraparound does not jump the world clock. For example, going from 1000 to
            // 1250 adds 250; if _secondTimeMS was 900 it becomes 1150, drops to 150, and OnSecond
            // fires once.
            int elapsed = ticks - _lastTicks;
            _lastTicks = ticks;
            if (elapsed > 0 && elapsed <= 10000)
            {
                _worldTimeMS += elapsed;
                _secondTimeMS += elapsed;
                // At most one map tick fires per update, so when a large delta pushes the
                // accumulator past 2000 the extra seconds are delivered on later updates.
                if (_secondTimeMS >= 1000)
                {
                    _secondTimeMS -= 1000;
                    _map.OnSecond();
                }
            }
            // Drains every queued command in this one update; each command runs against this state
            // and may call the protected callbacks below (OnLogin, OnMove, OnAttack and others).
            Command command = _net.GetNextCommand();
            while (command != null)
            {
                if (Log.Debug)
                    Log.D(command, "Execute", "");
                command.Execute(this);
                command = _net.GetNextCommand();
            }
            // The keep-alive, attack expiry and course step run after the commands, so they see
            // the state those commands just applied.
            _net.TryDoAlive(this);
            UpdateAttack();
            _course.OnUpdate();
        }

        /// <summary>
        /// Validates the login fields, opens the socket if needed, and sends the login request. A
        /// null key reuses _lastKey; a non-null key replaces it. If the handshake has not yet
        /// supplied an IV, it only shows a waiting popup and returns, so the request is sent by a
        /// later Connect call once the IV exists.
        /// </summary>
        public void Connect(sbyte[] key)
        {
            string deviceId = _login.GetDeviceID();
            string deviceType = _login.GetDeviceType();
            if (key == null)
                key = _lastKey;
            else
                _lastKey = key;

            // The cleaned name is written back into the login request, so the name that gets
            // serialized is the one that passed the 1-to-12 length check.
            _login.Name = Util.Regex(_login.Name, true, true, false);
            if (_login.Name.Length <= 0 || _login.Name.Length > 12)
            {
                OnLoginFailed("Name must be between 1 and 12 letters or numbers!");
                return;
            }
            // The password must be 2 to 64 characters; each failed check goes through
            // OnLoginFailed, which disconnects and shows a closable popup.
            if (_login.Password.Length <= 1 || _login.Password.Length > 64)
            {
                OnLoginFailed("Password must be between 2 and 64 characters!");
                return;
            }
            if (deviceId.Length <= 5)
            {
                OnLoginFailed("Device ID Invalid!\nPlease report error to contact@support.example");
                return;
            }
            if (deviceType.Length <= 5)
            {
                OnLoginFailed("Device Type Invalid!\nPlease report error to contact@support.example");
                return;
            }
            // Connection attempts block the calling thread: one attempt, then up to 50 retries,
            // each passing 5000 as the timeout and sleeping 100 ms after a failure, for at most 51
            // attempts.
            if (!_net.Connected)
            {
                ShowPopup("Connecting to server...", false);
                int attempts = 50;
                Socket socket = SocketHelper.Connect(_login.ServerIP, _login.ServerPort, 5000);
                if (socket == null)
                    Thread.Sleep(100);
                while (socket == null && attempts > 0)
                {
                    attempts--;
                    socket = SocketHelper.Connect(_login.ServerIP, _login.ServerPort, 5000);
                    if (socket == null)
                        Thread.Sleep(100);
                }
                if (socket != null)
                    _net.Connect(socket);
            }
            // Checked again because the retry loop above can end without a socket.
            if (!_net.Connected)
            {
                OnLoginFailed("Connection Failed - No Network Available");
                return;
            }
            if (_net.IV == null)
            {
                ShowPopup("Waiting for handshake...", false);
                return;
            }
            // The login request combines the stored name and password with the handshake IV, the
            // key and the device identifiers.
            ShowPopup(_login.IsNewAccount ? "Creating new account..." : "Logging in...", false);
            INetworkData request = _login.Serialize(_net.IV, key, deviceId, deviceType);
            _net.Send(request);
        }

        /// <summary>
        /// The account is refreshed while the player and ship are still set, because
        /// RefreshMyAccount reads them. The fields are cleared only afterwards, then the network is
        /// closed and the UI told why.
        /// </summary>
        public void Disconnect(string reason)
        {
            IsLoggedIn = false;
            RefreshMyAccount();
            _myAccount = null;
            _myPlayer = null;
            _myShip = null;
            _myLoc = null;
            _net.Disconnect(reason);
            _ui.Show(new DisconnectEventArgs(this, reason));
        }

        /// <summary>
        /// Drops chat types the client may not send and blank text. Messages starting with ':' or
        /// '/' are handled as commands or private messages; only the rest go out as ordinary chat
        /// of the given type.
        /// </summary>
        public void DoChat(string text, ChatType mode)
        {
            if (!CoreExtensions.CanClientSend(mode))
                return;
            text = text.Trim();
            if (string.IsNullOrEmpty(text))
                return;
            if (TryDoChatCommand(text) || TryDoPrivateMessage(text))
                return;
            _net.Send(RequestChat.Create(text, mode));
        }

        /// <summary>
        /// Text starting with ':' or '/' is still taken as a command or private message, and in
        /// that case playerName is not used.
        /// </summary>
        public void DoPrivateChat(string text, string playerName)
        {
            text = text.Trim();
            if (string.IsNullOrEmpty(text))
                return;
            playerName = playerName.Trim();
            if (string.IsNullOrEmpty(playerName))
                return;
            if (TryDoChatCommand(text) || TryDoPrivateMessage(text))
                return;
            _net.Send(RequestChat.CreatePrivate(text, playerName));
        }

        /// <summary>
        /// The BlackDollar balance is checked before anything else for every item. Earth Jump, Corp
        /// Jump and Full Repair are recognised by reference to their PurchaseItem instances and get
        /// their own requests. Other items go through a confirmation window when RequireConfirm is
        /// set, and otherwise are sent directly with an alert.
        /// </summary>
        public void DoPurchase(PurchaseItem item)
        {
            if (item.Cost > Bank.BlackDollars)
            {
                ShowAlert("[y]" + item.Name + " Failed - Requires " + item.Cost.ToString("#,#") + " BlackDollars!");
                return;
            }
            if (item == PurchaseItem.EarthJump)
            {
                // Dereferences the current sector, so this path needs OnMove to have run.
                if (_myLoc.IsSol)
                {
                    ShowAlert("[y]Earth Jump Failed - You're already at Earth!");
                    return;
                }
                ShowAlert("[g]Requesting Earth Jump...");
                _net.Send(RequestEarthJump.Create(false));
                return;
            }
            if (item == PurchaseItem.CorpJump)
            {
                ShowAlert("[g]Requesting Corp Jump...");
                _net.Send(RequestEarthJump.Create(true));
                return;
            }
            if (item == PurchaseItem.FullRepair)
            {
                if (!_repairCooldown.IsFinished)
                {
                    ShowAlert("[y]Repair Failed - Wait " + _repairCooldown.RemainingSecondsString + " seconds!");
                    return;
                }
                // The repair cooldown is set to 3000 before sending, so a second Full Repair
                // during that window is refused on the client without a server round trip.
                _repairCooldown.Set(3000L);
                ShowAlert("[g]Requesting Full Repair...");
                _net.Send(RequestRepairBlackDollar.Create());
                return;
            }
            if (item.RequireConfirm)
            {
                StringBuilder sb = new StringBuilder(200);
                sb.Append("Purchase '");
                sb.Append(item.Name);
                sb.Append("' for ");
                sb.Append(item.Cost.ToString("#,#"));
                sb.Append(" BlackDollars");
                ShowAcceptDecline("Purchase - " + item.Name, sb.ToString(), item.Data, null);
                return;
            }
            ShowAlert("[g]Requesting '" + item.Name + "'...");
            _net.Send(item.Data);
        }

        /// <summary>
        /// Sends a loot request only when the target exists and CanLoot accepts the current ship;
        /// every other case shows the storage alert.
        /// </summary>
        public void DoLoot(CargoEntity target)
        {
            if (target != null && target.CanLoot(_myShip))
            {
                _net.Send(RequestLoot.Create(target));
                return;
            }
            ShowAlert("[y]Loot Failed - Storage is full!");
        }

        /// <summary>
        /// Refuses while the harvest cooldown runs; this method does not start that cooldown
        /// itself.
        /// </summary>
        public void DoHarvest(Asteroid target)
        {
            if (target == null)
                return;
            if (!_harvestCooldown.IsFinished)
            {
                ShowAlert("[y]Harvest Failed - Wait " + _harvestCooldown.RemainingSecondsString + " seconds!");
                return;
            }
            _net.Send(RequestHarvest.Create(target));
        }

        /// <summary>
        /// Grappled targets skip the metal and full-hull checks, so a grappled ship can be repaired
        /// even when it is at full hull or this ship carries no metal.
        /// </summary>
        public void DoRepair(PlayerCombatEntity target)
        {
            if (target == null || !EntityExtensions.CanBeRepaired(target.Type))
            {
                ShowAlert("[y]Repair Failed - Invalid target!");
                return;
            }
            if (!target.Grappled && _myShip.Metals <= 0)
            {
                ShowAlert("[y]Repair Failed - Requires at least 1 Metal!");
                return;
            }
            if (!target.Grappled && target.Hull >= target.MaxHull)
            {
                ShowAlert("[y]Repair Failed - Already fully repaired!");
                return;
            }
            _net.Send(RequestRepairTarget.Create(target));
        }

        /// <summary>
        /// Only confirms that a starport is nearby and that at least one credit is held; the price
        /// is left to the server.
        /// </summary>
        public void DoRepairWith(StarPort starport)
        {
            if (starport == null)
            {
                ShowAlert("[y]Repair Failed - There is no starport nearby!");
                return;
            }
            if (Bank.Credits <= 0)
            {
                ShowAlert("[y]Repair Failed - Requires at least $1 Credit!");
                return;
            }
            _net.Send(RequestRepairStarPort.Create());
        }

        /// <summary>
        /// Acts as a toggle: choosing your own ship or the current target clears the attack
        /// instead. A clear sends a null attack request, updates the local target and plays the off
        /// sound, before any of the checks below.
        /// </summary>
        public void DoAttack(CombatEntity target)
        {
            if (target == _myShip || target == _myAttackTarget)
                target = null;

            if (target == null)
            {
                _net.Send(RequestAttack.Create(null));
                OnAttack(null);
                Play(SoundEffectType.ui_off);
                return;
            }
            // Checks run in a fixed order, and the first that fails shows its alert. The
            // protection rules: planets are shielded by a garrison, defense platform or
            // intradictor; garrisons by a defense platform or intradictor; intradictors by a
            // defense platform. All of these look only at entities in the current sector.
            if (target.ID == GameSettings.EarthEntityID)
            {
                ShowAlert("[y]Why would you want to destroy Earth?! You monster!");
                return;
            }
            if (!EntityExtensions.CanBeAttacked(target.Type))
            {
                ShowAlert("[y]You can't attack that!");
                return;
            }
            if (target.Relation != RelationType.ENEMY)
            {
                ShowAlert("[y]You can only attack hostile targets!");
                return;
            }
            if (_myLoc.Status == SectorStatus.PRE_ENGAGE)
            {
                ShowAlert("[y]Sector Enagement will begin soon!");
                return;
            }
            if (target.Type == EntityType.PLANET && _local.Contains(EntityType.GARRISON))
            {
                ShowAlert("[y]Planet is protected by a Garrison!");
                return;
            }
            if (target.Type == EntityType.PLANET && _local.Contains(EntityType.DEFENSE_PLATFORM))
            {
                ShowAlert("[y]Planet is protected by a Defense Platform!");
                return;
            }
            if (target.Type == EntityType.PLANET && _local.Contains(EntityType.INTRADICTOR))
            {
                ShowAlert("[y]Planet is protected by an Intradictor!");
                return;
            }
            if (target.Type == EntityType.GARRISON && _local.Contains(EntityType.DEFENSE_PLATFORM))
            {
                ShowAlert("[y]Garrison is protected by a Defense Platform!");
                return;
            }
            if (target.Type == EntityType.GARRISON && _local.Contains(EntityType.INTRADICTOR))
            {
                ShowAlert("[y]Garrison is protected by an Intradictor!");
                return;
            }
            if (target.Type == EntityType.INTRADICTOR && _local.Contains(EntityType.DEFENSE_PLATFORM))
            {
                ShowAlert("[y]Intradictor is protected by a Defense Platform!");
                return;
            }
            // The local target is set right away, which also resets the 30-second expiry; the on
            // sound plays only while the attack cooldown is still running.
            _net.Send(RequestAttack.Create(target));
            OnAttack(target);
            if (!_attackCooldown.IsFinished)
                Play(SoundEffectType.ui_on);
        }

        /// <summary>
        /// Toggles like DoAttack: your own ship or the current follow target clears the follow.
        /// Following pauses any plotted course. Entity types that cannot be followed are ignored
        /// with no message.
        /// </summary>
        public void DoFollow(CombatEntity target)
        {
            if (target == _myShip || target == _myFollowTarget)
                target = null;

            if (target == null)
            {
                _net.Send(RequestFollow.Create(null));
                OnFollow(null);
                Play(SoundEffectType.ui_off);
                return;
            }
            if (EntityExtensions.CanBeFollowed(target.Type))
            {
                _net.Send(RequestFollow.Create(target));
                _course.Pause();
                OnFollow(target);
                Play(SoundEffectType.ui_on);
            }
        }

        /// <summary>
        /// The carried amount of that resource is zeroed on the client before the request is sent;
        /// the whole load is developed, and nothing happens when none is carried.
        /// </summary>
        public void DoDevelopment(PlayerCombatEntity target, ResourceType resource)
        {
            if (target == null || !EntityExtensions.CanBeDeveloped(target.Type) || _myShip.GetResourceCount(resource) <= 0)
                return;
            _myShip.SetResourceCount(resource, 0);
            _net.Send(RequestDevelopResources.Create(target.ID, resource));
        }

        /// <summary>
        /// The amount must be between 1 and the current BlackDollar balance; anything else returns
        /// with no message.
        /// </summary>
        public void DoDevelopment(PlayerCombatEntity target, int blackDollars)
        {
            if (target == null || !EntityExtensions.CanBeDeveloped(target.Type) || blackDollars <= 0 || blackDollars > _bank.BlackDollars)
                return;
            _net.Send(RequestDevelopBlackDollars.Create(target.ID, blackDollars));
        }

        /// <summary>
        /// Each amount is clamped to the range 0 to the quantity held. For example, -5 organics
        /// becomes 0, and 40 metals with 25 aboard becomes 25. One combined request is sent only if
        /// at least one amount is still positive.
        /// </summary>
        public void DoResourcesJettison(int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            organics = organics < 0 ? 0 : Math.Min(organics, _myShip.Organics);
            gas = gas < 0 ? 0 : Math.Min(gas, _myShip.Gas);
            metals = metals < 0 ? 0 : Math.Min(metals, _myShip.Metals);
            radioactives = radioactives < 0 ? 0 : Math.Min(radioactives, _myShip.Radioactives);
            darkMatter = darkMatter < 0 ? 0 : Math.Min(darkMatter, _myShip.DarkMatter);
            if (organics > 0 || gas > 0 || metals > 0 || radioactives > 0 || darkMatter > 0)
            {
                _net.Send(RequestJettison.Create((sbyte)organics, (sbyte)gas, (sbyte)metals, (sbyte)radioactives, (sbyte)darkMatter));
            }
        }

        /// <summary>
        /// Uses the same clamping as jettison, but nothing is sent without a target ship.
        /// </summary>
        public void DoResourcesTransfer(Ship target, int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            if (target == null)
                return;
            organics = organics < 0 ? 0 : Math.Min(organics, _myShip.Organics);
            gas = gas < 0 ? 0 : Math.Min(gas, _myShip.Gas);
            metals = metals < 0 ? 0 : Math.Min(metals, _myShip.Metals);
            radioactives = radioactives < 0 ? 0 : Math.Min(radioactives, _myShip.Radioactives);
            darkMatter = darkMatter < 0 ? 0 : Math.Min(darkMatter, _myShip.DarkMatter);
            if (organics > 0 || gas > 0 || metals > 0 || radioactives > 0 || darkMatter > 0)
            {
                _net.Send(RequestTransfer.Create((sbyte)organics, (sbyte)gas, (sbyte)metals, (sbyte)radioactives, (sbyte)darkMatter, target));
            }
        }

        /// <summary>
        /// Sells every resource at its full carried amount through DoResourcesSell, which needs a
        /// starport in the sector.
        /// </summary>
        public void DoResourcesSellAll()
        {
            DoResourcesSell(_myShip.Organics, _myShip.Gas, _myShip.Metals, _myShip.Radioactives, _myShip.DarkMatter);
        }

        /// <summary>
        /// Identical to selling all, except the metal amount passed is 0, so DoResourcesSell skips
        /// metals.
        /// </summary>
        public void DoResourcesSellAllExceptMetals()
        {
            DoResourcesSell(_myShip.Organics, _myShip.Gas, 0, _myShip.Radioactives, _myShip.DarkMatter);
        }

        /// <summary>
        /// Needs a local starport. Amounts are clamped the same way as jettison, then each resource
        /// with a positive amount gets its own sell request.
        /// </summary>
        public void DoResourcesSell(int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            if (_local.StarPort == null)
                return;
            organics = organics < 0 ? 0 : Math.Min(organics, _myShip.Organics);
            gas = gas < 0 ? 0 : Math.Min(gas, _myShip.Gas);
            metals = metals < 0 ? 0 : Math.Min(metals, _myShip.Metals);
            radioactives = radioactives < 0 ? 0 : Math.Min(radioactives, _myShip.Radioactives);
            darkMatter = darkMatter < 0 ? 0 : Math.Min(darkMatter, _myShip.DarkMatter);
            if (organics > 0)
                _net.Send(RequestResourceSell.Create(ResourceType.ORGANIC, (sbyte)organics));
            if (gas > 0)
                _net.Send(RequestResourceSell.Create(ResourceType.GAS, (sbyte)gas));
            if (metals > 0)
                _net.Send(RequestResourceSell.Create(ResourceType.METAL, (sbyte)metals));
            if (radioactives > 0)
                _net.Send(RequestResourceSell.Create(ResourceType.RADIOACTIVE, (sbyte)radioactives));
            if (darkMatter > 0)
                _net.Send(RequestResourceSell.Create(ResourceType.DARKMATTER, (sbyte)darkMatter));
        }

        /// <summary>
        /// Each purchase is clamped to the free space for that resource. With capacity 50 and 30
        /// gas aboard, a request for 40 gas becomes 20. If a resource is already above capacity,
        /// the difference is negative and the positive-amount check skips it.
        /// </summary>
        public void DoResourcesBuy(int organics, int gas, int metals, int radioactives, int darkMatter)
        {
            if (_local.StarPort == null)
                return;
            int capacity = _myShip.ResourceCapacity;
            organics = organics < 0 ? 0 : Math.Min(organics, capacity - _myShip.Organics);
            gas = gas < 0 ? 0 : Math.Min(gas, capacity - _myShip.Gas);
            metals = metals < 0 ? 0 : Math.Min(metals, capacity - _myShip.Metals);
            radioactives = radioactives < 0 ? 0 : Math.Min(radioactives, capacity - _myShip.Radioactives);
            darkMatter = darkMatter < 0 ? 0 : Math.Min(darkMatter, capacity - _myShip.DarkMatter);
            if (organics > 0)
                _net.Send(RequestResourceBuy.Create(ResourceType.ORGANIC, (sbyte)organics));
            if (gas > 0)
                _net.Send(RequestResourceBuy.Create(ResourceType.GAS, (sbyte)gas));
            if (metals > 0)
                _net.Send(RequestResourceBuy.Create(ResourceType.METAL, (sbyte)metals));
            if (radioactives > 0)
                _net.Send(RequestResourceBuy.Create(ResourceType.RADIOACTIVE, (sbyte)radioactives));
            if (darkMatter > 0)
                _net.Send(RequestResourceBuy.Create(ResourceType.DARKMATTER, (sbyte)darkMatter));
        }

        /// <summary>
        /// Only items in the ship's inventory qualify, and NO DROP items are refused. Items flagged
        /// IsOfNote need confirmation; others are jettisoned at once.
        /// </summary>
        public void DoItemJettison(EquipmentItem item)
        {
            if (item == null || !_myShip.Inventory.Contains(item))
                return;
            if (item.NoDrop)
            {
                ShowAlert("Request Failed - Item is NO DROP");
                return;
            }
            INetworkData request = RequestItemJettison.Create(item);
            if (item.IsOfNote)
            {
                StringBuilder sb = new StringBuilder(200);
                sb.Append("Jettison ");
                item.AppendLongName(sb, false, true);
                ShowAcceptDecline("Item - Jettison", sb.ToString(), request, null);
                return;
            }
            _net.Send(request);
        }

        /// <summary>
        /// The item may come from the ship's inventory or the bank. IsOfNote items show the scrap
        /// value for confirmation; others are sold straight away.
        /// </summary>
        public void DoItemSell(StarPort starport, EquipmentItem item)
        {
            if (item == null)
                return;
            if (!_myShip.Inventory.Contains(item) && !_bank.Items.Contains(item))
                return;
            INetworkData request = RequestItemSell.Create(item, starport);
            if (item.IsOfNote)
            {
                StringBuilder sb = new StringBuilder(200);
                item.AppendLongName(sb, false, true);
                sb.Append("\nScrap for $");
                sb.Append(item.StarPortSellValue.ToString("#,0"));
                sb.Append(" Credits");
                ShowAcceptDecline("Item - StarPort - Sell", sb.ToString(), request, null);
                return;
            }
            _net.Send(request);
        }

        /// <summary>
        /// Purchases always need confirmation. The currency picks both the displayed price and the
        /// flag in the request, and any currency other than Credits or BlackDollars does nothing.
        /// </summary>
        public void DoItemBuy(StarPort starport, EquipmentItem item, CurrencyType currency)
        {
            if (item == null || starport == null || !starport.Inventory.Contains(item))
                return;
            StringBuilder sb = new StringBuilder(200);
            item.AppendLongName(sb, false, true);
            INetworkData request;
            switch (currency)
            {
                case CurrencyType.Credits:
                    sb.Append("\nBuy for $");
                    sb.Append(item.ActualCreditValue.ToString("#,0"));
                    sb.Append(" Credits");
                    request = RequestItemBuy.Create(item, starport, false);
                    break;
                case CurrencyType.BlackDollars:
                    sb.Append("\nBuy for ");
                    sb.Append(item.ActualBlackDollarValue.ToString("#,0"));
                    sb.Append(" BlackDollars");
                    request = RequestItemBuy.Create(item, starport, true);
                    break;
                default:
                    return;
            }
            ShowAcceptDecline("Item - StarPort - Buy", sb.ToString(), request, null);
        }

        /// <summary>
        /// The bank's limit comes from ClientBuyables.BankCap, and a full bank is refused before
        /// sending.
        /// </summary>
        public void DoItemToBank(EquipmentItem item)
        {
            if (item == null || !_myShip.Inventory.Contains(item))
                return;
            if (_bank.ItemCount >= _buyables.BankCap)
            {
                ShowAlert("[y]Request Failed - Bank is full!");
                return;
            }
            _net.Send(RequestItemMoveToBank.Create(item));
        }

        /// <summary>
        /// Withdrawals are refused when the ship's inventory has reached
        /// ClientBuyables.InventoryCap.
        /// </summary>
        public void DoItemFromBank(EquipmentItem item)
        {
            if (item == null || !_bank.Items.Contains(item))
                return;
            if (_myShip.Inventory.Count >= _buyables.InventoryCap)
            {
                ShowAlert("[y]Request Failed - Inventory is full!");
                return;
            }
            _net.Send(RequestItemRemoveFromBank.Create(item));
        }

        /// <summary>
        /// NO DROP items are refused with an alert. A missing or non-friendly garrison in the
        /// sector makes the call return with no message.
        /// </summary>
        public void DoItemToGarrison(EquipmentItem item)
        {
            if (item == null || !_myShip.Inventory.Contains(item))
                return;
            if (item.NoDrop)
            {
                ShowAlert("Request Failed - Item is NO DROP");
                return;
            }
            Garrison garrison = _local.Garrison;
            if (garrison == null || garrison.Relation != RelationType.FRIEND)
                return;
            _net.Send(RequestItemMoveToGarrison.Create(item));
        }

        /// <summary>
        /// The item must be in the local friendly garrison's inventory, and the ship needs free
        /// inventory space.
        /// </summary>
        public void DoItemFromGarrison(EquipmentItem item)
        {
            if (item == null)
                return;
            Garrison garrison = _local.Garrison;
            if (garrison == null || garrison.Relation != RelationType.FRIEND || !garrison.Inventory.Contains(item))
                return;
            if (_myShip.Inventory.Count >= _buyables.InventoryCap)
            {
                ShowAlert("[y]Request Failed - Inventory is full!");
                return;
            }
            _net.Send(RequestItemRemoveFromGarrison.Create(item));
        }

        /// <summary>
        /// The item must allow this upgrade type and be held in the bank or the ship.
        /// Deconstruction shows its reward-point value with up to five decimals; every other type
        /// shows its BlackDollar cost. The request is sent only through confirmation.
        /// </summary>
        public void DoItemEngineer(EngineeringType type, EquipmentItem item)
        {
            if (item == null || !item.CanUpgrade(type))
                return;
            if (!Bank.Items.Contains(item) && !_myShip.Inventory.Contains(item))
                return;
            StringBuilder sb = new StringBuilder(200);
            item.AppendLongName(sb, false, true);
            sb.Append("\n");
            sb.Append(CoreExtensions.Name(type));
            sb.Append(" for ");
            if (type == EngineeringType.DECONSTRUCT)
            {
                sb.Append(item.DeconstructRewardPointValue.ToString("#,#.#####"));
                sb.Append(" :REWARD points");
            }
            else
            {
                sb.Append(item.GetEngineeringCost(type).ToString("#,#"));
                sb.Append(" BlackDollars");
            }
            INetworkData request = RequestItemEngineer.Create(item, type);
            ShowAcceptDecline("Item - Engineering - " + CoreExtensions.Name(type), sb.ToString(), request, null);
        }

        /// <summary>
        /// Whatever is equipped in the same slot gets an unequip request first. That request goes
        /// out at once, even when the equip itself then waits on the Bind-On-Equip confirmation.
        /// Items that bind and are not already NO DROP need that confirmation; all others are
        /// equipped immediately with an alert.
        /// </summary>
        public void DoItemEquip(EquipmentItem item)
        {
            if (item == null || !_myShip.Inventory.Contains(item))
                return;
            EquipmentItem equipped = _myShip.GetEquippedItem(item.Type);
            if (equipped != null)
                DoItemUnequip(equipped);
            INetworkData request = RequestItemEquip.Create(item);
            StringBuilder sb = new StringBuilder(200);
            if (item.BindOnEquip && !item.NoDrop)
            {
                sb.Append("[");
                item.AppendName(sb);
                sb.Append("] will Bind-On-Equip\nYou can never DROP, TRADE or SELL bound items!\nReally bind this item to your account?");
                ShowAcceptDecline("WARNING - Bind On Equip", sb.ToString(), request, null);
                return;
            }
            sb.Append("[g]");
            sb.Append("Equipping ");
            item.AppendLongName(sb, true, true);
            sb.Append("...");
            ShowAlert(sb.ToString());
            _net.Send(request);
        }

        /// <summary>
        /// Acts only when the item is the one currently equipped in its slot, compared by
        /// reference.
        /// </summary>
        public void DoItemUnequip(EquipmentItem item)
        {
            if (item == null || _myShip.GetEquippedItem(item.Type) != item)
                return;
            StringBuilder sb = new StringBuilder(200);
            sb.Append("[g]");
            sb.Append("Un-Equipping ");
            item.AppendLongName(sb, true, true);
            sb.Append("...");
            ShowAlert(sb.ToString());
            _net.Send(RequestItemUnequip.Create(item));
        }

        /// <summary>
        /// NULL type or rarity values are rejected before they are used as indices. Each pair is
        /// requested only once per GameState, and the flag is set before sending.
        /// </summary>
        public void DoAuctionRequestPage(ItemType type, ItemRarity rarity)
        {
            if (type == ItemType.NULL || rarity == ItemRarity.NULL)
                return;
            if (_auctionRequestCheck[(int)type, (int)rarity])
                return;
            _auctionRequestCheck[(int)type, (int)rarity] = true;
            if (Log.Debug)
            {
                StringBuilder sb = new StringBuilder(200);
                sb.Append("Requesting all [");
                sb.Append(ItemExtensions.Name(rarity));
                sb.Append(" ");
                sb.Append(ItemExtensions.Name(type));
                sb.Append("] auctions...");
                Log.D(this, "DoAuctionRequestPage", sb.ToString());
            }
            _net.Send(RequestAuctionPage.Create(type, rarity));
        }

        /// <summary>
        /// Uses the auction's NextBid value for the confirmation text; nothing is sent unless
        /// CanBid allows it.
        /// </summary>
        public void DoAuctionBid(ClientAuction auction)
        {
            if (auction == null || !auction.CanBid)
                return;
            StringBuilder sb = new StringBuilder(200);
            auction.AppendName(sb, false);
            sb.Append("\nBid $");
            sb.Append(auction.NextBid.ToString("#,#"));
            sb.Append(" Credits");
            INetworkData request = RequestAuctionBid.Create(auction);
            ShowAcceptDecline("Item - Auction - Bid", sb.ToString(), request, null);
        }

        /// <summary>
        /// CanBuyout decides per currency. Credits and BlackDollars each have their own price line
        /// and request flag, and any other currency does nothing.
        /// </summary>
        public void DoAuctionBuyout(ClientAuction auction, CurrencyType currency)
        {
            if (auction == null || !auction.CanBuyout(currency))
                return;
            INetworkData request;
            StringBuilder sb = new StringBuilder(200);
            auction.AppendName(sb, false);
            switch (currency)
            {
                case CurrencyType.Credits:
                    sb.Append("\nBuyout for $");
                    sb.Append(auction.BuyoutCredits.ToString("#,#"));
                    sb.Append(" Credits");
                    request = RequestAuctionBuyout.Create(auction, false);
                    break;
                case CurrencyType.BlackDollars:
                    sb.Append("\nBuyout for ");
                    sb.Append(auction.BuyoutBlackDollars.ToString("#,#"));
                    sb.Append(" BlackDollars");
                    request = RequestAuctionBuyout.Create(auction, true);
                    break;
                default:
                    return;
            }
            ShowAcceptDecline("Item - Auction - Buyout", sb.ToString(), request, null);
        }

        /// <summary>
        /// Confirms with a reminder that the posting fee is kept.
        /// </summary>
        public void DoAuctionCancel(ClientAuction auction)
        {
            if (auction == null || !auction.CanCancel)
                return;
            StringBuilder sb = new StringBuilder(200);
            auction.AppendName(sb, false);
            sb.Append("\nCancel Auction (You will not recover posting fee)");
            INetworkData request = RequestAuctionCancel.Create(auction);
            ShowAcceptDecline("Item - Auction - Cancel", sb.ToString(), request, null);
        }

        /// <summary>
        /// A buyout of 0 means no buyout. The bid-versus-buyout check runs only when buyout is
        /// non-zero: a bid of 500 with a buyout of 300 is refused, while a bid of 500 with a buyout
        /// of 0 is accepted and shown as "Buyout: NONE". The posting fee must be covered by current
        /// credits.
        /// </summary>
        public void DoAuctionPost(EquipmentItem item, int bid, int buyout)
        {
            if (item == null || !item.CanAuction)
                return;
            if (!_myShip.Inventory.Contains(item) && !Bank.Items.Contains(item))
                return;
            if (item.NoDrop)
            {
                ShowAlert("Request Failed - Item is NO DROP");
                return;
            }
            int postCost = item.AuctionPostCost;
            if (postCost > Bank.Credits)
            {
                ShowAlert("[y]Request Failed - Auction posting fee is $" + postCost.ToString("#,#") + " Credits!");
                return;
            }
            if (buyout != 0 && bid > buyout)
            {
                ShowAlert("[y]Request Failed - Minimum bid may not be higher than the buyout!");
                return;
            }
            StringBuilder sb = new StringBuilder(200);
            item.AppendLongName(sb, false, true);
            sb.Append("\nBid: $");
            sb.Append(bid.ToString("#,0"));
            if (buyout > 0)
            {
                sb.Append(" - Buyout: $");
                sb.Append(buyout.ToString("#,0"));
            }
            else
            {
                sb.Append(" - Buyout: NONE");
            }
            INetworkData request = RequestAuctionSell.Create(item, bid, buyout);
            ShowAcceptDecline("Item - Auction - Sell", sb.ToString(), request, null);
        }

        /// <summary>
        /// Two separate changes. Swapping class needs a different, already-owned ship and a
        /// friendly planet in the sector. The skin change does not depend on the swap: it is stored
        /// on the player at once and sent as an account-variables request whose other fields are 0.
        /// </summary>
        public void DoSwapShips(ShipClass ship, sbyte shipSkin)
        {
            if (ship != _myShip.Class && _ships[ship])
            {
                Planet planet = _local.Planet;
                if (planet != null && planet.Relation == RelationType.FRIEND)
                {
                    StringBuilder sb = new StringBuilder(200);
                    sb.Append("[g]");
                    sb.Append("Changing to the ");
                    sb.Append(EntityExtensions.Name(ship));
                    sb.Append("...");
                    ShowAlert(sb.ToString());
                    _net.Send(RequestSwapShip.Create(ship));
                }
            }
            if (_myPlayer.ShipSkin != shipSkin)
            {
                _myPlayer.ShipSkin = shipSkin;
                _net.Send(RequestSetAccountVariables.Create(shipSkin, 0, 0, 0, 0, 0, 0, 0));
            }
        }

        /// <summary>
        /// Silent version of the checks DoBuyShip performs: not current, not owned, purchasable
        /// with that currency, a friendly and capable planet when required, and enough balance. The
        /// planet-capability check applies only to Credits and BlackDollars.
        /// </summary>
        public bool CanBuyShip(ShipClass ship, CurrencyType currency)
        {
            if (ship == _myShip.Class || _ships[ship] || !EntityExtensions.CanBuy(ship, currency))
                return false;
            if (EntityExtensions.BuyRequiresPlanet(ship, currency))
            {
                Planet planet = _local.Planet;
                if (planet == null || planet.Relation != RelationType.FRIEND)
                    return false;
                if ((currency == CurrencyType.Credits || currency == CurrencyType.BlackDollars) &&
                    !EntityExtensions.CanBuildShip(planet.Class, ship))
                    return false;
            }
            switch (currency)
            {
                case CurrencyType.Credits:
                    return EntityExtensions.CreditCost(ship) <= _bank.Credits;
                case CurrencyType.BlackDollars:
                    return EntityExtensions.BlackDollarCost(ship) <= _bank.BlackDollars;
                case CurrencyType.RewardPoints:
                    return EntityExtensions.RewardPointCost(ship) <= _bank.RewardPoints;
                case CurrencyType.CombatPoints:
                    return EntityExtensions.CombatPointCost(ship) <= _bank.CombatPoints;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs the same checks as CanBuyShip but explains each refusal in a closable popup. An
        /// affordable purchase then goes to a confirmation window.
        /// </summary>
        public void DoBuyShip(ShipClass ship, CurrencyType currency)
        {
            if (ship == _myShip.Class || _ships[ship])
                return;
            string shipName = EntityExtensions.Name(ship);
            if (!EntityExtensions.CanBuy(ship, currency))
            {
                string message = "The " + shipName + " can not be purchased with " + CoreExtensions.Name(currency) + "!";
                switch (currency)
                {
                    case CurrencyType.RewardPoints:
                        message += "\nType :REWARD in chat for details!";
                        break;
                    case CurrencyType.CombatPoints:
                        message += "\nType :COMBAT in chat for details!";
                        break;
                }
                ShowPopup(message, true);
                return;
            }
            if (EntityExtensions.BuyRequiresPlanet(ship, currency))
            {
                Planet planet = _local.Planet;
                if (planet == null || planet.Relation != RelationType.FRIEND)
                {
                    ShowPopup("You may only do that at a friendly planet!", true);
                    return;
                }
                if ((currency == CurrencyType.Credits || currency == CurrencyType.BlackDollars) &&
                    !EntityExtensions.CanBuildShip(planet.Class, ship))
                {
                    ShowPopup("This planet is not advanced enough to build that!", true);
                    return;
                }
            }
            // The integer cost is compared with a float balance. The shortfall message gives "You
            // don't have any!" for a zero or negative balance, otherwise the held amount with up
            // to two decimals.
            int cost = EntityExtensions.GetCost(ship, currency);
            float balance = _bank[currency];
            if (cost > balance)
            {
                StringBuilder sbCost = new StringBuilder();
                sbCost.Append("The ");
                sbCost.Append(shipName);
                sbCost.Append(" costs ");
                if (currency == CurrencyType.Credits)
                    sbCost.Append("$");
                sbCost.Append(cost.ToString("#,0"));
                sbCost.Append(" ");
                sbCost.Append(CoreExtensions.Name(currency));
                if (balance <= 0f)
                {
                    sbCost.Append("!\nYou don't have any!");
                }
                else
                {
                    sbCost.Append("!\nYou only have ");
                    if (currency == CurrencyType.Credits)
                        sbCost.Append("$");
                    sbCost.Append(balance.ToString("#,0.##"));
                    sbCost.Append("...");
                }
                switch (currency)
                {
                    case CurrencyType.BlackDollars:
                        sbCost.Append("\nYou may buy more with the BlackDollar button!");
                        break;
                    case CurrencyType.RewardPoints:
                        sbCost.Append("\nType :REWARD in chat for details!");
                        break;
                    case CurrencyType.CombatPoints:
                        sbCost.Append("\nType :COMBAT in chat for details!");
                        break;
                }
                ShowPopup(sbCost.ToString(), true);
                return;
            }
            INetworkData request;
            StringBuilder sb = new StringBuilder(200);
            switch (currency)
            {
                case CurrencyType.Credits:
                    request = RequestBuyShip.Create(ship, false);
                    sb.Append("Unlock the ");
                    sb.Append(shipName);
                    sb.Append(" for $");
                    sb.Append(EntityExtensions.CreditCost(ship).ToString("#,0"));
                    sb.Append(" Credits");
                    break;
                // The three Wyrd ships are bought through their PurchaseItem requests; every other
                // ship bought with BlackDollars uses RequestBuyShip with the BlackDollar flag.
                case CurrencyType.BlackDollars:
                    switch (ship)
                    {
                        case ShipClass.WyrdInvader:
                            request = PurchaseItem.WyrdInvader.Data;
                            break;
                        case ShipClass.WyrdAssassin:
                            request = PurchaseItem.WyrdAssassin.Data;
                            break;
                        case ShipClass.WyrdReaper:
                            request = PurchaseItem.WyrdReaper.Data;
                            break;
                        default:
                            request = RequestBuyShip.Create(ship, true);
                            break;
                    }
                    sb.Append("Unlock the ");
                    sb.Append(shipName);
                    sb.Append(" for ");
                    sb.Append(EntityExtensions.BlackDollarCost(ship).ToString("#,0"));
                    sb.Append(" BlackDollars");
                    break;
                // Reward and combat point unlocks are sent as a ":UNLOCK" sector-chat command with
                // the player name and the ship name with spaces removed, so a ship named "A B" is
                // sent as "AB".
                case CurrencyType.RewardPoints:
                    request = RequestChat.Create(":UNLOCK " + _myPlayer.Name + " " + shipName.Replace(" ", ""), ChatType.SECTOR);
                    sb.Append("Unlock the ");
                    sb.Append(shipName);
                    sb.Append(" for ");
                    sb.Append(EntityExtensions.RewardPointCost(ship).ToString("#,0.0"));
                    sb.Append(" :REWARD Points");
                    break;
                case CurrencyType.CombatPoints:
                    request = RequestChat.Create(":UNLOCK " + _myPlayer.Name + " " + shipName.Replace(" ", ""), ChatType.SECTOR);
                    sb.Append("Unlock the ");
                    sb.Append(shipName);
                    sb.Append(" for ");
                    sb.Append(EntityExtensions.CombatPointCost(ship).ToString("#,0"));
                    sb.Append(" :COMBAT Points");
                    break;
                default:
                    return;
            }
            ShowAcceptDecline("Ship - Unlock - " + shipName, sb.ToString(), request, null);
        }

        /// <summary>
        /// Ignores a missing garrison or a technology already held. Only the leader of the
        /// garrison's own corporation may research. The new set is built on a copy, so the check
        /// that PointsUsed stays within the garrison level does not change the garrison itself.
        /// </summary>
        public void DoResearch(TechnologyType type)
        {
            Garrison garrison = _local.Garrison;
            if (garrison == null || garrison.Tech[type])
                return;
            if (!_myPlayer.IsCorpLeader || garrison.Corporation != _myPlayer.MyCorporation)
            {
                ShowPopup("Only the corporate leader can research new technology!", true);
                return;
            }
            Technology tech = new Technology();
            tech.Set(garrison.Tech);
            tech[type] = true;
            if (tech.PointsUsed > garrison.Level)
            {
                ShowPopup("Increase Garrison rank to support more technology!", true);
                return;
            }
            INetworkData request = RequestSetTechnology.Create(tech);
            ShowAcceptDecline("Corporation - Garrison - Technology", "Research Technology: " + CoreExtensions.Name(type), request, null);
        }

        /// <summary>
        /// Needs no current corporation and at least 1,000,000 credits. Runs of spaces are
        /// collapsed repeatedly, so three spaces become two and then one, before cleaning and
        /// trimming. The name is cut to CorpNameMAX and must reach CorpNameMIN. The uniqueness
        /// check only covers corporations this client knows of.
        /// </summary>
        public void DoCorpCreate(string name)
        {
            if (_myPlayer.MyCorporation != null)
            {
                ShowPopup("You are already in a Corporation!", true);
                return;
            }
            if (_bank.Credits < 1000000)
            {
                ShowPopup("Corporations cost $1,000,000 Credits to create!", true);
                return;
            }
            while (name.Contains("  "))
                name = name.Replace("  ", " ");
            name = Util.Regex(name.Trim(), true, true, true);
            if (name.Length > GameSettings.CorpNameMAX)
                name = name.Substring(0, GameSettings.CorpNameMAX);
            if (name.Length < GameSettings.CorpNameMIN)
            {
                ShowPopup("'" + name + "' is too short! (3 letters minimum)", true);
                return;
            }
            if (Corporations.Get(name) != null)
            {
                ShowPopup("'" + name + "' is already taken!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":CREATE " + name, ChatType.SECTOR);
            ShowAcceptDecline("Corporation - Create", "Create '" + name + "' for $1,000,000 Credits", request, null);
        }

        /// <summary>
        /// Cleans and checks the name the same way as creation; only a corporation leader may
        /// rename.
        /// </summary>
        public void DoCorpRename(string name)
        {
            if (!_myPlayer.IsCorpLeader)
            {
                ShowPopup("You are not the leader of a Corporation!", true);
                return;
            }
            while (name.Contains("  "))
                name = name.Replace("  ", " ");
            name = Util.Regex(name.Trim(), true, true, true);
            if (name.Length > GameSettings.CorpNameMAX)
                name = name.Substring(0, GameSettings.CorpNameMAX);
            if (name.Length < GameSettings.CorpNameMIN)
            {
                ShowPopup("'" + name + "' is too short! (3 letters minimum)", true);
                return;
            }
            if (Corporations.Get(name) != null)
            {
                ShowPopup("'" + name + "' is already taken!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":RENAME " + name, ChatType.SECTOR);
            ShowAcceptDecline("Corporation - Rename", "Rename Corporation to '" + name + "'\nCost: 1,000 BlackDollars (1st rename free)", request, null);
        }

        /// <summary>
        /// Sends ":LEAVE CONFIRM" as sector chat, after confirmation.
        /// </summary>
        public void DoCorpLeave()
        {
            if (_myPlayer.MyCorporation == null)
            {
                ShowPopup("You are not in a Corporation!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":LEAVE CONFIRM", ChatType.SECTOR);
            ShowAcceptDecline("Corporation - Leave", "Abandon '" + _myPlayer.MyCorporation.Name + "' Corporation", request, null);
        }

        /// <summary>
        /// Non-positive amounts are ignored. The balance is checked locally for Credits and
        /// BlackDollars, and any other currency does nothing.
        /// </summary>
        public void DoCorpDeposit(CurrencyType currency, int amt)
        {
            if (amt <= 0)
                return;
            if (_myPlayer.MyCorporation == null)
            {
                ShowPopup("You are not in a Corporation!", true);
                return;
            }
            switch (currency)
            {
                case CurrencyType.Credits:
                    if (_bank.Credits >= amt)
                    {
                        INetworkData request = RequestChat.Create(":DEPOSITCREDIT " + amt, ChatType.SECTOR);
                        ShowAcceptDecline("Corporation - Bank - Deposit", "Deposit $" + amt.ToString("#,0") + " Credits", request, null);
                        return;
                    }
                    ShowPopup("Deposit Failed - You do not have $" + amt.ToString("#,0") + " Credits!", true);
                    return;
                case CurrencyType.BlackDollars:
                    if (_bank.BlackDollars >= amt)
                    {
                        INetworkData request = RequestChat.Create(":DEPOSITBD " + amt, ChatType.SECTOR);
                        ShowAcceptDecline("Corporation - Bank - Deposit", "Deposit " + amt.ToString("#,0") + " BlackDollars", request, null);
                        return;
                    }
                    ShowPopup("Deposit Failed - You do not have " + amt.ToString("#,0") + " BlackDollars!", true);
                    return;
            }
        }

        /// <summary>
        /// Unlike deposits there is no local balance check, because the corporation's funds are
        /// left to the server.
        /// </summary>
        public void DoCorpWithdraw(CurrencyType currency, int amt)
        {
            if (amt <= 0)
                return;
            if (_myPlayer.MyCorporation == null)
            {
                ShowPopup("You are not in a Corporation!", true);
                return;
            }
            switch (currency)
            {
                case CurrencyType.Credits:
                {
                    INetworkData request = RequestChat.Create(":WITHDRAWCREDIT " + amt, ChatType.SECTOR);
                    ShowAcceptDecline("Corporation - Bank - Withdraw", "Withdraw $" + amt.ToString("#,0") + " Credits", request, null);
                    return;
                }
                case CurrencyType.BlackDollars:
                {
                    INetworkData request = RequestChat.Create(":WITHDRAWBD " + amt, ChatType.SECTOR);
                    ShowAcceptDecline("Corporation - Bank - Withdraw", "Withdraw " + amt.ToString("#,0") + " BlackDollars", request, null);
                    return;
                }
            }
        }

        /// <summary>
        /// The name is cleaned before use. A player unknown to this client is still invited by the
        /// typed name; a known player already in a corporation is refused.
        /// </summary>
        public void DoCorpInvite(string playerName)
        {
            playerName = Util.Regex(playerName.Trim(), true, true, true);
            if (_myPlayer.MyCorporation == null)
            {
                ShowPopup("You are not in a Corporation!", true);
                return;
            }
            if (!CoreExtensions.CanInvite(_myPlayer.Rank))
            {
                ShowPopup("You are not high enough rank to send invites!", true);
                return;
            }
            ClientPlayer player = _players.Get(playerName);
            if (player != null && player.MyCorporation != null)
            {
                ShowPopup(player.Name + " is already in a Corporation!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":INVITE " + playerName, ChatType.SECTOR);
            ShowAcceptDecline("Corporation - Member - Invite", "Invite " + (player == null ? playerName : player.Name) + " to " + _myPlayer.MyCorporation.Name, request, null);
        }

        /// <summary>
        /// Kicking needs a rank that CanKick allows and either yourself as the target or a target
        /// of strictly lower rank, so kicking yourself passes this check.
        /// </summary>
        public void DoCorpKick(ClientPlayer target)
        {
            if (target == null)
                return;
            if (_myPlayer.MyCorporation == null || target.MyCorporation != _myPlayer.MyCorporation)
            {
                ShowPopup("You are not in " + target.Name + "'s Corporation!", true);
                return;
            }
            if (CoreExtensions.CanKick(_myPlayer.Rank) && (_myPlayer == target || target.Rank < _myPlayer.Rank))
            {
                INetworkData request = RequestChat.Create(":KICK " + target.Name, ChatType.SECTOR);
                ShowAcceptDecline("Corporation - Member - Kick", "Kick " + target.Name, request, null);
                return;
            }
            ShowPopup("You are not high enough rank to kick " + target.Name + "!", true);
        }

        /// <summary>
        /// Recruit is the floor, so targets at or below it are refused. The confirmation names the
        /// rank one below the target's current rank.
        /// </summary>
        public void DoCorpDemote(ClientPlayer target)
        {
            if (target == null)
                return;
            if (_myPlayer.MyCorporation == null || target.MyCorporation != _myPlayer.MyCorporation)
            {
                ShowPopup("You are not in " + target.Name + "'s Corporation!", true);
                return;
            }
            if (target.Rank <= CorpRankType.Recruit)
            {
                ShowPopup(target.Name + " cannot be demoted further!", true);
                return;
            }
            if (CoreExtensions.CanDemote(_myPlayer.Rank) && (_myPlayer == target || target.Rank < _myPlayer.Rank))
            {
                INetworkData request = RequestChat.Create(":DEMOTE " + target.Name, ChatType.SECTOR);
                ShowAcceptDecline("Corporation - Member - Demote", "Demote " + target.Name + " to " + CoreExtensions.Name(target.Rank - 1), request, null);
                return;
            }
            ShowPopup("You are not high enough rank to demote " + target.Name + "!", true);
        }

        /// <summary>
        /// A leader may promote anyone below Leader. Other members need CanPromote and a target of
        /// strictly lower rank. The confirmation names the rank one above the target's current
        /// rank.
        /// </summary>
        public void DoCorpPromote(ClientPlayer target)
        {
            if (target == null)
                return;
            if (_myPlayer.MyCorporation == null || target.MyCorporation != _myPlayer.MyCorporation)
            {
                ShowPopup("You are not in " + target.Name + "'s Corporation!", true);
                return;
            }
            if (target.Rank >= CorpRankType.Leader)
            {
                ShowPopup(target.Name + " cannot be promoted further!", true);
                return;
            }
            if (_myPlayer.Rank >= CorpRankType.Leader || (CoreExtensions.CanPromote(_myPlayer.Rank) && target.Rank < _myPlayer.Rank))
            {
                INetworkData request = RequestChat.Create(":PROMOTE " + target.Name, ChatType.SECTOR);
                ShowAcceptDecline("Corporation - Member - Promote", "Promote " + target.Name + " to " + CoreExtensions.Name(target.Rank + 1), request, null);
                return;
            }
            ShowPopup("You are not high enough rank to promote " + target.Name + "!", true);
        }

        /// <summary>
        /// Cost is 25,000 credits plus 25,000 per garrison rank, so rank 3 costs 100,000. The
        /// garrison is deployed to the current sector.
        /// </summary>
        public void DoCorpDeployGarrison()
        {
            if (!_myPlayer.IsCorpLeader)
            {
                ShowPopup("You are not the leader of a Corporation!", true);
                return;
            }
            if (_myPlayer.MyCorporation.Location != null)
            {
                ShowPopup("Garrison already deployed in " + _myPlayer.MyCorporation.Location + "!", true);
                return;
            }
            int cost = 25000 + 25000 * _myPlayer.MyCorporation.GarrisonRank;
            if (cost > _bank.Credits)
            {
                ShowPopup("Deploy Garrison requires $25,000 Credits per rank! ($" + cost.ToString("#,0") + ")", true);
                return;
            }
            INetworkData request = RequestChat.Create(":DEPLOYGARRISON CONFIRM", ChatType.SECTOR);
            ShowAcceptDecline("Corporation - Garrison - Deploy", "Deploy Garrison to " + _myLoc + " for $" + cost.ToString("#,0") + " Credits", request, null);
        }

        /// <summary>
        /// Needs a deployed garrison, and the confirmation notes that deployment costs are not
        /// refunded.
        /// </summary>
        public void DoCorpRecallGarrison()
        {
            if (!_myPlayer.IsCorpLeader)
            {
                ShowPopup("You are not the leader of a Corporation!", true);
                return;
            }
            if (_myPlayer.MyCorporation.Location == null)
            {
                ShowPopup("Garrison is not deployed!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":RECALLGARRISON CONFIRM", ChatType.SECTOR);
            ShowAcceptDecline("Corporation - Garrison - Recall", "Recall Garrison from " + _myPlayer.MyCorporation.Location + "\n(You will not recover deployment costs)", request, null);
        }

        /// <summary>
        /// Setting the current color again does nothing. A change is offered only with at least
        /// 1,000 BlackDollars; otherwise a popup gives the price.
        /// </summary>
        public void DoCorpSetShipColor(byte value)
        {
            if (!_myPlayer.IsCorpLeader)
            {
                ShowPopup("You are not the leader of a Corporation!", true);
                return;
            }
            if (_myPlayer.MyCorporation.ShipColor == value)
                return;
            INetworkData request = RequestSetCorpShipColor.Create((sbyte)value);
            if (_bank.BlackDollars >= 1000)
            {
                ShowAcceptDecline("Corporation - Ship Color", "Set Ship Color (#" + value + ")\nCost: 1,000 BlackDollars", request, null);
                return;
            }
            ShowPopup("Ship color change requires 1,000 BlackDollars", true);
        }

        /// <summary>
        /// Only a corporation leader whose corporation has no alliance, and who holds at least
        /// 10,000,000 credits, may create one.
        /// </summary>
        public void DoAllianceCreate()
        {
            if (!_myPlayer.IsCorpLeader)
            {
                ShowPopup("You are not the leader of a Corporation!", true);
                return;
            }
            if (_myPlayer.MyCorporation.Alliance != null)
            {
                ShowPopup("Your Corporation is already in an Alliance!", true);
                return;
            }
            if (_bank.Credits < 10000000)
            {
                ShowPopup("Alliances cost $10,000,000 Credits to create!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":ALLIANCECREATE", ChatType.SECTOR);
            ShowAcceptDecline("Alliance - Create", "Create Alliance for $10,000,000 Credits", request, null);
        }

        public void DoAllianceLeave()
        {
            if (!_myPlayer.IsCorpLeader)
            {
                ShowPopup("You are not the leader of a Corporation!", true);
                return;
            }
            if (_myPlayer.MyCorporation.Alliance == null)
            {
                ShowPopup("Your Corporation is not in an Alliance!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":ALLIANCELEAVE CONFIRM", ChatType.SECTOR);
            ShowAcceptDecline("Alliance - Leave", "Abandon your Corporation's Alliance", request, null);
        }

        /// <summary>
        /// The alliance leader may hand control only to a corporation in their own alliance.
        /// </summary>
        public void DoAllianceLeader(ClientCorporation corp)
        {
            if (corp == null)
                return;
            if (!_myPlayer.IsAllianceLeader)
            {
                ShowPopup("You are not the leader of an Alliance!", true);
                return;
            }
            if (corp.Alliance != _myPlayer.MyAlliance)
            {
                ShowPopup(corp.Name + " is not in your Alliance!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":ALLIANCELEADER " + corp.Name, ChatType.SECTOR);
            ShowAcceptDecline("Alliance - Member - Leadership", "Give up control of your Alliance to " + corp.Name, request, null);
        }

        /// <summary>
        /// Only corporations not already in an alliance can be invited.
        /// </summary>
        public void DoAllianceInvite(ClientCorporation corp)
        {
            if (corp == null)
                return;
            if (!_myPlayer.IsAllianceLeader)
            {
                ShowPopup("You are not the leader of an Alliance!", true);
                return;
            }
            if (corp.Alliance != null)
            {
                ShowPopup(corp.Name + " is already in another Alliance!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":ALLIANCEINVITE " + corp.Name, ChatType.SECTOR);
            ShowAcceptDecline("Alliance - Member - Invite", "Invite " + corp.Name + " to your Alliance", request, null);
        }

        public void DoAllianceKick(ClientCorporation corp)
        {
            if (corp == null)
                return;
            if (!_myPlayer.IsAllianceLeader)
            {
                ShowPopup("You are not the leader of an Alliance!", true);
                return;
            }
            if (corp.Alliance != _myPlayer.MyAlliance)
            {
                ShowPopup(corp.Name + " is not in your Alliance!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":ALLIANCEKICK " + corp.Name, ChatType.SECTOR);
            ShowAcceptDecline("Alliance - Member - Kick", "Kick " + corp.Name + " from your Alliance", request, null);
        }

        /// <summary>
        /// Cost is 50,000 credits plus 50,000 times the numeric value of the alliance's planet
        /// class, so a value of 2 costs 150,000. The planet is deployed to the current sector.
        /// </summary>
        public void DoAllianceDeployPlanet()
        {
            if (!_myPlayer.IsAllianceLeader)
            {
                ShowPopup("You are not the leader of an Alliance!", true);
                return;
            }
            if (_myPlayer.MyAlliance.Location != null)
            {
                ShowPopup("Planet already deployed in " + _myPlayer.MyAlliance.Location + "!", true);
                return;
            }
            int cost = 50000 + 50000 * (int)_myPlayer.MyAlliance.Planet;
            if (cost > _bank.Credits)
            {
                ShowPopup("Deploy Planet requires $50,000 Credits per class! ($" + cost.ToString("#,0") + ")", true);
                return;
            }
            INetworkData request = RequestChat.Create(":DEPLOYPLANET CONFIRM", ChatType.SECTOR);
            ShowAcceptDecline("Alliance - Planet - Deploy", "Deploy Planet to " + _myLoc + " for $" + cost.ToString("#,0") + " Credits", request, null);
        }

        /// <summary>
        /// Needs a deployed planet, and the confirmation notes that deployment costs are not
        /// refunded.
        /// </summary>
        public void DoAllianceRecallPlanet()
        {
            if (!_myPlayer.IsAllianceLeader)
            {
                ShowPopup("You are not the leader of an Alliance!", true);
                return;
            }
            if (_myPlayer.MyAlliance.Location == null)
            {
                ShowPopup("Planet is not deployed!", true);
                return;
            }
            INetworkData request = RequestChat.Create(":RECALLPLANET CONFIRM", ChatType.SECTOR);
            ShowAcceptDecline("Alliance - Planet - Recall", "Recall Planet from " + _myPlayer.MyAlliance.Location + "\n(You will not recover deployment costs)", request, null);
        }

        /// <summary>
        /// The three inventory overloads all send the entity's ID and do nothing for null.
        /// </summary>
        public void DoRequestInventory(Ship ship)
        {
            if (ship != null)
                _net.Send(RequestInventory.Create(ship.ID));
        }

        public void DoRequestInventory(StarPort starport)
        {
            if (starport != null)
                _net.Send(RequestInventory.Create(starport.ID));
        }

        public void DoRequestInventory(Garrison garrison)
        {
            if (garrison != null)
                _net.Send(RequestInventory.Create(garrison.ID));
        }

        /// <summary>
        /// Requests the player's stats by ID; null is ignored.
        /// </summary>
        public void DoRequestStats(ClientPlayer player)
        {
            if (player != null)
                _net.Send(RequestPlayerStats.Create(player.ID));
        }

        #endregion

        #region Events

        /// <summary>
        /// Records a private-message partner for reply cycling. Blank names and the player's own
        /// name are ignored. An existing entry is removed regardless of case and the new spelling
        /// is put first, so adding "b" to [A, B] gives [b, A]. The cursor resets so the next reply
        /// targets this name, and the list is capped at 10 by dropping the oldest.
        /// </summary>
        protected internal void AddReply(string name)
        {
            name = name.Trim();
            if (string.IsNullOrEmpty(name) || _myPlayer == null || _myPlayer.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            _lastPrivateIndex = -1;
            _lastPrivates.RemoveAll(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
            _lastPrivates.Insert(0, name);
            if (_lastPrivates.Count > 10)
                _lastPrivates.RemoveAt(_lastPrivates.Count - 1);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Drops the attack target once 30000 ms of world time pass without SetLastAttackTime or
        /// OnAttack refreshing it; clearing goes through OnAttack so the UI is told.
        /// </summary>
        private void UpdateAttack()
        {
            if (_myAttackTarget != null)
            {
                if (_worldTimeMS - _lastAttackTimeMS >= 30000)
                {
                    OnAttack(null);
                }
            }
        }

        /// <summary>
        /// Any text starting with ':' counts as handled, even when there are no account settings
        /// and nothing is done. ":friend" and ":ignore" (any case) switch the name after the first
        /// space on or off in the local social lists. Every other ':' command goes to the server as
        /// sector chat, the same path the corporation and alliance methods use.
        /// </summary>
        private bool TryDoChatCommand(string text)
        {
            if (text.StartsWith(":"))
            {
                AccountSettings settings = MySettings;
                if (settings != null)
                {
                    if (text.ToLower().StartsWith(":friend"))
                    {
                        int index = text.IndexOf(" ", StringComparison.OrdinalIgnoreCase);
                        string targetName = text.Substring(index + 1).Trim();
                        if (!string.IsNullOrEmpty(targetName))
                        {
                            if (settings.Social.IsFriend(targetName))
                            {
                                settings.Social.RemoveFriend(targetName);
                                ShowAlert("[b]No longer friending '" + targetName + "'");
                            }
                            else
                            {
                                settings.Social.AddFriend(targetName);
                                ShowAlert("[b]Friending '" + targetName + "'");
                            }
                        }
                    }
                    else if (text.ToLower().StartsWith(":ignore"))
                    {
                        int index = text.IndexOf(" ", StringComparison.OrdinalIgnoreCase);
                        string targetName = text.Substring(index + 1).Trim();
                        if (!string.IsNullOrEmpty(targetName))
                        {
                            if (settings.Social.IsIgnore(targetName))
                            {
                                settings.Social.RemoveIgnore(targetName);
                                ShowAlert("[r]No longer ignoring '" + targetName + "'");
                            }
                            else
                            {
                                settings.Social.AddIgnore(targetName);
                                ShowAlert("[r]Ignoring '" + targetName + "'");
                            }
                        }
                    }
                    else
                    {
                        _net.Send(RequestChat.Create(text, ChatType.SECTOR));
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses "/name message". For "/Bob hi there" the first space is at index 4, so the target
        /// is "Bob" and the message "hi there". Text with no space, or with an empty name or
        /// message, is swallowed: this still returns true, so it is never sent as ordinary chat.
        /// </summary>
        private bool TryDoPrivateMessage(string text)
        {
            if (text.StartsWith("/"))
            {
                int index = text.IndexOf(" ", StringComparison.OrdinalIgnoreCase);
                if (index >= 1)
                {
                    string msg = text.Substring(index + 1).Trim();
                    string target = text.Substring(1, index - 1).Trim();
                    if (msg.Length > 0 && target.Length > 0)
                    {
                        _net.Send(RequestChat.CreatePrivate(msg, target));
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Disconnects first, then shows the reason in a closable popup, which also copies it to
        /// chat.
        /// </summary>
        protected internal void OnLoginFailed(string text)
        {
            Disconnect(text);
            ShowPopup(text, true);
        }

        /// <summary>
        /// Order matters here. Success must be set before RefreshMyAccount, which does nothing
        /// until it is, and the account must exist before IsLoggedIn and the UI event expose the
        /// session. The tutorial flag is cleared before it is shown, so it appears only once.
        /// </summary>
        protected internal void OnLogin(ClientPlayer myPlayer, Ship myShip)
        {
            _myPlayer = myPlayer;
            _myShip = myShip;
            _login.Success = true;
            RefreshMyAccount();
            IsLoggedIn = true;
            _ui.Show(new LoginSuccessEventArgs(this, _myPlayer, _myShip));
            if (_accounts.System.ShowTutorial)
            {
                _accounts.System.ShowTutorial = false;
                _ui.Show(new ShowUrlEventArgs(this, "http://www.game.example/tib/tutorial.php?mobile=1", false));
            }
        }

        /// <summary>
        /// Entering a sector clears the grappled flag on every combat entity in the new entity list
        /// and on this ship. Both the old and the new sector are told they changed. Only then are
        /// the current sector and local entity list replaced and the UI notified. myLoc must not be
        /// null.
        /// </summary>
        protected internal void OnMove(Sector myLoc, List<Entity> entities)
        {
            foreach (CombatEntity entity in entities.OfType<CombatEntity>())
            {
                entity.Grappled = false;
            }
            _myShip.Grappled = false;
            if (_myLoc != null)
            {
                _myLoc.OnChanged();
            }
            myLoc.OnChanged();
            _myLoc = myLoc;
            _local.Set(entities);
            _ui.Show(new LocationChangedEventArgs(this, myLoc, entities));
        }

        /// <summary>
        /// Every target change, including clearing, restarts the 30-second expiry window that
        /// UpdateAttack checks.
        /// </summary>
        protected internal void OnAttack(CombatEntity target)
        {
            SetLastAttackTime();
            _myAttackTarget = target;
            _ui.Show(new AttackTargetChangedEventArgs(this, target));
        }

        protected internal void OnFollow(CombatEntity target)
        {
            _myFollowTarget = target;
            _ui.Show(new FollowTargetChangedEventArgs(this, target));
        }

        /// <summary>
        /// Lets command handlers keep the current attack target alive by stamping the present world
        /// time.
        /// </summary>
        protected internal void SetLastAttackTime()
        {
            _lastAttackTimeMS = _worldTimeMS;
        }

        /// <summary>
        /// Does nothing before a successful login. The password is stored with the account only
        /// when RememberPassword is on, and otherwise an empty string is passed.
        /// </summary>
        private void RefreshMyAccount()
        {
            if (!_login.Success)
                return;

            string password = _accounts.System.RememberPassword ? _login.Password : string.Empty;
            _myAccount = _accounts.Refresh(_myPlayer, _myShip, password, _login.ServerID);
        }

        #endregion
    }
}
