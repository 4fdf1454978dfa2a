using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using TheInfiniteBlack.Library.Network;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Login or new-account request. Credentials and device strings are AES-encrypted into the
    /// request buffer by Serialize.
    /// </summary>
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
        /// Each part is filtered, has runs of spaces collapsed to one and is cut to its own limit
        /// (35, 62 and 21 characters). Joined with two spaces, the whole string is at most 120
        /// characters, the same cap as the device id. It is lower-cased.
        /// </summary>
        protected internal string GetDeviceType()
        {
            string str = Util.Regex(DeviceOS, true, true, true).Trim();
            while (str.Contains("  "))
                str = str.Replace("  ", " ");

            if (str.Length > 35)
                str = str.Substring(0, 35);

            string str2 = Util.Regex(DeviceModel, true, true, true).Trim();
            while (str2.Contains("  "))
                str2 = str2.Replace("  ", " ");

            if (str2.Length > 62)
                str2 = str2.Substring(0, 62);

            string str3 = Util.Regex(DeviceName, true, true, true).Trim();
            while (str3.Contains("  "))
                str3 = str3.Replace("  ", " ");

            if (str3.Length > 21)
                str3 = str3.Substring(0, 21);

            return (str + " " + str2 + " " + str3).ToLower();
        }
        protected internal string GetDeviceID()
        {
            string result = Util.Regex(DeviceID, true, true, false).ToLower();
            return result.Length <= 120 ? result : result.Substring(0, 120);
        }
        protected internal INetworkData Serialize(byte[] iv, sbyte[] skey, string deviceId, string deviceType)
        {
            // The tag and capacity of the request buffer. All five ciphertexts plus the trailing
            // fields must fit in 1024 bytes.
            INetworkData data = new RequestBuffer(-67, 0x400 /* 1024 */);

            byte[] temporary = Util.ASCII.GetBytes(Name);
            byte[] temporary2 = Util.ASCII.GetBytes(Password);
            byte[] temporary4 = Util.ASCII.GetBytes(deviceId);
            byte[] temporary5 = Util.ASCII.GetBytes(deviceType);
            byte[] temporary6 = Util.ASCII.GetBytes(GameSettings.GetClientVersion(Distribution, VersionIdentity));
            byte[] key = new byte[0x10];
            // Only the first 16 bytes of skey are used, giving an AES-128 key. skey must hold at
            // least 16 bytes, and iv must be 16 bytes.
            System.Buffer.BlockCopy(skey, 0, key, 0, 0x10);
            RijndaelManaged managed = new RijndaelManaged
            {
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                Key = key,
                IV = iv
            };
            // Each field is encrypted on its own with the same key and IV. PKCS7 always adds
            // padding, so a 5-byte name becomes 16 bytes and a 16-byte one becomes 32.
            temporary = managed.CreateEncryptor().TransformFinalBlock(temporary, 0, temporary.Length);
            temporary2 = managed.CreateEncryptor().TransformFinalBlock(temporary2, 0, temporary2.Length);
            temporary4 = managed.CreateEncryptor().TransformFinalBlock(temporary4, 0, temporary4.Length);
            temporary5 = managed.CreateEncryptor().TransformFinalBlock(temporary5, 0, temporary5.Length);
            temporary6 = managed.CreateEncryptor().TransformFinalBlock(temporary6, 0, temporary6.Length);

            // All five lengths are written before any data, in the same field order, so the reader
            // can split the blocks. The order must match the server's reader.
            data.Write((short)temporary.Length);
            data.Write((short)temporary2.Length);
            data.Write((short)temporary4.Length);
            data.Write((short)temporary5.Length);
            data.Write((short)temporary6.Length);
            data.Write(temporary);
            data.Write(temporary2);
            data.Write(temporary4);
            data.Write(temporary5);
            data.Write(temporary6);
            data.Write(IsNewAccount);
            data.Write(IsHardcore);
            data.Write(ServerID);
            // The appearance bytes are sent only for new accounts, each widened to a short.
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
