/*
 * Applies a reversible XOR transform to byte arrays using a 256-entry table built from a key, and
 * decodes Base64 text through it. Running Convert twice with the same key and the same data length
 * restores the original bytes.
 */
using System;
using System.Text;

namespace R
{
    public class Cyrpto
    {
        private static Random rnd = new Random();
        private static string randomChar = "23456789ABCDEFGHJKLMNPRSTUVYZXW23456789";

        private byte[] keyMap;

        public Cyrpto()
        {
            Init();
        }
        public Cyrpto(string key)
        {
            SetKey(key);
        }

        void Init()
        {
            keyMap = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                // Base table before the key is mixed in: i=15 gives 255, and i=16 gives 272 % 256
                // = 16.
                keyMap[i] = (byte)((i * 17) % 256);
            }
        }

        public void SetKey(string key)
        {
            // The table is rebuilt first, so each SetKey call replaces the previous key instead of
            // stacking on it.
            Init();
            byte[] r_key = Encoding.UTF8.GetBytes(key);
            for (int i = 0; i < keyMap.Length; ++i)
            {
                // The key bytes repeat across all 256 entries; with a 3-byte key, entry 3 is XORed
                // with the first key byte again.
                keyMap[i] ^= r_key[i % r_key.Length];
            }
        }
        public string Decrypt(string value)
        {
            byte[] b64 = System.Convert.FromBase64String(value);
            byte[] d64 = Convert(b64);
            return Encoding.UTF8.GetString(d64);
        }

        public byte[] Convert(byte[] data)
        {
            return Convert(data, 0, data.Length);
        }
        public byte[] Convert(byte[] data, int startIndex, int endIndex)
        {
            int length = data.Length;
            // The start position in the table depends on the whole array's length, not on the
            // range; a 300-byte array starts at entry 44. The byte counter wraps from 255 back to
            // 0.
            byte hint = (byte)(length % 256);
            byte[] encrypt = new byte[length];

            for (int i = 0; i < length; ++i)
            {
                byte b = data[i];
                // Bytes outside [startIndex, endIndex) are copied unchanged and do not advance the
                // table position.
                if(i<startIndex || i>=endIndex)
                    encrypt[i] = b;
                else
                    encrypt[i] = (byte)(b ^ keyMap[hint++]);
            }

            return encrypt;
        }
    }
}
