/*
 * Builds the log entry raised on a successful login. The player and ship are fixed at construction
 * and exposed read-only. The text is a welcome line holding the player's name, the entry passes
 * every filter, and it carries no sound.
 */
using System.Text;
using TheInfiniteBlack.Library.Client.Settings;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// Log event for a successful login, carrying the player and the ship they fly.
  /// </summary>
  public class LoginSuccessEventArgs : GameEventArgs {

    private readonly ClientPlayer _player;
    private readonly Ship         _ship;

    public override GameEventType EventType {
      get { return GameEventType.LoginSuccess; }
    }

    public ClientPlayer Player {
      get { return _player; }
    }

    public Ship Ship {
      get { return _ship; }
    }

    public LoginSuccessEventArgs(IGameState state, ClientPlayer player, Ship ship) : base(state) {
      _player = player;
      _ship   = ship;
    }

    public override void AppendText(StringBuilder sb) {
      sb.Append("[g]Login Successful! Welcome, ");
      // The name is appended between the opening "[g]" tag and the closing "![-]", so it sits
      // inside the same markup span as the greeting.
      _player.AppendName(sb, false);
      sb.Append("![-]");
    }

    public override bool IsVisible(GameEventsFilter filter) {
      // The filter parameter is never read, so this returns true for any filter, including null.
      return true;
    }

    public override EventSoundEffect GetSound(SystemSettings systemSettings, AccountSettings accountSettings) {
      return null;
    }
  }
}
