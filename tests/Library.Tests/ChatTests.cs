/*
 * Checks the client's chat in both directions. DoChat and DoPrivateChat must trim, route or refuse
 * what the player types. Pushed message 4 must become a chat event, an achievement event or a
 * hidden event, with the right markup, filtering and sound. Chat builds an incoming message in the
 * order text, sender, receiver, type. NextChat reads the next -2 request back as
 * text|type|receiver, so one string compares all three fields.
 */
using System.Linq;
using TheInfiniteBlack.Library;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;
using Xunit;

namespace Library.Tests
{
    public class ChatTests
    {
        private static void Chat(TestHost host, string text, string sender, string receiver, ChatType type)
        {
            host.Push(4, b =>
            {
                b.Write(text);
                b.Write(sender);
                b.Write(receiver);
                b.Write((sbyte)type);
            });
        }

        /// <summary>
        /// The next chat request: text, ChatType and receiver.
        /// </summary>
        private static string NextChat(TestHost host)
        {
            var b = host.Server.Expect(-2);
            return b.GetString() + "|" + (ChatType)b.Get() + "|" + b.GetString();
        }

        [Fact]
        public void ChatGoesOutAndIncomingPrivateMessageIsShownAndRepliable()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                // Leading and trailing spaces are trimmed, and a public channel goes out with an
                // empty receiver.
                host.State.DoChat("  hello all ", ChatType.UNIVERSE);
                Assert.Equal("hello all|UNIVERSE|", NextChat(host));

