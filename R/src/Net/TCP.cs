/*
 * Runs a TCP client socket with asynchronous connect and send calls and reports results through
 * ConnectionComplete and Error from the base class. Send does nothing until a connection exists.
 * It frames each Packet with its length, passes it through cyrpto.Convert and queues it under lck,
 * so concurrent callers cannot interleave these steps.
 */
using System.Net.Sockets;
using System;
using UnityEngine;


namespace R.Net
{
    /// <summary>
    /// Olaylarla çalışan, arka planda bağlanıp gönderen basit TCP istemcisi.
    /// </summary>
    public class TCP : EventManager
    {
        public Socket socket;
        public object lck = new object();
        public Cyrpto cyrpto = new Cyrpto();
        /// <summary>
        /// Sunucuya bağlanır; sonuç eventConnectionComplete ile bildirilir.
        /// </summary>
        /// <param name="host">Sunucu adresi</param>
        /// <param name="port">Sunucu portu</param>
        public void Connect(string host, int port)
        {
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // BeginConnect returns at once, and ConnectCompleted may run on another thread, so
                // connection handlers may not run on the caller's thread.
                socket.BeginConnect(host, port, new AsyncCallback(ConnectCompleted), null);
            }
            catch (Exception e)
            {
                // Synchronous failures report false before logging the error text.
                ConnectionComplete(false);
                Error("TCP : Connect " + e);
            }
        }

        private void ConnectCompleted(IAsyncResult ar)
        {
            try
            {
                socket.EndConnect(ar);
            }
            catch (Exception e)
            {
                ConnectionComplete(false);
                Error("TCP : ConnectCompleted " + e);
                return;
            }
            ConnectionComplete(true);
        }
        /// <summary>
        /// Bağlantıyı güvenli bir şekilde kapatır.
        /// </summary>
        public virtual void Close()
        {
            if (socket == null)
                return;
            // Shutdown is tried only on a connected socket. Close runs either way, and socket is
            // not reset to null.
            if (socket.Connected)
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            socket.Close();
        }
        /// <summary>
        /// Paketi uzunluğuyla birlikte gönderir; ilk 6 byte dışındakiler cyrpto ile şifrelenir.
        /// </summary>
        /// <param name="packet">Gönderilecek paket</param>
        public void Send(Packet packet)
        {
            try
            {
                lock (lck)
                {
                    // When there is no connected socket, the packet is dropped without an error.
                    if (socket != null && socket.Connected)
                    {
                        byte[] dataToSend = packet.GetBuffer(true);
                        // Only the array that cyrpto.Convert returns is sent.
                        dataToSend = cyrpto.Convert(dataToSend, 6, dataToSend.Length);
                        socket.BeginSend(dataToSend, 0, dataToSend.Length, SocketFlags.None, new AsyncCallback(SendingCompleted), null);
                    }
                }
            }
            catch (Exception e)
            {
                Error("TCP : Send " + e);
            }
        }

        private void SendingCompleted(IAsyncResult ar)
        {
            try
            {
                // EndSend is skipped once the socket has disconnected. Failures only reach Error.
                if (socket.Connected)
                    socket.EndSend(ar);
            }
            catch (Exception e)
            {
                Error("TCP : SendingCompleted " + e);
            }
        }
    }
}
