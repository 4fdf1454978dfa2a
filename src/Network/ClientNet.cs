using System;
using System.Collections.Generic;
using System.Net.Sockets;
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Network.Commands;
using TheInfiniteBlack.Library.Network.Requests;

namespace TheInfiniteBlack.Library.Network {
	/// <summary>
	/// The client's connection. Each received payload is read into a command on the socket's
	/// thread and queued; the game thread takes them with GetNextCommand. Commands that need the
	/// GameState to read part of their payload keep their buffer and read it in Execute.
	/// </summary>
	public class ClientNet : DataReceiver, INetwork {
		public byte[] IV { get; set; }

		/// <summary>Starts receiving, opens the sender and restarts both keep-alive clocks.</summary>
		public override void Connect(Socket socket) {
			base.Connect(socket);
			var sender = new DataSender(socket);
			lock (_mutex)
				_sender = sender;
			_lastAliveSentMS = _lastAliveGotMS = Environment.TickCount;
		}
		/// <summary>Closes the receiver and the sender, forgets the IV and drops unread commands.</summary>
		public override void Disconnect(string reason) {
			base.Disconnect(reason);
			DataSender sender;
			lock (_mutex) {
				sender = _sender;
				_sender = null;
				IV = null;
				_commands.Clear();
			}
			if (sender != null)
				sender.Disconnect(reason);
		}
		/// <summary>Does nothing while not connected.</summary>
		public void Send(INetworkData data) {
			DataSender sender;
			lock (_mutex)
				sender = _sender;
			if (sender != null && Connected)
				sender.Send(data);
		}
		public Command GetNextCommand() {
			lock (_mutex)
				return _commands.Count > 0 ? _commands.Dequeue() : null;
		}
		/// <summary>
		/// Disconnects when no Alive has arrived for 30 s since the last one (or the connect);
		/// otherwise sends an Alive when 5 s have passed since the last one sent.
		/// </summary>
		public void TryDoAlive(GameState state) {
			if (!Connected)
				return;
			// Differences of TickCount stay right across its wrap.
			var now = Environment.TickCount;
			if (now - _lastAliveGotMS >= AliveTimeoutMS) {
				state.Disconnect("Connection Timed Out");
				return;
			}
			if (now - _lastAliveSentMS >= AliveIntervalMS) {
				_lastAliveSentMS = now;
				Send(RequestAlive.Create());
			}
		}
		public void GotAlive(GameState state) {
			_lastAliveGotMS = Environment.TickCount;
		}

		protected override void OnData(sbyte[] data) {
			var input = new ResponseBuffer(data);
			var id = input.Get();
			var command = Create(id, input);
			if (command == null) {
				Log.I(this, "OnData", "Dropped unknown command " + id + " (" + data.Length + " bytes)");
				return;
			}
			lock (_mutex)
				_commands.Enqueue(command);
		}

		/// <summary>The command for the id, reading its fields from input; null for an unknown id.</summary>
		private static Command Create(sbyte id, IByteBuffer input) {
			switch (id) {
				case 1: return new HandshakeCommand(input);
				case 2: return new AliveCommand();
				case 3: return new ShowNoticeCommand(input);
				case 4: return new ShowChatMessageCommand(input);
				case 5: return new LoginSuccessCommand(input);
				case 6: return new SetLocationCommand(input);
				case 7: return new SetEntityCommand(input);
				case 8: return new RemoveEntityCommand(input);
				case 9: return new SetFollowCommand(input);
				case 10: return new SetPvPFlagCommand(input);
				case 11: return new ShowAttackCommand(input);
				case 12: return new ShowHarvestCommand(input);
				case 13: return new ShowGainItemCommand(input);
				case 14: return new ShowGainXpCommand(input);
				case 15: return new ShowMoneyEventCommand(input);
				case 16: return new ShowTradeCommand(input);
				case 17: return new ShowCorpInviteCommand(input);
				case 18: return new ShowAllianceInviteCommand(input);
				case 19: return new CreateAuctionCommand(input);
				case 20: return new RemoveAuctionCommand(input);
				case 21: return new SetPlayerCommand(input);
				case 22: return new SetCorporationCommand(input);
				case 23: return new SetAllianceCommand(input);
				case 24: return new SetSectorCommand(input);
				case 25: return new SetBankCommand(input);
				case 26: return new SetBuyablesCommand(input);
				case 27: return new SetShipBankCommand(input);
				case 28: return new SetCooldownCommand(input);
				default: return null;
			}
		}

		private const int AliveIntervalMS = 5000;
		private const int AliveTimeoutMS = 30000;

		private readonly object _mutex = new object();
		private readonly Queue<Command> _commands = new Queue<Command>();
		private DataSender _sender;
		private int _lastAliveSentMS;
		private int _lastAliveGotMS;
	}
}
