/*
 * Decodes a received byte array into a list of fields. For RpcD and sistem packets each field
 * follows a one-byte tag that gives its length; any other packet type is kept as one field. Errors
 * are printed, not thrown.
 */
using System.Collections.Generic;
using System;

namespace Renet
{
	public class Paket
	{
		public PaketTipi				PaketTipi;
		public int				PaketAdi;	
		public List<byte[]>		PaketVeri = new List<byte[]>();

		public Paket()
		{
		}
		
		/// <summary>
		/// GelenPaket metodu ile gelen byte dizisi
		/// paket tipine göre parçalara ayrılır ve
		/// her parça listeye eklenir.
		/// </summary>
		/// <param name="veri_byte">byte dizisi</param>
		public void GelenPaket(byte[] veri_byte, PaketTipi paket_tipi, byte paket_adi)
		{
			try
			{
				// Clearing first keeps a reused Paket from mixing packets, but after an error it
				// still holds the fields read before the failure.
				PaketVeri.Clear();
				PaketTipi = paket_tipi;
				PaketAdi = paket_adi;
				
				switch(paket_tipi)
				{
					case Renet.PaketTipi.RpcD:
					case Renet.PaketTipi.sistem:
						for(int x=0; x < veri_byte.Length;)
						{
							byte datasize = veri_byte[x];
							x++;
							
							// Tags below 100 are the field length itself, so [3,a,b,c] gives one
							// three-byte field.
							if (datasize < 100) 
								{PaketVeri.Add(islem.kes(veri_byte, x, datasize)); x+=datasize;}
							
							if (datasize == 100)
							{
								// Tag 100 reads a four-byte length in machine byte order and
								// rejects a length that runs past the array's end.
								int length = BitConverter.ToInt32(veri_byte, x); x+=4;
								if (length < 0 || length > veri_byte.Length - x)
									throw new ArgumentOutOfRangeException("length");
								PaketVeri.Add(islem.kes(veri_byte, x, length)); x+=length;
							}
							
							if (datasize > 100)
							{
								// Tags 102 to 104 mark fixed 8, 12 and 16 byte fields, while tag
								// 101 or a tag above 104 reads nothing after itself.
								if (datasize == 102) { PaketVeri.Add(islem.kes(veri_byte, x, 8)); x+=8; }
								if (datasize == 103) { PaketVeri.Add(islem.kes(veri_byte, x, 12)); x+=12; }
								if (datasize == 104) { PaketVeri.Add(islem.kes(veri_byte, x, 16)); x+=16; }
							}
						}
					break;
						
					default: PaketVeri.Add(veri_byte); break;
				}
				
				return;
			}
			catch (Exception hata)
			{
				Console.WriteLine("Hata : Paket : GelenPaket : " + hata.Message);
			}
		}
	}
}