                // An incoming private message is shown as sender->receiver. It makes Ann the reply
                // target, returned as "/Ann " ready for the text to follow.
                Chat(host, "hi there", "Ann", "Pilot", ChatType.PRIVATE);
                var chat = host.Last<ChatEventArgs>();
                Assert.Equal("[y]Ann->Pilot: hi there", chat.ToString());
                Assert.True(chat.IsVisible(host.State.MySettings.EventLog));
                Assert.Equal("/Ann ", host.State.GetNextReply());
            }
        }

        [Fact]
        public void DoChatRoutesCommandsPrivateMessagesAndRefusals()
        {
            using (var host = new TestHost())
            {
                // Logged out: a ":" command is swallowed and sends nothing.
                host.ConnectAndHandshake();
                host.State.DoChat(":friend Bob", ChatType.UNIVERSE);
                // Ordinary text still goes out before login; only the command was dropped and
                // raised no chat event.
                host.State.DoChat("first", ChatType.CORP);
                Assert.Equal("first|CORP|", NextChat(host));
                Assert.Empty(host.Events.OfType<ChatEventArgs>());

                host.LogIn();
                // Channels a client may not send on, blank text, and a "/name" without a message.
                host.State.DoChat("no", ChatType.SERVER);
                host.State.DoChat("no", ChatType.CONSOLE);
                host.State.DoChat("no", ChatType.MARKET_EVENT);
                host.State.DoChat("   ", ChatType.SECTOR);
                host.State.DoChat("/Bob", ChatType.SECTOR);
                host.State.DoChat("/Bob   ", ChatType.SECTOR);
                // DoPrivateChat refuses a blank receiver and blank text alike.
                host.State.DoPrivateChat("no", "  ");
                host.State.DoPrivateChat(" ", "Bob");
                // "/name text" turns any channel, here ALLIANCE, into a private message to that
                // name, with the text trimmed.
                host.State.DoChat("/Bob  see you there ", ChatType.ALLIANCE);
                Assert.Equal("see you there|PRIVATE|Bob", NextChat(host));
                // A ":" command other than friend or ignore is sent with its colon, and here it
                // goes out on SECTOR although UNIVERSE was chosen.
                host.State.DoChat(":who", ChatType.UNIVERSE);
                Assert.Equal(":who|SECTOR|", NextChat(host));
                // Both the text and the receiver name are trimmed.
                host.State.DoPrivateChat(" psst ", " Cid ");
                Assert.Equal("psst|PRIVATE|Cid", NextChat(host));
                // A command typed into a private chat goes where the command says.
                host.State.DoPrivateChat("/Dee yo", "Cid");
                // The "/Dee" inside the text wins over the receiver Cid passed to DoPrivateChat.
                Assert.Equal("yo|PRIVATE|Dee", NextChat(host));
                host.State.DoChat("trade?", ChatType.MARKET);
                Assert.Equal("trade?|MARKET|", NextChat(host));
            }
        }

        [Fact]
        public void FriendAndIgnoreToggleAndIgnoredSendersAreHidden()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                var social = host.State.MySettings.Social;
                host.State.DoChat(":friend Bob", ChatType.SECTOR);
                Assert.True(social.IsFriend("bob"));
                // ":friend" toggles. This second call uses another case for both the command word
                // and the name, yet it removes Bob, so both compare ignoring case.
                host.State.DoChat(":FRIEND bob", ChatType.SECTOR);
                Assert.False(social.IsFriend("Bob"));
                host.State.DoChat(":ignore Eve", ChatType.SECTOR);
                // ":ignore" adds Eve, who is then found again as "EVE".
                Assert.True(social.IsIgnore("EVE"));
                Assert.Equal(new[] { "[y][b]Friending 'Bob'", "[y][b]No longer friending 'bob'", "[y][r]Ignoring 'Eve'" },
                    host.Events.OfType<ChatEventArgs>().Select(e => e.ToString()));

                var filter = host.State.MySettings.EventLog;
                // The lowercase sender "eve" still matches the ignored Eve, so the message is
                // hidden and gets no sound.
                Chat(host, "spam", "eve", "", ChatType.SECTOR);
                var ignored = host.Last<ChatEventArgs>();
                Assert.False(ignored.IsVisible(filter));
                Assert.Null(ignored.GetSound(host.Accounts.System, host.State.MySettings));
                // An EVENT line with an empty sender stays visible even though it names Eve.
                Chat(host, "Eve was destroyed", "Eve", "", ChatType.EVENT);
                Assert.True(host.Last<ChatEventArgs>().IsVisible(filter));

                host.State.DoChat(":ignore Eve", ChatType.SECTOR);
                // ":ignore" toggled Eve off again, and the event stored earlier is now visible.
                // IsVisible checks the ignore list when it is called, not when the message
                // arrived.
                Assert.True(ignored.IsVisible(filter));
                filter.Chat[ChatType.SECTOR] = false;
                // The per-channel filter still hides the message on its own.
                Assert.False(ignored.IsVisible(filter));
            }
        }

        [Fact]
        public void IncomingMessagesGetTheirMarkupAndSound()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                // An ALERT with this achievement markup becomes an AchievementEventArgs with the
                // name pulled out, and no chat event is raised.
                Chat(host, "<b>[lb]* Achievement Earned! -=[ Explorer ]=-", "", "", ChatType.ALERT);
                Assert.Equal("[lb]Achievement Earned: Explorer[-]", host.Last<AchievementEventArgs>().ToString());
                Assert.Null(host.Last<ChatEventArgs>());

                // A UNIVERSE message shows its receiver as the channel name in brackets.
                Chat(host, "hi", "Ann", "General", ChatType.UNIVERSE);
                Assert.Equal("[w][General] Ann: hi", host.Last<ChatEventArgs>().ToString());
                // The sender's spaces are kept as sent, and this sender gets the [o][MOD] prefix.
                Chat(host, "calm down", " ModAlpha ", "", ChatType.SECTOR);
                Assert.Equal("[o][MOD][g][SECTOR]  ModAlpha : calm down", host.Last<ChatEventArgs>().ToString());
                // A CONSOLE line prints as [SERVER] and plays the ui_info sound.
                Chat(host, "server going down", "", "", ChatType.CONSOLE);
                var console = host.Last<ChatEventArgs>();
                Assert.Equal("[r][SERVER]: server going down", console.ToString());
                Assert.Equal(SoundEffectType.ui_info, console.GetSound(host.Accounts.System).Type);

                // Only the whole word is masked: "Fuck" becomes **** in both ToString and Text,
                // while "shitake" stays as it is.
                Chat(host, "what the Fuck, shitake", "Ann", "", ChatType.CORP);
                var rude = host.Last<ChatEventArgs>();
                Assert.Equal("[g][CORP] Ann: what the ****, shitake", rude.ToString());
                Assert.Equal("what the ****, shitake", rude.Text);
                // This EVENT line keeps its text unmasked.
                Chat(host, "shit happens", "", "", ChatType.EVENT);
                Assert.Equal("[g]shit happens", host.Last<ChatEventArgs>().ToString());
                // With FilterProfanity off, nothing is masked.
                host.State.MySettings.Social.FilterProfanity = false;
                Chat(host, "piss off", "Ann", "", ChatType.ALLIANCE);
                Assert.Equal("[b][ALLIANCE] Ann: piss off", host.Last<ChatEventArgs>().ToString());

                // The chat sound is ui_chat at rate 0.96. Setting UiSound to 0 turns it off, and
                // GetSound then returns null.
                var sound = rude.GetSound(host.Accounts.System, host.State.MySettings);
                Assert.Equal(SoundEffectType.ui_chat, sound.Type);
                Assert.Equal(0.96f, sound.Rate);
                host.Accounts.System.UiSound = 0;
                Assert.Null(rude.GetSound(host.Accounts.System, host.State.MySettings));
            }
        }

        [Fact]
        public void GetNextReplyCyclesTheTenLatestPartnersMostRecentFirst()
        {
            using (var host = new TestHost())
            {
                host.LogIn();
                // The list is static: eleven new partners push out whatever earlier tests left.
                for (int i = 1; i <= 10; i++)
                    host.Server.Send(4, b => { b.Write("hey"); b.Write("R" + i); b.Write("pilot"); b.Write((sbyte)ChatType.PRIVATE); });
                // Our own message, echoed: the partner is the receiver.
                Chat(host, "hey", "Pilot", "R11", ChatType.PRIVATE);

                // Eleven partners were seen but the list holds ten, so R1 dropped out. The order
                // is R11 down to R2, most recent first, and the eleventh call wraps back to R11.
                var expected = Enumerable.Range(0, 10).Select(i => "/R" + (11 - i) + " ").ToList();
                Assert.Equal(expected, Enumerable.Range(0, 10).Select(i => host.State.GetNextReply()));
                Assert.Equal("/R11 ", host.State.GetNextReply());
                Assert.Equal("/R10 ", host.State.GetNextReply());

                // A partner already listed moves to the front (any case) and cycling restarts there.
                Chat(host, "again", "r5", "Pilot", ChatType.PRIVATE);
                // "r5" replaces R5 with its new casing and comes first; the others keep their
                // order with R5 gone: r5, R11 down to R6, then R4.
                Assert.Equal(new[] { "/r5 ", "/R11 ", "/R10 ", "/R9 ", "/R8 ", "/R7 ", "/R6 ", "/R4 " },
                    Enumerable.Range(0, 8).Select(i => host.State.GetNextReply()));
            }
        }
    }
}
