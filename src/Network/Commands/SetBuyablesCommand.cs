/*
 * Decodes a buyables update from a byte buffer and applies it to the client state. The constructor
 * reads every field in a fixed order, and Execute then hands them all to Buyables.Set in a single
 * call, so Set never sees a partial update.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands {
	/// <summary>
	/// Bank and inventory room, and the stock and hold flag of each combat boost.
	/// </summary>
	public class SetBuyablesCommand : Command {
		public SetBuyablesCommand(IByteBuffer input) {
			// The read order must match the sender's layout: two shorts, then three int-and-bool
			// pairs. Swapping any two reads shifts every later field.
			_bankCap = input.GetShort();
			_inventoryCap = input.GetShort();
			_tactics = input.GetInt();
			_suspendTactics = input.GetBool();
			_superCharge = input.GetInt();
			_suspendSuperCharge = input.GetBool();
			_mindSurge = input.GetInt();
			_suspendMindSurge = input.GetBool();
		}
		public override void Execute(GameState state) {
			// The arguments are passed in the same order they were read. Each boost's count is
			// followed by its suspend flag.
			state.Buyables.Set(_bankCap, _inventoryCap, _tactics, _suspendTactics, _superCharge, _suspendSuperCharge,
				_mindSurge, _suspendMindSurge);
		}

		private readonly short _bankCap;
		private readonly short _inventoryCap;
		private readonly int _tactics;
		private readonly bool _suspendTactics;
		private readonly int _superCharge;
		private readonly bool _suspendSuperCharge;
		private readonly int _mindSurge;
		private readonly bool _suspendMindSurge;
	}
}
