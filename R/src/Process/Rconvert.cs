using System.Text;

namespace R.Process
{
    public static class Rconvert
    {
        public static byte[] strigToByte(string value)
        {
            System.Text.UTF8Encoding ascEnc = new System.Text.UTF8Encoding();
            return ascEnc.GetBytes(value);
        }
        public static string byteToString(byte[] deger, int sira, int uzunluk)
        {
            System.Text.UTF8Encoding ascEnc = new System.Text.UTF8Encoding();
            return ascEnc.GetString(deger, sira, uzunluk);
        }
    }
}
