/*
 * Converts between strings and UTF-8 bytes; byteToString decodes only uzunluk bytes starting at
 * index sira.
 */
using System.Text;

namespace R.Process
{
    public static class Rconvert
    {
        public static byte[] strigToByte(string value)
        {
            return new UTF8Encoding().GetBytes(value);
        }
        public static string byteToString(byte[] deger, int sira, int uzunluk)
        {
            return new UTF8Encoding().GetString(deger, sira, uzunluk);
        }
    }
}
