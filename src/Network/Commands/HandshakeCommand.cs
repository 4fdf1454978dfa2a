/*
 * Parses the server's handshake, which is a length-prefixed IV followed by a protocol version. It
 * then either accepts it, storing the version and IV and continuing the connection, or fails the
 * login.
 */
using System;
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands {
	public class HandshakeCommand : Command {
		internal protected HandshakeCommand(IByteBuffer input) {
			var ivLen = input.Get();
			var signedIv = new sbyte[ivLen];
			input.Get(signedIv);
			_version = input.Get();
		
			_iv = new byte[ivLen];
			// Buffer.BlockCopy copies raw bits, so a signed value such as -1 becomes 255 in the
			// byte IV.
			Buffer.BlockCopy(signedIv, 0, _iv, 0, ivLen);
		}
		public override void Execute(GameState state) {
			Log.I(this, "Execute", "GOT HANDSHAKE: IV=" + _iv.Length + " BYTES -- VERSION " + _version);
			// A version is accepted when it is no newer than GameSettings.CompliantVersion, except
			// that -128 is always refused.
			if (GameSettings.CompliantVersion >= _version && _version != -128) {
				GameSettings.ServerVersion = _version;
				state.Net.IV = _iv;
				state.Connect(null);
			} else {
				state.OnLoginFailed("Wrong Client Version - Update Required");
			}
		}

		private readonly byte[] _iv;
		private readonly sbyte _version;
	}
}
