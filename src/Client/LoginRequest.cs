/*
 * Carries the account, server and device details for a login and turns them into the login network
 * message. GetDeviceType and GetDeviceID bound the device text to fixed lengths, and their results
 * are passed into Serialize together with an IV and key. Serialize encrypts each text field
 * separately with Rijndael in CBC mode and PKCS7 padding, then writes the lengths, the ciphertexts
 * and the flags. Success can be set only from inside the library.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.Library.Client
{
    public class LoginRequest
    {
        public string ServerIP { get; set; }
        public int ServerPort { get; set; }

        public DistributionType Distribution { get; set; }
        public string VersionIdentity { get; set; }
        public sbyte ServerID { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        
        public string DeviceID { get; set; }
        public string DeviceOS { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceName { get; set; }

        public bool Success { get; protected internal set; }

        public bool IsNewAccount { get; set; }
        public bool IsHardcore { get; set; }

        // only supplied if IsNewAccount = true
        public byte FaceByte { get; set; }
        public byte AttributeByte { get; set; }
        public byte HairByte { get; set; }

        /// <summary>
        /// Each part goes through Util.Regex, is trimmed, has runs of spaces collapsed to one, and
        /// is cut to 35, 62 or 21 characters. The parts are joined with single spaces and
        /// lowercased, so the result is at most 35 + 1 + 62 + 1 + 21 = 120 characters.
        /// </summary>
        protected internal string GetDeviceType()
        {
            string os = Util.Regex(DeviceOS, true, true, true).Trim();
            // Replacing double spaces repeatedly collapses any run; for example, five spaces
            // become three, then two, then one.
            while (os.Contains("  "))
                os = os.Replace("  ", " ");

            if (os.Length > 35)
                os = os.Substring(0, 35);

            string model = Util.Regex(DeviceModel, true, true, true).Trim();
            while (model.Contains("  "))
                model = model.Replace("  ", " ");

            if (model.Length > 62)
                model = model.Substring(0, 62);

            string deviceName = Util.Regex(DeviceName, true, true, true).Trim();
            while (deviceName.Contains("  "))
                deviceName = deviceName.Replace("  ", " ");

            if (deviceName.Length > 21)
                deviceName = deviceName.Substring(0, 21);

            return (os + " " + model + " " + deviceName).ToLower();
        }
        protected internal string GetDeviceID()
        {
            string result = Util.Regex(DeviceID, true, true, false).ToLower();
            // Capped at 120 characters, the same as the longest possible device type.
            return result.Length <= 120 ? result : result.Substring(0, 120);
        }
        protected internal INetworkData Serialize(byte[] iv, sbyte[] skey, string deviceId, string deviceType)
        {
            INetworkData data = new RequestBuffer(-67, 0x400 /* 1024 */);

            byte[] nameBytes = Util.ASCII.GetBytes(Name);
            byte[] passwordBytes = Util.ASCII.GetBytes(Password);
            byte[] deviceIdBytes = Util.ASCII.GetBytes(deviceId);
            byte[] deviceTypeBytes = Util.ASCII.GetBytes(deviceType);
            byte[] versionBytes = Util.ASCII.GetBytes(GameSettings.GetClientVersion(Distribution, VersionIdentity));
            byte[] key = new byte[0x10];
            // Only the first 16 entries of skey form the key, which gives a 128-bit key; an skey
            // with fewer than 16 entries makes BlockCopy throw.
            Buffer.BlockCopy(skey, 0, key, 0, 0x10);
            RijndaelManaged rijndael = new RijndaelManaged
            {
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                Key = key,
                IV = iv
            };
            // Each field is encrypted on its own, with a new encryptor and the same IV. PKCS7
            // always adds padding, so each ciphertext is the field length rounded up to the next
            // multiple of 16: a 5-byte name becomes 16 bytes and a 16-byte name becomes 32.
            nameBytes = rijndael.CreateEncryptor().TransformFinalBlock(nameBytes, 0, nameBytes.Length);
            passwordBytes = rijndael.CreateEncryptor().TransformFinalBlock(passwordBytes, 0, passwordBytes.Length);
            deviceIdBytes = rijndael.CreateEncryptor().TransformFinalBlock(deviceIdBytes, 0, deviceIdBytes.Length);
            deviceTypeBytes = rijndael.CreateEncryptor().TransformFinalBlock(deviceTypeBytes, 0, deviceTypeBytes.Length);
            versionBytes = rijndael.CreateEncryptor().TransformFinalBlock(versionBytes, 0, versionBytes.Length);

            // All five lengths come first as shorts, in the same order as the blobs that follow,
            // so the blobs can be split apart.
            data.Write((short)nameBytes.Length);
            data.Write((short)passwordBytes.Length);
            data.Write((short)deviceIdBytes.Length);
            data.Write((short)deviceTypeBytes.Length);
            data.Write((short)versionBytes.Length);
            data.Write(nameBytes);
            data.Write(passwordBytes);
            data.Write(deviceIdBytes);
            data.Write(deviceTypeBytes);
            data.Write(versionBytes);
            data.Write(IsNewAccount);
            data.Write(IsHardcore);
            data.Write(ServerID);
            // The appearance bytes are written only for new accounts, each widened to a short.
            if (IsNewAccount)
            {
                data.Write((short)FaceByte);
                data.Write((short)AttributeByte);
                data.Write((short)HairByte);
            }
            return data;
        }
    }
}
