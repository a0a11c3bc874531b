using System.Collections.Concurrent;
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
        Assert.Equal("ve", cevir.byte_string(bytes, 5, 2));
    }

    [Fact]
    public void IDislemGivesEachIdOnceAcrossThreadsAndRestarts()
    {
        var ids = new IDislem();
        var taken = new ConcurrentBag<int>();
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
}
