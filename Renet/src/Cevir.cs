using System.Text;

namespace Renet
{
	/// <summary>
	/// Bu class içerisindeki metodlar byte dizilerini ve string
	/// değerleri birbirine çevirme işlemi yapmaktadır.
	/// 
	/// Genel Kullanım : 
	/// byte[] buffer = System.Text.Encoding.UTF8.GetBytes("String");
	/// System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
	/// </summary>
	public static class cevir
	{
		/// <summary>
		/// Bu metod string tipindeki variable değerini byte dizisine çevirmek için kullanılır.
		/// </summary>
		/// <param name="Veri">Byte dizisine çevirilmesi istenilen string.</param>
		/// <returns>UTF8 byte dizisi</returns>
		public static byte[] string_byte (string Veri)
		{			
			// Invalid surrogate characters are replaced rather than thrown, because this
			// constructor does not enable error detection; a null string throws.
			return new UTF8Encoding().GetBytes(Veri);
		}
		
		/// <summary>
		/// Bu metod byte dizisini string tipine çevirmek için kullanılır. 
		/// </summary>
		/// <param name="Veri">string tipindeki değerin elde edileceği byte dizisi</param>
		/// <param name="sira">dizinin başlangıç noktası</param>
		/// <param name="uzunluk">kesilen dizinin uzunluğu</param>
		/// <returns></returns>
		public static string byte_string(byte[] Veri, int sira, int uzunluk)
		{
			// sira and uzunluk must lie inside Veri. Malformed UTF-8 bytes decode to replacement
			// characters.
			return new UTF8Encoding().GetString(Veri, sira, uzunluk);
		}
	}
}
