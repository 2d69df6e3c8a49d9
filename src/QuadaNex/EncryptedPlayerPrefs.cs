using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace QuadaNex
{
    /// <summary>
    /// Save layer over PlayerPrefs. A value is stored under its key as "n:data:check": data is the
    /// value encrypted with the private key and keys[n] (n drawn at random), check a hash of key and
    /// data under the same keys. A value that fails its check reads as the default.
    /// </summary>
    public static class EncryptedPlayerPrefs
    {
        public static string SetPrivatKey;
        public static string[] keys;

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            var index = UnityEngine.Random.Range(0, keys.Length);
            var bytes = Encoding.UTF8.GetBytes(value);
            var data = Convert.ToBase64String(CreateAes(index).CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            PlayerPrefs.SetString(key, string.Format("{0}:{1}:{2}", index, data, Check(index, key, data)));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            var parts = PlayerPrefs.GetString(key).Split(':');
            int index;
            if (parts.Length != 3 || !int.TryParse(parts[0], out index) || index < 0 || index >= keys.Length
                || parts[2] != Check(index, key, parts[1]))
            {
                return defaultValue;
            }
            var bytes = Convert.FromBase64String(parts[1]);
            return Encoding.UTF8.GetString(CreateAes(index).CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
        }

        private static byte[] Secret(int index)
        {
            return SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(SetPrivatKey + keys[index]));
        }

        private static Aes CreateAes(int index)
        {
            var aes = Aes.Create();
            aes.Key = Secret(index);
            aes.IV = new byte[16];
            return aes;
        }

        private static string Check(int index, string key, string data)
        {
            return Convert.ToBase64String(new HMACSHA256(Secret(index)).ComputeHash(Encoding.UTF8.GetBytes(key + ":" + data)));
        }
    }
}
