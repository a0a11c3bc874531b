/*
 * Tests the Renet helpers: cevir text and byte conversion, IDislem id handout, islem slicing and
 * joining, and how Paket splits an incoming payload into fields. For the sistem and RpcD types,
 * Paket reads a marker byte before each field to learn its length. Other types are kept whole. A
 * length that runs past the end is logged to the console, and the fields read before it are kept.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renet;
using Xunit;

public class RenetTests
{
    [Fact]
    public void CevirTurnsTextToBytesAndBack()
    {
        byte[] bytes = cevir.string_byte("çay ve şeker");
        Assert.Equal("çay ve şeker", cevir.byte_string(bytes, 0, bytes.Length));
        // "çay" takes four UTF-8 bytes and a space follows, so "ve" starts at byte 5.
        Assert.Equal("ve", cevir.byte_string(bytes, 5, 2));
    }

    [Fact]
    public void IDislemGivesEachIdOnceAcrossThreadsAndRestarts()
    {
        var ids = new IDislem();
        var taken = new ConcurrentBag<int>();
        // 2000 parallel Al calls must return 0 to 1999 with no repeats; Sifirla then restarts the
        // count at 0.
        Parallel.For(0, 2000, _ => taken.Add(ids.Al()));
        Assert.Equal(Enumerable.Range(0, 2000), taken.OrderBy(id => id));

        ids.Sifirla();
        Assert.Equal(0, ids.Al());
        Assert.Equal(1, ids.Al());
    }

    [Fact]
    public void IslemSlicesAndJoinsInOrder()
    {
        Assert.Equal(new byte[] { 2, 3 }, islem.kes(new byte[] { 1, 2, 3, 4 }, 1, 2));
        Assert.Equal(new byte[] { 5, 1, 2 }, islem.birlestir(5, new byte[] { 1, 2 }));
        Assert.Equal(new byte[] { 1, 2, 3 }, islem.birlestir(new byte[] { 1, 2 }, new byte[] { 3 }));
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, islem.birlestir(new byte[] { 1 }, new byte[] { 2, 3 }, new byte[] { 4 }));
        Assert.Equal(new byte[] { 1, 2, 3 }, islem.birlestir(new List<byte[]> { new byte[] { 1 }, new byte[] { 2, 3 } }));
    }

    [Theory]
    [InlineData(PaketTipi.sistem)]
    [InlineData(PaketTipi.RpcD)]
    public void PaketSplitsFieldsByMarker(PaketTipi tipi)
    {
        byte[] fixedField = { 1, 2, 3, 4, 5, 6, 7, 8 };
        // Marker 3 is followed by three bytes; marker 100 is followed by a four-byte Int32 length
        // 5 and then five bytes; marker 102 is followed by a fixed eight bytes.
        byte[] payload = islem.birlestir(
            islem.birlestir(3, cevir.string_byte("abc")),
            islem.birlestir(100, BitConverter.GetBytes(5)), cevir.string_byte("hello"),
            islem.birlestir(102, fixedField));
        var paket = new Paket();
        paket.GelenPaket(payload, tipi, 7);

        Assert.Equal(7, paket.PaketAdi);
        Assert.Equal(3, paket.PaketVeri.Count);
        Assert.Equal("abc", cevir.byte_string(paket.PaketVeri[0], 0, 3));
        Assert.Equal("hello", cevir.byte_string(paket.PaketVeri[1], 0, 5));
        Assert.Equal(fixedField, paket.PaketVeri[2]);
    }

    [Fact]
    public void PaketKeepsOtherTypesWholeAndLogsALengthPastTheEnd()
    {
        var paket = new Paket();
        // Under sistem, marker 2 takes {9, 9}; marker 100 then reads the length 50 from the next
        // four bytes, but only one byte remains, so the error is logged and the first field is
        // kept.
        byte[] payload = { 2, 9, 9, 100, 50, 0, 0, 0, 1 };
        paket.GelenPaket(payload, PaketTipi.duzenli, 1);
        Assert.Equal(new[] { payload }, paket.PaketVeri);

        var log = new StringWriter();
        TextWriter console = Console.Out;
        // Console.Out is redirected to capture the error log, and the finally block restores it
        // even if parsing throws.
        Console.SetOut(log);
        try { paket.GelenPaket(payload, PaketTipi.sistem, 1); }
        finally { Console.SetOut(console); }
        Assert.Equal(new[] { new byte[] { 9, 9 } }, paket.PaketVeri);
        Assert.StartsWith("Hata : Paket : GelenPaket", log.ToString());
    }
}
