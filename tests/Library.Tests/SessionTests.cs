/*
 * Drives the client's login, keep-alive and disconnect paths against TestHost's in-process server.
 * A typical test connects, reads the login request the server side receives, answers with server
 * messages, and pumps the client until a state condition holds. ReadLogin decodes the encrypted
 * login the way the server would. SendLoginSuccess plays the two messages that complete a login.
 * SetAliveClock moves the keep-alive timestamps into the past by reflection, so timeouts fire
 * without waiting. The disconnect tests check that the session state is nulled and that OnUpdate
 * can still be called afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using TheInfiniteBlack.Library.Network;
using Xunit;

namespace Library.Tests
{
    public class SessionTests
    {
        /// <summary>
        /// Reads a login request as the server does: decrypts the name and password with the key
        /// and the IV of TestHost.Handshake, skips the device fields, and returns IsNewAccount.
        /// </summary>
        private static bool ReadLogin(IByteBuffer input, out string name, out string password)
        {
            // Five short lengths come first, one per encrypted field, followed by the ciphertexts
            // in the same order.
            var lengths = Enumerable.Range(0, 5).Select(i => input.GetShort()).ToArray();
            // AES in CBC mode with PKCS7 padding, whose IV byte i is i * 7 (0, 7, 14 … 105). A key
            // or IV that differs from the client's shows up as a padding exception from
            // TransformFinalBlock.
            var aes = new RijndaelManaged
            {
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                Key = TestHost.Key.Select(b => (byte)b).ToArray(),
                IV = Enumerable.Range(0, 16).Select(i => (byte)(i * 7)).ToArray(),
            };
            // Each field gets a fresh decryptor, so every field is decrypted from the IV on its
            // own and not chained after the previous one.
            var fields = lengths.Select(length =>
            {
                var cipher = new sbyte[length];
                input.Get(cipher);
                var bytes = cipher.Select(b => (byte)b).ToArray();
                return Encoding.ASCII.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }).ToArray();
            // All five fields are decrypted so that the buffer ends up just before the flag. Only
            // the first two are kept.
            name = fields[0];
            password = fields[1];
            return input.GetBool();
        }

        private static void SendLoginSuccess(TestHost host)
        {
            // The player record is sent before the message that pairs TestHost.PlayerId with its
            // ship, so the player already exists when the ship arrives.
            host.Server.Send(21, b => Wire.Player(b, TestHost.PlayerId, host.Login.Name, short.MinValue, CorpRankType.Recruit, 39, 39));
            host.Server.Send(5, b =>
            {
                b.Write(TestHost.PlayerId);
                Wire.Ship(b, TestHost.ShipId, TestHost.PlayerId);
            });
        }

        private static void SetAliveClock(TestHost host, string field, int agoMS)
        {
            // Stores Environment.TickCount minus agoMS in a private ClientNet field, so the client
            // treats that event as agoMS old. A field name that does not exist makes GetField
            // return null and the call throw.
            typeof(ClientNet).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(host.State.Net, Environment.TickCount - agoMS);
        }

        [Fact]
        public void LogInReachesTheServerAndRaisesLoginSuccess()
        {
            // The name Pi-lot! reaches the server as Pilot: characters other than letters and
            // digits are removed before sending.
            using (var host = new TestHost("Pi-lot!"))
            {
                string name, password;
                // ReadLogin returns the IsNewAccount flag, which is false for an ordinary login.
                Assert.False(ReadLogin(host.ConnectAndHandshake(), out name, out password));
                Assert.Equal("Pilot", name);
                Assert.Equal("secret", password);
                Assert.Contains("Logging in...", host.Texts);

                SendLoginSuccess(host);
                host.Pump(() => host.State.IsLoggedIn);

                Assert.Equal("Pilot", host.State.MyPlayer.Name);
                Assert.Equal(TestHost.ShipId, host.State.MyShip.ID);
                // The event carries the very Ship instance that the state keeps.
                Assert.Same(host.State.MyShip, host.Last<LoginSuccessEventArgs>().Ship);
                Assert.Equal("secret", host.State.MyAccount.Password);

                // A second LoginSuccess on the same session does not open the tutorial again.
                host.Push(5, b =>
                {
                    b.Write(TestHost.PlayerId);
                    Wire.Ship(b, TestHost.ShipId, TestHost.PlayerId);
                });
                Assert.Equal(2, host.Events.OfType<LoginSuccessEventArgs>().Count());
                // The single ShowUrl event is the one raised by the first login.
                Assert.Single(host.Events.OfType<ShowUrlEventArgs>());
            }
        }

        [Fact]
        public void LoginMistakesDisconnectWithTheirReason()
        {
            // Runs the failing step, then checks the outcome every case shares: logged out, socket
            // closed, no account, and a closable popup whose text is also the disconnect reason.
            // It returns that text so each case only states its message.
            Func<TestHost, Action, string> fail = (host, act) =>
            {
                act();
                Assert.False(host.State.IsLoggedIn);
                Assert.False(host.State.Net.Connected);
                Assert.Null(host.State.MyAccount);
                var popup = host.Last<PopupWindowEventArgs>();
                Assert.True(popup.CanClose);
                Assert.Equal("Disconnected: " + popup, host.Last<DisconnectEventArgs>().ToString());
                return popup.ToString();
            };

            // A name made only of punctuation strips to nothing and is refused by Connect itself,
            // with no handshake.
            using (var host = new TestHost("!?-"))
                Assert.Equal("Name must be between 1 and 12 letters or numbers!", fail(host, () => host.State.Connect(TestHost.Key)));
            // A one-character password is below the minimum of 2.
            using (var host = new TestHost(password: "a"))
                Assert.Equal("Password must be between 2 and 64 characters!", fail(host, () => host.State.Connect(TestHost.Key)));

            using (var host = new TestHost(password: "wrong"))
                Assert.Equal("Login Invalid! Is your name and password correct?", fail(host, () =>
                {
                    host.ConnectAndHandshake();
                    // Message 3 carrying LoginInvalid makes the client drop the session with the
                    // invalid-login text.
                    host.Server.Send(3, b => b.Write((sbyte)NoticeType.LoginInvalid));
                    host.Pump(() => !host.State.Net.Connected);
                }));

            using (var host = new TestHost())
            {
                Assert.Equal("Wrong Client Version - Update Required", fail(host, () =>
                {
                    host.State.Connect(TestHost.Key);
                    // A handshake with 87 makes the client refuse with the version message and
                    // close the socket before it sends a login.
                    host.Handshake(87);
                    host.Pump(() => !host.State.Net.Connected);
                }));
                // The client closed the socket without sending a login.
                sbyte id;
                Assert.ThrowsAny<Exception>(() => host.Server.Receive(out id));
            }
        }

        [Fact]
        public void NewAccountLogsInAgainAfterAccountCreateSuccess()
        {
            using (var host = new TestHost())
            {
                // With IsNewAccount set, the first login request carries true and the client shows
                // the account-creating text.
                host.Login.IsNewAccount = true;
                string name, password;
                Assert.True(ReadLogin(host.ConnectAndHandshake(), out name, out password));
                Assert.Contains("Creating new account...", host.Texts);

                host.Server.Send(3, b => b.Write((sbyte)NoticeType.AccountCreateSuccess));
                // AccountCreateSuccess clears IsNewAccount, and the client then sends a fresh -67
                // login whose flag is false.
                host.Pump(() => !host.Login.IsNewAccount);
                Assert.False(ReadLogin(host.Server.Expect(-67), out name, out password));
                Assert.Equal("Pilot", name);

                SendLoginSuccess(host);
                host.Pump(() => host.State.IsLoggedIn);
                Assert.NotNull(host.Last<LoginSuccessEventArgs>());
            }
        }

        [Fact]
        public void OnUpdateAdvancesTheClocksAndKeepsAlive()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                // The sector 39,39 is ENGAGED with a 30 s status timer, which the world clock
                // counts down below.
                host.Push(24, b => Wire.Sector(b, 39, 39, 0, SectorStatus.ENGAGED, 30));

                // Alive from the server restarts the 30 s timeout, which would otherwise run out
                // while the clocks below advance by a second.
                SetAliveClock(host, "_lastAliveGotMS", 29000);
                host.Push(2);
                long start = host.State.WorldTimeMS;
                // Pumps until world time has moved at least 1100 ms. Without the Alive, 29 s plus
                // this would pass the 30 s limit.
                host.Pump(() => host.State.WorldTimeMS - start >= 1100);
                Assert.True(host.State.IsLoggedIn);
                // 30 s minus about 1.1 s is 28.9, so the reading is 28 or 29, depending on
                // rounding and on how far the pump overshoots.
                Assert.InRange(host.State.MyLoc.StatusTimeSeconds, 28, 29);

                // 5 s after the last one the client sends Alive.
                SetAliveClock(host, "_lastAliveSentMS", 5000);
                host.State.OnUpdate();
                // Fails unless the next request to reach the server is the -1 Alive.
                host.Server.Expect(-1);

                // No Alive from the server for 30 s ends the session.
                SetAliveClock(host, "_lastAliveGotMS", 30000);
                // At 30000 ms the limit is reached. The 29000 ms set earlier stayed inside it, so
                // the cut-off lies between the two.
                host.State.OnUpdate();
                Assert.False(host.State.Net.Connected);
                Assert.Equal("Disconnected: Connection Timed Out", host.Last<DisconnectEventArgs>().ToString());
            }
        }

        [Fact]
        public void DroppedSocketBecomesConnectionLost()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                // Closing the server end of the socket, without any Disconnect call on the client,
                // is what the client reports as Connection Lost.
                host.Server.Client.Close();
                host.Pump(() => host.Last<DisconnectEventArgs>() != null);

                Assert.Equal("Disconnected: Connection Lost", host.Last<DisconnectEventArgs>().ToString());
                Assert.False(host.State.IsLoggedIn);
                Assert.Null(host.State.MyPlayer);
                // The host keeps calling OnUpdate after the disconnect.
                host.State.OnUpdate();
                host.State.OnUpdate();
            }
        }

        [Fact]
        public void DisconnectSavesTheAccountAndClearsTheState()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                var account = host.State.MyAccount;
                Assert.Equal("secret", account.Password);

                // With RememberPassword off, Disconnect blanks the password on the account object
                // the test kept hold of, even though the state drops that account.
                host.Accounts.System.RememberPassword = false;
                host.State.Disconnect("Bye");

                Assert.Equal("Disconnected: Bye", host.Events.Last().ToString());
                Assert.Equal("", account.Password);
                Assert.False(host.State.IsLoggedIn);
                Assert.Null(host.State.MyAccount);
                Assert.Null(host.State.MyPlayer);
                Assert.Null(host.State.MyShip);
                Assert.Null(host.State.MyLoc);
                sbyte id;
                // Receive throws because the client closed its socket on disconnect.
                Assert.ThrowsAny<Exception>(() => host.Server.Receive(out id));
                // The host keeps calling OnUpdate after a disconnect, and nothing throws.
                host.State.OnUpdate();
                host.State.OnUpdate();
            }
        }

        [Fact]
        public void AnAttackTargetIdleForThirtySecondsOfWorldTimeIsDropped()
        {
            using (var host = new TestHost())
            {
                // The login places NPC 3000 in the location so that it can be targeted.
                host.LogIn(Wire.Npc(3000));
                var npc = host.State.Entities.Get<TheInfiniteBlack.Library.Entities.CombatEntity>(3000);
                host.State.DoAttack(npc);
                // Each frame counts the ticks since the last one; frames of just under 10 s add up
                // world time quickly.
                FieldInfo lastTicks = typeof(GameState).GetField("_lastTicks", BindingFlags.NonPublic | BindingFlags.Instance);
                for (int i = 0; i < 3; i++)
                {
                    // Each OnUpdate then counts about 9.9 s. Three frames give about 29.7 s, still
                    // under 30 s, so the target stays.
                    lastTicks.SetValue(host.State, Environment.TickCount - 9900);
                    host.State.OnUpdate();
                }
                Assert.Same(npc, host.State.MyAttackTarget);

                // Another 0.5 s brings the idle time to about 30.2 s, past 30 s. The target is
                // dropped and the stop message is raised.
                lastTicks.SetValue(host.State, Environment.TickCount - 500);
                host.State.OnUpdate();
                Assert.Null(host.State.MyAttackTarget);
                Assert.Equal("Stopped attacking.", host.Last<AttackTargetChangedEventArgs>().ToString());
            }
        }
    }
}
