/*
 * Tests TCP against a loopback listener and EventManager's event delivery. The first test connects
 * with a keyed Cyrpto, sends a Packet and decodes the frame by hand: a four-byte total length,
 * then the payload, whose bytes from index six onward must be converted back with the same key.
 * The second connects to a port with nothing listening and expects a false completion plus an
 * error text. The third checks that events fire at once unless unity is set, that RunEvent then
 * drains the queue once, and that after ResetEvent no handler sees later events in either mode.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using R;
using R.Net;
using Xunit;

public class NetTests
{
    /// <summary>
    /// Every await is capped at ten seconds, so a hung socket fails the test instead of blocking
    /// the run.
    /// </summary>
    static readonly TimeSpan wait = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task TcpConnectsAndSendsThePacketEncryptedFromByteSix()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var tcp = new TCP { cyrpto = new Cyrpto("anahtar") };
        var connected = new TaskCompletionSource<bool>();
        tcp.eventConnectionComplete += ok => connected.TrySetResult(ok);
        tcp.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using TcpClient peer = await listener.AcceptTcpClientAsync().WaitAsync(wait);
        Assert.True(await connected.Task.WaitAsync(wait));

        var packet = new Packet();
        packet.writeInt16(12);
        packet.writeString("merhaba");
        packet.writeInt32(-5);
        tcp.Send(packet);

        NetworkStream stream = peer.GetStream();
        byte[] received = new byte[4];
        await stream.ReadExactlyAsync(received).AsTask().WaitAsync(wait);
        // The Int32 header counts its own four bytes, so resizing to it and reading from offset 4
        // fetches exactly the rest of the frame.
        Array.Resize(ref received, BitConverter.ToInt32(received));
        await stream.ReadExactlyAsync(received, 4, received.Length - 4).AsTask().WaitAsync(wait);
        // The converted range starts at byte six and needs the same key as the sender; reading
        // starts at index 4 to skip the length header.
        var reader = new Packet { buffer = new Cyrpto("anahtar").Convert(received, 6, received.Length), index = 4 };
        Assert.Equal(12, reader.readInt16());
        Assert.Equal("merhaba", reader.readString());
        Assert.Equal(-5, reader.readInt32());
        // The cursor ending exactly at received.Length shows the header length matches the
        // payload, with no bytes left over.
        Assert.Equal(received.Length, reader.index);

        tcp.Close();
        Assert.False(tcp.socket.Connected);
        // A read of zero bytes means the peer saw an orderly shutdown after Close.
        Assert.Equal(0, await stream.ReadAsync(new byte[1]).AsTask().WaitAsync(wait));
        listener.Stop();
    }

    [Fact]
    public async Task TcpReportsARefusedConnection()
    {
        // Starting and stopping a listener yields a port with nothing behind it, so the connect is
        // refused.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        var tcp = new TCP();
        var connected = new TaskCompletionSource<bool>();
        var error = new TaskCompletionSource<string>();
        tcp.eventConnectionComplete += ok => connected.TrySetResult(ok);
        tcp.eventError += message => error.TrySetResult(message);
        tcp.Connect("127.0.0.1", port);
        // A refused connect still raises the completion event, carrying false.
        Assert.False(await connected.Task.WaitAsync(wait));
        Assert.StartsWith("TCP : ", await error.Task.WaitAsync(wait));
    }

    [Fact]
    public void EventsAreRaisedAtOnceOrQueuedUntilRunEventAndNoneAfterReset()
    {
        var events = new EventManager();
        string error = null;
        var connected = new List<bool>();
        events.eventError += message => error = message;
        events.eventConnectionComplete += ok => connected.Add(ok);

        events.Error("hemen");
        Assert.Equal("hemen", error);

        events.unity = true;
        events.Error("sonra");
        events.ConnectionComplete(true);
        Assert.Equal("hemen", error);
        Assert.Empty(connected);
        events.RunEvent();
        Assert.Equal("sonra", error);
        Assert.Equal(new[] { true }, connected);
        // A second RunEvent raises nothing, so the first one emptied the queue.
        events.RunEvent();
        Assert.Equal(new[] { true }, connected);

        events.ResetEvent();
        events.Error("yok");
        events.ConnectionComplete(false);
        events.RunEvent();
        events.unity = false;
        events.Error("yok");
        events.ConnectionComplete(false);
        Assert.Equal("sonra", error);
        Assert.Equal(new[] { true }, connected);
    }
}
