// The library's example: a Packet sent by R.Net.TCP to a local peer and read back there,
// then a Renet 'sistem' payload split into its fields.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using R;
using R.Net;
using Renet;
using UnityEngine;

// Values must be read back in this order: Int16, string, Vector3.
var packet = new Packet();
packet.writeInt16(7);
packet.writeString("merhaba");
packet.writeVector3(new Vector3(1, 2, 3));

// Port 0 lets the OS pick a free port, which LocalEndpoint then reports.
var listener = new TcpListener(IPAddress.Loopback, 0);
listener.Start();
var tcp = new TCP();
var connected = new ManualResetEventSlim();
tcp.eventConnectionComplete += ok => { Console.WriteLine("connection complete: " + ok); connected.Set(); };
tcp.eventError += Console.WriteLine;
tcp.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
using (TcpClient peer = listener.AcceptTcpClient())
{
    // Waiting for the completion event means Send runs only on a connected socket.
    connected.Wait();
    tcp.Send(packet);
    NetworkStream stream = peer.GetStream();
    byte[] received = new byte[4];
    stream.ReadExactly(received);
    // The four-byte header holds the total frame length, itself included.
    Array.Resize(ref received, BitConverter.ToInt32(received));
    stream.ReadExactly(received, 4, received.Length - 4);
    // The reader starts at index 4 to skip the header, and only bytes from index six onward are
    // converted back.
    var reader = new Packet { buffer = new Cyrpto().Convert(received, 6, received.Length), index = 4 };
    Console.WriteLine($"peer received {received.Length} bytes: {reader.readInt16()}, {reader.readString()}");
    Vector3 v = reader.readVector3();
    Console.WriteLine($"and the Vector3 ({v.x}, {v.y}, {v.z})");
    tcp.Close();
}
listener.Stop();

byte[] Field(string text)
{
    byte[] bytes = cevir.string_byte(text);
    // The leading byte is the UTF-8 byte count, so "dünya" gets 6, not 5.
    return islem.birlestir((byte)bytes.Length, bytes);
}
var paket = new Paket();
// The last argument becomes the packet's PaketAdi.
paket.GelenPaket(islem.birlestir(Field("selam"), Field("dünya")), PaketTipi.sistem, 1);
foreach (byte[] field in paket.PaketVeri)
    Console.WriteLine("field: " + cevir.byte_string(field, 0, field.Length));
