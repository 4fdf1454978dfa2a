// Part of the stand-in for the game's server (see Program.cs and the README): not a rebuild of it.

using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Items;
using TheInfiniteBlack.Library.Network;

namespace GameServer
{
    /// <summary>
    /// One connected client, run on its own thread: sends the handshake, then reads framed
    /// requests, prints a line for each and answers the few it knows.
    /// </summary>
    public class ClientSession
    {
        // Command ids, server to client, as ClientNet's command switch reads them.
        private const sbyte CmdHandshake = 1;
        private const sbyte CmdAlive = 2;
        private const sbyte CmdShowNotice = 3;
        private const sbyte CmdShowChatMessage = 4;
        private const sbyte CmdLoginSuccess = 5;
        private const sbyte CmdSetLocation = 6;
        private const sbyte CmdSetPlayer = 21;
        private const sbyte CmdSetSector = 24;
        private const sbyte CmdSetBank = 25;
        private const sbyte CmdSetBuyables = 26;
        private const sbyte CmdSetShipBank = 27;

        // Request ids, client to server, as the library's Request classes write them, that get an answer.
        private const sbyte ReqLogin = -67;
        private const sbyte ReqAlive = -1;
        private const sbyte ReqChat = -2;
        private const sbyte ReqMove = -3;

        private const sbyte ServerVersion = 86;
        private const int IVLength = 16;

        /// <summary>The made-up map is MapSize by MapSize normal sectors; the ship starts in the middle.</summary>
        private const int MapSize = 10;

        /// <summary>Sector offsets by Direction value: NW, N, NE, E, SE, S, SW, W.</summary>
        private static readonly int[] _dx = new int[8];
        private static readonly int[] _dy = new int[8];

        private readonly TcpClient _client;
        private readonly byte[] _key;
        private readonly int _number;
        private readonly byte[] _iv = new byte[IVLength];
        private NetworkStream _stream;

        private readonly int _playerId;
        private readonly int _shipId;
        private string _name = "?";
        private int _x = MapSize / 2;
        private int _y = MapSize / 2;

        static ClientSession()
        {
            SetOffset(Direction.NW, -1, -1);
            SetOffset(Direction.N, 0, -1);
            SetOffset(Direction.NE, 1, -1);
            SetOffset(Direction.E, 1, 0);
            SetOffset(Direction.SE, 1, 1);
            SetOffset(Direction.S, 0, 1);
            SetOffset(Direction.SW, -1, 1);
            SetOffset(Direction.W, -1, 0);
        }

        public ClientSession(TcpClient client, byte[] key, int number)
        {
            _client = client;
            _key = key;
            _number = number;
            _playerId = number;
            _shipId = 100000 + number;
        }

