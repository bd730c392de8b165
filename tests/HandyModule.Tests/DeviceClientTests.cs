/*
 * Exercises DeviceClient over TCP against a TcpListener on a free loopback port, and over RS232
 * against a SerialStandIn. ConnectTo opens the client and accepts its socket, so each test can
 * read what was sent and write replies, while OnReceiveEvent adds each reply to a locked list. The
 * tests check several things: sends arrive unchanged, a reply comes in as an event, and a closing
 * peer comes in as an empty array. They also check that CloseConnect sends an exit message, that
 * with CRCEnable a frame whose last byte isn't the sum of the others is not sent, and that connect
 * failures give false.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using HandyModule;
using Xunit;

namespace HandyModule.Tests
{
    public class DeviceClientTests
    {
        /// <summary>
        /// These are the exact bytes CloseConnect sends to the peer: a fixed five-byte lead, "Exit"
        /// in ASCII, then 0x04, ten bytes in all.
        /// </summary>
        private static readonly byte[] ExitMessage = new byte[] { 0x1B, 0x54, 0x58, 0x54, 0x01 }
            .Concat(Encoding.ASCII.GetBytes("Exit")).Concat(new byte[] { 0x04 }).ToArray();

        private static byte[] Read(Socket peer, int count)
        {
            var data = new List<byte>();
            var buffer = new byte[256];
            // With a 5-second receive timeout, a missing byte throws SocketException instead of
            // hanging the test.
            peer.ReceiveTimeout = 5000;
            // The loop is needed because TCP may split the bytes over several Receive calls or
            // join them into one.
            while (data.Count < count)
            {
                int n = peer.Receive(buffer);
                // Receive returns 0 when the peer has closed, so Read then returns fewer than
                // count bytes.
                if (n == 0) break;
                data.AddRange(buffer.Take(n));
            }
            return data.ToArray();
        }

        private static DeviceClient ConnectTo(TcpListener listener, List<byte[]> received, out Socket peer)
        {
            var client = new DeviceClient();
            // The lock keeps the test thread from reading the list while the event handler adds to
            // it.
            client.OnReceiveEvent += (s, e) => { lock (received) received.Add(e.Data); };
            var args = new ConnectArgs { Type = ConnectType.TCPIP, IPAdress = "127.0.0.1", IPPort = ((IPEndPoint)listener.LocalEndpoint).Port };
            Assert.True(client.OpenConnect(args));
            // OpenConnect has already returned true, so the client's connection is waiting and
            // AcceptSocket returns it.
            peer = listener.AcceptSocket();
            return client;
        }

        [Fact]
        public void TcpLinkSendsReceivesAndSaysExit()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = new List<byte[]>();
            DeviceClient client = ConnectTo(listener, received, out Socket peer);
            Assert.True(client.Connected);

            // A command that awaits no reply gives whether it was sent.
            Assert.True(client.SendMethod("ABC"));
            Assert.True(client.SendMethod(new byte[] { 1, 2, 3 }));
            // "ABC" goes out as its ASCII bytes 0x41-0x43 with nothing added, and the byte array
            // follows it unchanged.
            Assert.Equal(new byte[] { 0x41, 0x42, 0x43, 1, 2, 3 }, Read(peer, 6));

            peer.Send(Encoding.ASCII.GetBytes("OK"));
            // The reply comes in through the event, so the test waits for the list to fill instead
            // of checking at once.
            Assert.True(TestHelpers.Until(() => { lock (received) return received.Count == 1; }));
            Assert.Equal("OK", Encoding.ASCII.GetString(received[0]));

            client.CloseConnect();
            Assert.False(client.Connected);
            // Asking for one byte more than the message holds shows that nothing follows it, since
            // Read stops when the close ends the stream.
            Assert.Equal(ExitMessage, Read(peer, ExitMessage.Length + 1));
            listener.Stop();
        }

        [Fact]
        public void PeerCloseGivesAnEmptyArray()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var received = new List<byte[]>();
            DeviceClient client = ConnectTo(listener, received, out Socket peer);

            peer.Close();
            Assert.True(TestHelpers.Until(() => { lock (received) return received.Count == 1; }));
            // A closed peer is reported as one event carrying an empty array, not as an exception.
            Assert.Empty(received[0]);
            listener.Stop();
        }

        [Fact]
        public void WrongCheckByteIsNotSent()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            DeviceClient client = ConnectTo(listener, new List<byte[]>(), out Socket peer);
            client.CRCEnable = true;

            // 0x10 + 0x20 = 0x30 is the check byte of the two bytes before it; a sum past 0xFF
            // wraps, so 0xF0 + 0x20 gives 0x10.
            client.SendMethod(new byte[] { 0x10, 0x20, 0x31 });
            client.SendMethod(new byte[] { 0x10, 0x20, 0x30 });
            client.SendMethod(new byte[] { 0xF0, 0x20, 0x00 });
            client.SendMethod(new byte[] { 0xF0, 0x20, 0x10 });
            // Only the two frames whose last byte equals the wrapped sum arrive, and they arrive
            // with their check byte. The frames ending in 0x31 and 0x00 are not sent.
            Assert.Equal(new byte[] { 0x10, 0x20, 0x30, 0xF0, 0x20, 0x10 }, Read(peer, 6));
            listener.Stop();
        }

        [Fact]
        public void PortWhereNothingListensGivesFalse()
        {
            // Nothing listens on FreePort's port, so the connect is refused and OpenConnect
            // returns false instead of throwing.
            var args = new ConnectArgs { Type = ConnectType.TCPIP, IPAdress = "127.0.0.1", IPPort = TestHelpers.FreePort() };
            Assert.False(new DeviceClient().OpenConnect(args));
        }

        [Fact]
        public void Rs232LinkPutsTheBytesOnThePort()
        {
            using (var port = new SerialStandIn(9))
            {
                var client = new DeviceClient();
                // COM 9 is the port the SerialStandIn above was opened with.
                Assert.True(client.OpenConnect(new ConnectArgs { Type = ConnectType.RS232, ComPort = 9, Baudrate = 9600 }));
                client.SendMethod("ABC");
                client.SendMethod(new byte[] { 1, 2 });
                client.CloseConnect();
                // The bytes are read after CloseConnect and hold only the two sends, so on RS232
                // no exit message follows.
                Assert.Equal(new byte[] { 0x41, 0x42, 0x43, 1, 2 }, port.Received());
            }
        }
    }
}
