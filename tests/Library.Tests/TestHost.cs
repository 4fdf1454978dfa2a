using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Entities;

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
