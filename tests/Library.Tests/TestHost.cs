using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;
using TheInfiniteBlack.Library.Network;
using Xunit;

namespace Library.Tests
{
    /// <summary>
    /// Plays the host program: hands GameState a UI that records every event, and drives OnUpdate
    /// while a TestServer plays the game server over loopback.
    /// </summary>
    public sealed class TestHost : IUserInterface, IDisposable
    {
        public static readonly sbyte[] Key = { 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26 };
        public const int PlayerId = 100;
        public const int ShipId = 1000;

        public readonly TestServer Server = new TestServer();
        public readonly List<GameEventArgs> Events = new List<GameEventArgs>();
        public readonly AccountManager Accounts = new AccountManager();
        public readonly LoginRequest Login;
        public readonly GameState State;

        public TestHost(string name = "Pilot", string password = "secret")
        {
            Login = new LoginRequest
            {
                ServerIP = "127.0.0.1",
                ServerPort = Server.Port,
                Name = name,
                Password = password,
                DeviceID = "device123456",
                DeviceOS = "linux",
                DeviceModel = "test model",
                DeviceName = "test device",
            };
            State = new GameState(this, Accounts, Login);
        }

        public void Show(GameEventArgs e)
        {
            Events.Add(e);
        }

        public IEnumerable<string> Texts
        {
            get { return Events.Select(e => e.ToString()); }
        }

        public T Last<T>() where T : GameEventArgs
        {
            return Events.OfType<T>().LastOrDefault();
        }

        /// <summary>
        /// Calls OnUpdate every few ms until the condition holds; fails after five seconds.
        /// </summary>
        public void Pump(Func<bool> until)
        {
            var watch = Stopwatch.StartNew();
            while (!until())
            {
                if (watch.ElapsedMilliseconds > 5000)
                    throw new TimeoutException("The condition did not come true.");
                State.OnUpdate();
                Thread.Sleep(2);
            }
        }

        /// <summary>
        /// Sends a frame and runs OnUpdate until the client has executed it: an Explore Bonus
        /// notice sent behind it marks the point, and its event is taken out again.
        /// </summary>
        public void Push(sbyte id, Action<IByteBuffer> write = null)
        {
            Server.Send(id, write);
            Server.Send(3, b => b.Write((sbyte)NoticeType.ExploreBonus));
            int from = Events.Count;
            Pump(() => Events.Skip(from).Any(e => e.ToString().EndsWith("New Sector Explored!")));
            Events.RemoveAt(Events.FindLastIndex(e => e.ToString().EndsWith("New Sector Explored!")));
        }

        /// <summary>
        /// The next request the client sent, keep-alives skipped; it must have the expected id.
        /// </summary>
        public IByteBuffer Next(sbyte expected)
        {
            sbyte id;
            IByteBuffer input;
            do
                input = Server.Receive(out id);
            while (id == -1);
            Assert.Equal(expected, id);
            return input;
        }

        /// <summary>
        /// Everything the client sent since the last call, read up to a marker request sent now
        /// (keep-alives skipped); the entity-id, chat and ship requests show their fields.
        /// </summary>
        public List<string> Sent()
        {
            State.Net.Send(new RequestBuffer(-100, 1));
            var sent = new List<string>();
            while (true)
            {
                sbyte id;
                IByteBuffer b = Server.Receive(out id);
                switch (id)
                {
                    case -100: return sent;
                    case -1: break;
                    case -2: sent.Add("-2:" + b.GetString() + ":" + (ChatType)b.Get() + ":" + b.GetString()); break;
                    case -4: case -5: case -6: case -7: case -8: sent.Add(id + ":" + b.GetInt()); break;
                    case -33: sent.Add("-33:" + (ShipClass)b.Get()); break;
                    case -34: sent.Add("-34:" + b.Get() + string.Concat(Enumerable.Range(0, 7).Select(i => ":" + b.GetInt()))); break;
                    case -35: sent.Add("-35:" + (ShipClass)b.Get() + ":" + b.GetBool()); break;
                    case -38: sent.Add("-38:" + b.Get()); break;
                    default: sent.Add(id.ToString()); break;
                }
            }
        }

        /// <summary>
        /// The texts of the alerts shown so far.
        /// </summary>
        public string[] Alerts()
        {
            return Events.OfType<ChatEventArgs>().Where(e => e.Type == ChatType.ALERT).Select(e => e.Text).ToArray();
        }

        public void Handshake(sbyte version = 86)
        {
            Server.Send(1, b =>
            {
                b.Write((sbyte)16);
                for (int i = 0; i < 16; i++)
                    b.Write((sbyte)(i * 7));
                b.Write(version);
            });
        }

        /// <summary>
        /// Connect, handshake, and wait for the login request that the handshake releases.
        /// </summary>
        public IByteBuffer ConnectAndHandshake()
        {
            State.Connect(Key);
            Handshake();
            Pump(() => State.Net.IV != null || !State.Net.Connected);
            return Server.Expect(-67);
        }

        /// <summary>
        /// Logs in as a new user would, then places the ship at Sol with the given entities.
        /// </summary>
        public void LogIn(params Action<IByteBuffer>[] entities)
        {
            ConnectAndHandshake();
            Server.Send(21, b => Wire.Player(b, PlayerId, Login.Name, short.MinValue, CorpRankType.Recruit, 39, 39));
            Server.Send(5, b =>
            {
                b.Write(PlayerId);
                Wire.Ship(b, ShipId, PlayerId);
            });
            Server.Send(24, b => Wire.Sector(b, 39, 39, 0));
            Server.Send(6, b => Wire.Location(b, 39, 39, entities));
            Pump(() => State.IsLoggedIn && State.MyLoc != null);
        }

        public void Dispose()
        {
            if (State.Net.Connected)
                State.Net.Disconnect("Test finished");
            Server.Dispose();
        }
    }
}
