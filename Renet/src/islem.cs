/*
 * Static byte array helpers: kes copies a slice into a new array, and the birlestir overloads join
 * arrays end to end in argument order, so packet fields can be built and split.
 */
using System.Collections.Generic;
using System;

namespace Renet
{
	public class islem
	{

		/// <summary>
		/// Girilen byte dizisini alır, Verilen başlangıç noktası ve uzunluktan
		/// itibaren byte dizisini keser ve yeni dizi olarak verir.
		/// </summary>
		/// <param name="veri">Byte dizisi</param>
		/// <param name="sira">Byte dizisi başlangıç noktası</param>
		/// <param name="uzunluk">Byte dizisi uzunluk</param>
		/// <returns></returns>
		public static byte[] kes(byte[] veri, int sira, int uzunluk)
		{
			byte[] yeni_byte = new byte[uzunluk];
			// Array.Copy throws if sira plus uzunluk runs past veri's end, which is how Paket's
			// decoding fails on a short field.
			Array.Copy(veri, sira, yeni_byte, 0, uzunluk);
			return yeni_byte;
		}
		
		
		/// <summary>
		/// Prefixes one byte, so tag 3 before {a,b,c} gives {3,a,b,c}.
		/// </summary>
		public static byte[] birlestir(byte Veri1, byte[] Veri2){
			
			byte[] paketDizi = new byte[1 + Veri2.Length];
			paketDizi[0]=Veri1;
			Veri2.CopyTo(paketDizi, 1);
			
			return paketDizi;
		}
		
		public static byte[] birlestir(byte[] Veri1, byte[] Veri2){
			
			byte[] paketDizi = new byte[Veri1.Length + Veri2.Length];
			Veri1.CopyTo(paketDizi, 0);
			Veri2.CopyTo(paketDizi, Veri1.Length);
			
			return paketDizi;
		}
		
		public static byte[] birlestir(params byte[][] Veri)
		{
			// A single array is returned as is, not copied, so a later change to it shows in both.
			if(Veri.Length==1) return (Veri[0]);
			
			int xLength=0; int xSira=0;
			// The total length is summed first so the result is allocated once, and each array is
			// then copied at the running offset xSira.
			for (int x = 0; x < Veri.Length; x++) { xLength += Veri[x].Length; }
			
			byte[] paketDizi = new byte[xLength];
			for (int x = 0; x < Veri.Length; x++) 
			{ 
				Veri[x].CopyTo(paketDizi, xSira);
				xSira +=Veri[x].Length;
			}

			return paketDizi;
		}
		
		public static byte[] birlestir(List<byte[]> Veri)
		{
			// Behaves like the array overload, and an empty list gives an empty array.
			if(Veri.Count==1) return (Veri[0]);
			
			int xLength=0; int xSira=0;
			for (int x = 0; x < Veri.Count; x++) { xLength += Veri[x].Length; }
			
			byte[] paketDizi = new byte[xLength];
			for (int x = 0; x < Veri.Count; x++) 
			{ 
				Veri[x].CopyTo(paketDizi, xSira);
				xSira +=Veri[x].Length;
			}

			return paketDizi;
		}
		
		
	}
}