        public void Run()
        {
            Print("connected from " + _client.Client.RemoteEndPoint);
            try
            {
                _stream = _client.GetStream();
                using (var rng = RandomNumberGenerator.Create())
                    rng.GetBytes(_iv);
                SendHandshake();

                var header = new byte[2];
                while (ReadExactly(header, 2))
                {
                    int length = (header[0] << 8) | header[1];
                    var payload = new byte[length];
                    if (!ReadExactly(payload, length))
                        break;
                    if (length > 0)
                        Handle(ToSigned(payload));
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                _client.Close();
            }
            Print("disconnected");
        }

        private void Handle(sbyte[] payload)
        {
            sbyte id = payload[0];
            if (id == ReqLogin)
            {
                HandleLogin(new ResponseBuffer(payload));
                return;
            }

            // The printer reads its own copy, so the answer below can read the fields again.
            var printed = new ResponseBuffer(payload);
            printed.Get();
            string line = RequestPrinter.Describe(id, printed);

            var input = new ResponseBuffer(payload);
            input.Get();
            try
            {
                switch (id)
                {
                    case ReqAlive:
                        Send(new RequestBuffer(CmdAlive, 1));
                        break;
                    case ReqChat:
                        HandleChat(input);
                        break;
                    case ReqMove:
                        if (!HandleMove((Direction)input.Get()))
                            line += " (no sector that way: not moved)";
                        break;
                }
            }
            catch (EndOfStreamException)
            {
                // A request shorter than its fields gets no answer; the line shows what was missing.
            }
            Print(line);
        }

        #region Login

        /// <summary>
        /// Mirrors LoginRequest.Serialize: five ciphertext lengths, the five ciphertexts (name,
        /// password, device id, device type, client version), then isNew, isHardcore, serverId and,
        /// for a new account, three appearance shorts.
        /// </summary>
        private void HandleLogin(IByteBuffer input)
        {
            input.Get();
            string name, password, deviceId, deviceType, version;
            bool isNew, isHardcore;
            sbyte serverId;
            try
            {
                var lengths = new short[5];
                for (int i = 0; i < lengths.Length; i++)
                    lengths[i] = input.GetShort();
                var texts = new string[5];
                for (int i = 0; i < texts.Length; i++)
                {
                    var cipher = new sbyte[lengths[i]];
                    input.Get(cipher);
                    texts[i] = Decrypt(ToUnsigned(cipher));
                }
                name = texts[0];
                password = texts[1];
                deviceId = texts[2];
                deviceType = texts[3];
                version = texts[4];
                isNew = input.GetBool();
                isHardcore = input.GetBool();
                serverId = input.Get();
                if (isNew)
                {
                    input.GetShort();
                    input.GetShort();
                    input.GetShort();
                }
            }
            catch (EndOfStreamException x)
            {
                Print(ReqLogin + " Login (unreadable: " + x.Message + ") -> LoginInvalid");
                SendNotice(NoticeType.LoginInvalid);
                return;
            }

            if (name == null || password == null || deviceId == null || deviceType == null || version == null)
            {
                Print(ReqLogin + " Login (cannot decrypt: wrong key?) -> LoginInvalid");
                SendNotice(NoticeType.LoginInvalid);
                return;
            }

            Print(ReqLogin + " Login name=\"" + name + "\" password=(" + password.Length + " chars) deviceId=\""
                  + deviceId + "\" deviceType=\"" + deviceType + "\" version=\"" + version + "\" new=" + isNew
                  + " hardcore=" + isHardcore + " serverId=" + serverId);

            if (isNew)
            {
                // The client answers this notice by logging in again without the new-account flag.
                SendNotice(NoticeType.AccountCreateSuccess);
                return;
            }

            _name = name;
            SendWorld();
        }

        /// <summary>
        /// Decrypts one field the way LoginRequest.Serialize encrypts it (AES-128, CBC, PKCS7, the
        /// handshake IV). Returns null when the key does not fit: bad padding or text that is not
        /// printable ASCII.
        /// </summary>
        private string Decrypt(byte[] cipher)
        {
            byte[] plain;
            try
            {
                using (var aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    aes.Key = _key;
                    aes.IV = _iv;
                    using (var decryptor = aes.CreateDecryptor())
                        plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
            foreach (byte b in plain)
            {
                if (b < 0x20 || b > 0x7E)
                    return null;
            }
            return Encoding.ASCII.GetString(plain);
        }

        /// <summary>
        /// Everything a good login gets, in the order the client needs it: the player, bank,
        /// buyables and owned ships, the sectors around the ship, LoginSuccess with the ship, and
        /// last the location (GameState.OnMove needs the ship that LoginSuccess sets).
        /// </summary>
        private void SendWorld()
        {
            var player = new RequestBuffer(CmdSetPlayer, 64);
            player.Write(_playerId);
            player.Write(_name);
            player.Write(short.MinValue);
            player.Write((sbyte)CorpRankType.Recruit);
            player.Write((sbyte)0);
            player.Write((sbyte)_x);
            player.Write((sbyte)_y);
            player.Write(false);
            Send(player);

            var bank = new RequestBuffer(CmdSetBank, 128);
            bank.Write(125000);
            bank.Write(40);
            bank.Write(1250);
            bank.Write(7);
            WriteItems(bank, new EquipmentItem[]
            {
                ArmorCache.Get(ArmorClass.CARBIDE_HULL, 2, ItemRarity.UNCOMMON, 90, false, false),
                EngineCache.Get(EngineClass.IMPULSE, ItemRarity.RARE, 100, false, true),
            });
            Send(bank);

            var buyables = new RequestBuffer(CmdSetBuyables, 32);
            buyables.Write((short)50);
            buyables.Write((short)20);
            buyables.Write(0);
            buyables.Write(false);
            buyables.Write(0);
            buyables.Write(false);
            buyables.Write(0);
            buyables.Write(false);
            Send(buyables);

            var ships = new RequestBuffer(CmdSetShipBank, 8);
            ships.Write((sbyte)2);
            ships.Write((sbyte)ShipClass.Shuttle);
            ships.Write((sbyte)ShipClass.Corvette);
            Send(ships);

            SendSectors();

            var success = new RequestBuffer(CmdLoginSuccess, 256);
            success.Write(_playerId);
            WriteShip(success);
            Send(success);

            SendLocation();
        }

        #endregion

        #region Chat and Move

        /// <summary>Echoes the chat line back as ShowChatMessage, from this client's player.</summary>
        private void HandleChat(IByteBuffer input)
        {
            string text = input.GetString();
            sbyte type = input.Get();
            string receiver = input.GetString();

            var echo = new RequestBuffer(CmdShowChatMessage, 64 + text.Length * 4);
            echo.Write(text);
            echo.Write(_name);
            echo.Write(receiver);
            echo.Write(type);
            Send(echo);
        }

        /// <summary>
        /// Moves the ship one sector and sends that sector (with its neighbours) and the location
        /// there. A direction off the map, or no direction at all, gets no answer and false.
        /// </summary>
        private bool HandleMove(Direction dir)
        {
            int d = (int)dir;
            if (d < 0 || d >= _dx.Length || !OnMap(_x + _dx[d], _y + _dy[d]))
                return false;
            _x += _dx[d];
            _y += _dy[d];
            SendSectors();
            SendLocation();
            return true;
        }

        #endregion

        #region World

        /// <summary>SetSector for the ship's sector and each neighbour on the map.</summary>
        private void SendSectors()
        {
            SendSector(_x, _y);
            for (int d = 0; d < _dx.Length; d++)
            {
                if (OnMap(_x + _dx[d], _y + _dy[d]))
                    SendSector(_x + _dx[d], _y + _dy[d]);
            }
        }

        private void SendSector(int x, int y)
        {
            // Bit n set = a link toward Direction n; every neighbour on the map is linked.
            int links = 0;
            for (int d = 0; d < _dx.Length; d++)
            {
                if (OnMap(x + _dx[d], y + _dy[d]))
                    links |= 1 << d;
            }

            var sector = new RequestBuffer(CmdSetSector, 32);
            sector.Write((sbyte)x);
            sector.Write((sbyte)y);
            sector.Write(false);
            sector.Write(unchecked((sbyte)links));
            sector.Write((sbyte)SectorStatus.NULL);
            sector.Write((short)0);
            sector.Write((sbyte)AsteroidClass.METAL);
            sector.Write(true);
            sector.Write(false);
            sector.Write(short.MinValue);
            sector.Write(short.MinValue);
            sector.Write(short.MinValue);
            Send(sector);
        }

        /// <summary>
        /// The own ship and the same five things in every sector: a StarPort with items, a Planet,
        /// an Asteroid, an Npc and a cargo drop, with ids made from the sector.
        /// </summary>
        private void SendLocation()
        {
            int baseId = 1000 * (1 + _x * MapSize + _y);
            var location = new RequestBuffer(CmdSetLocation, 512);
            location.Write((sbyte)_x);
            location.Write((sbyte)_y);
            location.Write(false);
            location.Write((sbyte)6);

            WriteShip(location);

            location.Write((sbyte)EntityType.STARPORT);
            location.Write(baseId + 1);
            WriteItems(location, new EquipmentItem[]
            {
                WeaponCache.Get(WeaponClass.ACCELERATOR, 2, ItemRarity.COMMON, 100, false, false),
                ArmorCache.Get(ArmorClass.COMPOSITE_HULL, 2, ItemRarity.COMMON, 100, false, false),
                HarvesterCache.Get(HarvesterClass.LCD_V2, ItemRarity.COMMON, 100, false, false),
                EngineCache.Get(EngineClass.FUSION, ItemRarity.UNCOMMON, 100, false, false),
            });

            location.Write((sbyte)EntityType.PLANET);
            location.Write(baseId + 2);
            WritePlayerCombatFields(location, 2500, int.MinValue);
            location.Write((sbyte)PlanetClass.COLONY);

            location.Write((sbyte)EntityType.ASTEROID);
            location.Write(baseId + 3);
            location.Write((sbyte)AsteroidClass.METAL);

            location.Write((sbyte)EntityType.NPC);
            location.Write(baseId + 4);
            location.Write((short)300);
            location.Write((sbyte)NpcClass.Raider);

            location.Write((sbyte)EntityType.CARGO_RESOURCE);
            location.Write(baseId + 5);
            location.Write((sbyte)ResourceType.METAL);
            location.Write((short)5);

            Send(location);
        }

        /// <summary>The own ship as Entity.Execute reads it: type, id, then Ship.Set.</summary>
        private void WriteShip(IByteBuffer output)
        {
            output.Write((sbyte)EntityType.SHIP);
            output.Write(_shipId);
            WritePlayerCombatFields(output, 120, _playerId);
            output.Write((sbyte)ShipClass.Shuttle);
            output.Write((sbyte)0); // dark matter
            output.Write((sbyte)1); // radioactives
            output.Write((sbyte)3); // metals
            output.Write((sbyte)0); // gas
            output.Write((sbyte)2); // organics
            output.Write(false);    // PvP flag
            output.Write(1500);     // XP
            WriteItem(output, WeaponCache.Get(WeaponClass.ACCELERATOR, 1, ItemRarity.COMMON, 100, false, false));
            WriteItem(output, ArmorCache.Get(ArmorClass.TITANIUM_HULL, 1, ItemRarity.COMMON, 100, false, false));
            WriteItem(output, null); // storage
            WriteItem(output, HarvesterCache.Get(HarvesterClass.LCD_V1, ItemRarity.COMMON, 100, false, false));
            WriteItem(output, EngineCache.Get(EngineClass.FISSION, ItemRarity.COMMON, 100, false, false));
            WriteItem(output, null); // computer
            WriteItem(output, null); // special
            WriteItems(output, new EquipmentItem[]
            {
                HarvesterCache.Get(HarvesterClass.HX_V1, ItemRarity.COMMON, 75, true, false),
            });
        }

        /// <summary>
        /// CombatEntity's hull, then PlayerCombatEntity's player, corporation, alliance and
        /// technology (none of the last three here).
        /// </summary>
        private static void WritePlayerCombatFields(IByteBuffer output, short hull, int playerId)
        {
            output.Write(hull);
            output.Write(playerId);
            output.Write(short.MinValue);
            output.Write(short.MinValue);
            output.Write(false);
        }

        private static void WriteItems(IByteBuffer output, IList<EquipmentItem> items)
        {
            output.Write((sbyte)items.Count);
            foreach (EquipmentItem item in items)
                WriteItem(output, item);
        }

        /// <summary>An empty slot is the NULL item type, which EquipmentItem.Execute reads as null.</summary>
        private static void WriteItem(IByteBuffer output, EquipmentItem item)
        {
            if (item == null)
                output.Write((sbyte)ItemType.NULL);
            else
                item.Write(output);
        }

        private static bool OnMap(int x, int y)
        {
            return x >= 0 && x < MapSize && y >= 0 && y < MapSize;
        }

        #endregion

        #region Wire

        private void SendHandshake()
        {
            var handshake = new RequestBuffer(CmdHandshake, 2 + IVLength + 1);
            handshake.Write((sbyte)IVLength);
            handshake.Write(_iv);
            handshake.Write(ServerVersion);
            Send(handshake);
        }

        private void SendNotice(NoticeType type)
        {
            var notice = new RequestBuffer(CmdShowNotice, 2);
            notice.Write((sbyte)type);
            Send(notice);
        }

        /// <summary>RequestBuffer.Set frames the payload (length, id, fields) into the args' buffer.</summary>
        private void Send(RequestBuffer frame)
        {
            using (var args = new SocketAsyncEventArgs())
            {
                frame.Set(args);
                _stream.Write(args.Buffer, args.Offset, args.Count);
            }
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return false;
                read += n;
            }
            return true;
        }

        private static sbyte[] ToSigned(byte[] bytes)
        {
            var result = new sbyte[bytes.Length];
            Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
            return result;
        }

        private static byte[] ToUnsigned(sbyte[] bytes)
        {
            var result = new byte[bytes.Length];
            Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
            return result;
        }

        private static void SetOffset(Direction dir, int dx, int dy)
        {
            _dx[(int)dir] = dx;
            _dy[(int)dir] = dy;
        }

        private void Print(string line)
        {
            Program.Print("[client " + _number + "] " + line);
        }

        #endregion
    }
}
