/*
 * Round-trip tests for Packet, Cyrpto, Rconvert and Rmath. Writes and reads share one cursor, so
 * each Packet test sets index to 0 before reading back in the order written. The object test sends
 * a nested record holding a list, a dictionary, an enum and a [Private] field, then reads it into
 * an instance that already has data. The Cyrpto test checks that Convert undoes itself, that the
 * ranged form touches only its range, and that a key changes the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using R;
using R.Net;
using R.Process;
using UnityEngine;
using Xunit;

public enum Renk { kirmizi, yesil, mavi }

public class Ic
{
    public int sayi;
    public string ad;
}

/// <summary>
/// Covers a nested object, a list and dictionary holding nulls, an enum, and a [Private] field
/// whose transfer depends on the check flag.
/// </summary>
public class Kayit
{
    public Ic ic;
    public List<string> liste = new List<string>();
    public Dictionary<string, string> sozluk = new Dictionary<string, string>();
    public Renk renk;
    [Private] public string gizli;
}

public class RTests
{
    [Fact]
    public void PacketReadsBackWhatWasWrittenInOrder()
    {
        var when = new DateTime(2026, 12, 13, 23, 45, 1);
        var p = new Packet();
        p.writeBool(true); p.writeBoolArray(new[] { true, false });
        p.writeByte(200); p.writeByteArray(new byte[] { 1, 2 });
        p.writeInt16(-3); p.writeInt16Array(new short[] { 4, 5 });
        p.writeInt32(70000); p.writeInt32Array(new[] { 6, 7 });
        p.writeInt64(1L << 40); p.yazInt64Array(new[] { 8L, 9L });
        p.writeFloat(1.5f); p.writeFloatArray(new[] { 2.5f });
        p.writeDouble(3.25); p.writeDoubleArray(new[] { 4.125 });
        p.writeDecimal(10.01m); p.writeDecimalArray(new[] { 0.5m, 2m });
        p.writeChar('ş'); p.writeCharArray(new[] { 'a', 'ğ' });
        p.writeString("merhaba dünya"); p.writeStringArray(new[] { "a", "" });
        p.writeDateTime(when); p.writeDateTimeArray(new[] { when });
        p.writeVector2(new Vector2(1, 2)); p.writeVector2Array(new[] { new Vector2(3, 4) });
        p.writeVector3(new Vector3(1, 2, 3)); p.writeVector3Array(new[] { new Vector3(4, 5, 6) });
        p.writeVector4(new Vector4(1, 2, 3, 4)); p.writeVector4Array(new[] { new Vector4(5, 6, 7, 8) });
        p.writeEnum(Renk.mavi);
        // Rewinds the shared cursor so reads start at the first written value.
        p.index = 0;

        Assert.True(p.readBool()); Assert.Equal(new[] { true, false }, p.readBoolArray());
        Assert.Equal(200, p.readByte()); Assert.Equal(new byte[] { 1, 2 }, p.readByteArray());
        Assert.Equal(-3, p.readInt16()); Assert.Equal(new short[] { 4, 5 }, p.readInt16Array());
        Assert.Equal(70000, p.readInt32()); Assert.Equal(new[] { 6, 7 }, p.readInt32Array());
        Assert.Equal(1L << 40, p.readInt64()); Assert.Equal(new[] { 8L, 9L }, p.readInt64Array());
        Assert.Equal(1.5f, p.readFloat()); Assert.Equal(new[] { 2.5f }, p.readFloatArray());
        Assert.Equal(3.25, p.readDouble()); Assert.Equal(new[] { 4.125 }, p.readDoubleArray());
        Assert.Equal(10.01m, p.readDecimal()); Assert.Equal(new[] { 0.5m, 2m }, p.readDecimalArray());
        Assert.Equal('ş', p.readChar()); Assert.Equal(new[] { 'a', 'ğ' }, p.readCharArray());
        Assert.Equal("merhaba dünya", p.readString()); Assert.Equal(new[] { "a", "" }, p.readStringArray());
        Assert.Equal(when, p.readDateTime()); Assert.Equal(new[] { when }, p.readDatetimeArray());
        Assert.Equal(new Vector2(1, 2), p.readVector2()); Assert.Equal(new[] { new Vector2(3, 4) }, p.readVector2Array());
        Assert.Equal(new Vector3(1, 2, 3), p.readVector3()); Assert.Equal(new[] { new Vector3(4, 5, 6) }, p.readVector3Array());
        Assert.Equal(new Vector4(1, 2, 3, 4), p.readVector4()); Assert.Equal(new[] { new Vector4(5, 6, 7, 8) }, p.readVector4Dizi());
        Assert.Equal(Renk.mavi, p.readEnum<Renk>());
    }

    [Theory]
    [InlineData(-1)]
    [InlineData(int.MaxValue)]
    public void PacketRejectsArrayLengthOutsideTheBuffer(int length)
    {
        var p = new Packet();
        p.writeInt32(length);
        p.index = 0;
        // The buffer holds only the four-byte length, so both -1 and int.MaxValue must throw
        // instead of allocating or reading past the end.
        Assert.Throws<IndexOutOfRangeException>(() => p.readInt64Array());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PacketObjectComesBackWithPrivateFieldsSkippedWhenChecked(bool checkAttribute)
    {
        var sent = new Kayit { ic = new Ic { sayi = 7, ad = "iç" }, renk = Renk.yesil, gizli = "sır" };
        // The null entry comes back as an empty string, as does the null dictionary value.
        sent.liste.AddRange(new[] { "a", null, "c" });
        sent.sozluk["pi"] = "3.14";
        sent.sozluk["bos"] = null;
        var p = new Packet();
        p.writeObject(sent, checkAttribute);
        // The trailing 99 proves readObject leaves the cursor just after the object's bytes.
        p.writeInt32(99);
        p.index = 0;

        // Pre-filled keys: the result holds only the sent entries, so "eski" is dropped and "pi"
        // is overwritten rather than merged.
        var reused = new Kayit();
        reused.sozluk["pi"] = "eski";
        reused.sozluk["eski"] = "x";
        var got = (Kayit)p.readObject(reused, checkAttribute);
        Assert.Equal(7, got.ic.sayi);
        Assert.Equal("iç", got.ic.ad);
        Assert.Equal(new[] { "a", "", "c" }, got.liste);
        Assert.Equal(new Dictionary<string, string> { ["pi"] = "3.14", ["bos"] = "" }, got.sozluk);
        Assert.Equal(Renk.yesil, got.renk);
        // With the check on, gizli is skipped and keeps the reused instance's null.
        Assert.Equal(checkAttribute ? null : "sır", got.gizli);
        Assert.Equal(99, p.readInt32());
    }

    [Fact]
    public void CyrptoConvertIsItsOwnInverseAndKeepsBytesOutsideTheRange()
    {
        // Values 0 to 299 wrap after 255 when cast to byte.
        byte[] data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
        var cyrpto = new Cyrpto();
        byte[] whole = cyrpto.Convert(data);
        Assert.NotEqual(data, whole);
        Assert.Equal(data, cyrpto.Convert(whole));

        // The range is 6 inclusive to 20 exclusive: the first six bytes and everything from index
        // 20 stay as they were, and only the 14 bytes in between change.
        byte[] part = cyrpto.Convert(data, 6, 20);
        Assert.Equal(data.Take(6), part.Take(6));
        Assert.Equal(data.Skip(20), part.Skip(20));
        Assert.NotEqual(data.Skip(6).Take(14), part.Skip(6).Take(14));
        Assert.Equal(data, cyrpto.Convert(part, 6, 20));

        var keyed = new Cyrpto("anahtar");
        Assert.NotEqual(whole, keyed.Convert(data));
        // SetKey makes the default instance produce the same output as one built with that key.
        cyrpto.SetKey("anahtar");
        Assert.Equal(keyed.Convert(data), cyrpto.Convert(data));
        // Decrypt takes the Base64 of converted bytes and returns the original text.
        string base64 = Convert.ToBase64String(keyed.Convert(Encoding.UTF8.GetBytes("gizli metin")));
        Assert.Equal("gizli metin", keyed.Decrypt(base64));
    }

    [Fact]
    public void RconvertAndRmathTurnTextAndJoinArrays()
    {
        byte[] bytes = Rconvert.strigToByte("şeker");
        Assert.Equal(Encoding.UTF8.GetBytes("şeker"), bytes);
        // "ş" takes two UTF-8 bytes, so offset 2 with length 4 yields "eker".
        Assert.Equal("eker", Rconvert.byteToString(bytes, 2, 4));
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, Rmath.byteArrayCombine(new byte[] { 1 }, new byte[] { 2, 3 }, new byte[] { 4 }));
    }
}
