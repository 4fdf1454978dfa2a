using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Client.Events {
  /// <summary>
  /// One side of a trade offer: the player and what they put up.
  /// </summary>
  public class TradeParty {

    private ClientPlayer  _player;
    private int           _credits;
    private int           _blackDollars;
    private EquipmentItem _item;

    public ClientPlayer Player {
      get { return _player; }
      protected internal set { _player = value; }
    }

    public int Credits {
      get { return _credits; }
      protected internal set { _credits = value; }
    }

    public int BlackDollars {
      get { return _blackDollars; }
      protected internal set { _blackDollars = value; }
    }

    /// <summary>
    /// Null when no item is offered.
    /// </summary>
    public EquipmentItem Item {
      get { return _item; }
      protected internal set { _item = value; }
    }
  }
}
