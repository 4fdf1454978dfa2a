/*
 * Carries one chat or system message with its sender, receiver and channel type. AppendText writes
 * a moderator badge or the channel's markup, optionally runs the profanity filter, then lays out
 * the line by channel. IsVisible applies the channel filter and the player's ignore list, and
 * GetSound plays a chat sound only if some log or chat view would show the message. Profanity
 * filtering and ignoring both read the player's settings through the shared IGameState and are
 * skipped when those settings are null.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;

namespace TheInfiniteBlack.Library.Client.Events {
  public class ChatEventArgs : GameEventArgs {

    private readonly string   _receiver;
    private readonly string   _sender;
    private readonly ChatType _type;

    /// <summary>
    /// Not readonly because AppendText may overwrite it with the filtered text.
    /// </summary>
    private string _text;

    public override GameEventType EventType {
      get { return GameEventType.Chat; }
    }

    public string Text {
      get { return _text; }
    }

    public string Receiver {
      get { return _receiver; }
    }

    public string Sender {
      get { return _sender; }
    }

    public ChatType Type {
      get { return _type; }
    }

    public ChatEventArgs(IGameState state, string text, string receiver, string sender, ChatType type) : base(state) {
      _text     = text;
      _receiver = receiver;
      _sender   = sender;
      _type     = type;
    }

    public override void AppendText(StringBuilder sb) {
      // A moderator sender gets a fixed badge with markup tokens in place of the channel markup,
      // not in addition to it.
      if (GameSettings.IsModerator(_sender)) {
        sb.Append("[o]");
        sb.Append("[MOD]");
        sb.Append("[g]");
      } else sb.Append(_type.GetMarkup());
      // The system-generated types are never filtered. For other types the cleaned text is written
      // back into _text, so the Text property returns it afterwards and each later call cleans the
      // already cleaned text again.
      if (State.MySettings != null && State.MySettings.Social.FilterProfanity) {
        switch (_type) {
          case ChatType.CONSOLE:
          case ChatType.EVENT:
          case ChatType.ALERT:
          case ChatType.MARKET_EVENT:
            break;
          default:
            _text = ProfanityFilter.Clean(_text);
            break;
        }
      }
      // Player channels print "[CHANNEL] sender: text"; UNIVERSE uses the receiver as the bracket
      // label, PRIVATE prints "sender->receiver: text", and EVENT and ALERT print the text alone.
      // A type not matched here gets only the prefix.
      switch (_type) {
        case ChatType.UNIVERSE:
          sb.Append("[");
          sb.Append(_receiver);
          sb.Append("] ");
          sb.Append(_sender);
          sb.Append(": ");
          sb.Append(_text);
          break;
        case ChatType.SERVER:
          sb.Append("[SERVER] ");
          sb.Append(_sender);
          sb.Append(": ");
          sb.Append(_text);
          break;
        case ChatType.MARKET:
        case ChatType.MARKET_EVENT:
          sb.Append("[MARKET] ");
          sb.Append(_sender);
          sb.Append(": ");
          sb.Append(_text);
          break;
        case ChatType.CORP:
          sb.Append("[CORP] ");
          sb.Append(_sender);
          sb.Append(": ");
          sb.Append(_text);
          break;
        case ChatType.ALLIANCE:
          sb.Append("[ALLIANCE] ");
          sb.Append(_sender);
          sb.Append(": ");
          sb.Append(_text);
          break;
        case ChatType.SECTOR:
          sb.Append("[SECTOR] ");
          sb.Append(_sender);
          sb.Append(": ");
          sb.Append(_text);
          break;
        case ChatType.PRIVATE:
          sb.Append(_sender);
          sb.Append("->");
          sb.Append(_receiver);
          sb.Append(": ");
          sb.Append(_text);
          break;
        case ChatType.CONSOLE:
          sb.Append("[SERVER]: ");
          sb.Append(_text);
          break;
        case ChatType.EVENT:
        case ChatType.ALERT:
          sb.Append(_text);
          break;
      }
    }

    public override bool IsVisible(GameEventsFilter filter) {
      switch (_type) {
        case ChatType.CONSOLE:
        case ChatType.EVENT:
        case ChatType.ALERT:
        case ChatType.MARKET_EVENT:
          return filter.Chat[_type];
        default:
          // The ignore list applies only to the non-system types; the four system types above
          // bypass it.
          if (State.MySettings != null && State.MySettings.Social.IsIgnore(_sender)) return false;
          return filter.Chat[_type];
      }
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      if (accountSettings != null) {
        SocialSettings social = accountSettings.Social;
        // With account settings present, no sound plays unless the message passes at least one of
        // the event log filter and the seven chat-view filters, which also silences ignored
        // senders. With null account settings, as passed by the single-argument GetSound, this
        // check is skipped.
        if (!IsVisible(accountSettings.EventLog)
            && !IsVisible(social.UniverseChat)
            && !IsVisible(social.ServerChat)
            && !IsVisible(social.SectorChat)
            && !IsVisible(social.CorpChat)
            && !IsVisible(social.AllianceChat)
            && !IsVisible(social.MarketChat)
            && !IsVisible(social.EventsChat)) return null;
      }
      // Every matched type uses ui_chat with its own second argument, from 0.86 to 1.03, except
      // CONSOLE, which uses ui_info.
      if (systemSettings.UiSound > 0.0000001F) {
        switch (_type) {
          case ChatType.UNIVERSE:
            return new EventSoundEffect(SoundEffectType.ui_chat, 1.01F);
          case ChatType.SERVER:
            return new EventSoundEffect(SoundEffectType.ui_chat, 1.0F);
          case ChatType.CORP:
            return new EventSoundEffect(SoundEffectType.ui_chat, 0.96F);
          case ChatType.SECTOR:
            return new EventSoundEffect(SoundEffectType.ui_chat, 0.94F);
          case ChatType.PRIVATE:
            return new EventSoundEffect(SoundEffectType.ui_chat, 0.92F);
          case ChatType.ALLIANCE:
            return new EventSoundEffect(SoundEffectType.ui_chat, 0.98F);
          case ChatType.MARKET:
            return new EventSoundEffect(SoundEffectType.ui_chat, 1.02F);
          case ChatType.MARKET_EVENT:
            return new EventSoundEffect(SoundEffectType.ui_chat, 1.03F);
          case ChatType.EVENT:
            return new EventSoundEffect(SoundEffectType.ui_chat, 0.88F);
          case ChatType.ALERT:
            return new EventSoundEffect(SoundEffectType.ui_chat, 0.86F);
          case ChatType.CONSOLE:
            return new EventSoundEffect(SoundEffectType.ui_info, 0.8F);
        }
      }
      return null;
    }
  }
}
