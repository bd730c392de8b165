/*
 * Runs a SimpleServer and SimpleClients over loopback on a free port, checking what each side
 * receives and which events fire. The probe classes attach a handler to every event. They count
 * events with Interlocked, because events arrive on network threads, and append received bytes to
 * a locked stream. Tests poll with TestHelpers.Until rather than fixed sleeps, since sends and
 * disconnects finish asynchronously. Each test ends by deactivating its server.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using HandyModule;
using Xunit;

namespace HandyModule.Tests
{
    public class SimpleServerClientTests
    {
        /// <summary>
        /// Counts every event of a server and keeps the bytes it received.
        /// </summary>
        private class ServerProbe
        {
            public readonly SimpleServer Server;
            public readonly MemoryStream Received = new MemoryStream();
            public int Connects, Disconnects, EmptyReceives, Messages;

            public ServerProbe(int port)
            {
                Server = new SimpleServer(port);
                // Every event gets a handler so the raising code runs with subscribers attached;
                // the no-handler case has its own test.
                Server.OnListenEvent += (s, e) => { };
                Server.OnConnectEvent += (s, e) => Interlocked.Increment(ref Connects);
                Server.OnDisconnectEvent += (s, e) => Interlocked.Increment(ref Disconnects);
                Server.OnReceivedEvent += (s, e) =>
                {
                    // EmptyReceives counts receive events carrying no bytes; the tests expect it
                    // to stay zero even across disconnects and resets.
                    if (e.Data.Length == 0) Interlocked.Increment(ref EmptyReceives);
                    // Received is written under a lock because receives can come from several
                    // threads while Text reads it.
                    lock (Received) Received.Write(e.Data, 0, e.Data.Length);
                };
                Server.OnSendTextEvent += (s, e) => { };
                Server.OnSendDataEvent += (s, e) => { };
                Server.OnSendFileEvent += (s, e) => { };
                Server.OnMessagedEvent += (s, e) => Interlocked.Increment(ref Messages);
            }

            /// <summary>
            /// Text decodes the whole buffer each time, so a multibyte character split across two
            /// receives still decodes once both parts have arrived.
            /// </summary>
            public string Text { get { lock (Received) return Encoding.UTF8.GetString(Received.ToArray()); } }
        }

        /// <summary>
        /// Counts every event of a client and keeps the bytes it received.
        /// </summary>
        private class ClientProbe
        {
            public readonly SimpleClient Client;
            public readonly MemoryStream Received = new MemoryStream();
            public int Connects, Disconnects, EmptyReceives, Messages;

            public ClientProbe(int port)
            {
                Client = new SimpleClient("127.0.0.1", port);
                Client.OnConnectEvent += (s, e) => Interlocked.Increment(ref Connects);
                Client.OnDisconnectEvent += (s, e) => Interlocked.Increment(ref Disconnects);
                Client.OnReceivedEvent += (s, e) =>
                {
                    if (e.Data.Length == 0) Interlocked.Increment(ref EmptyReceives);
                    lock (Received) Received.Write(e.Data, 0, e.Data.Length);
                };
                Client.OnSendDataEvent += (s, e) => { };
                Client.OnSendTextEvent += (s, e) => { };
                Client.OnSendFileEvent += (s, e) => { };
                Client.OnMessagedEvent += (s, e) => Interlocked.Increment(ref Messages);
            }

            public string Text { get { lock (Received) return Encoding.UTF8.GetString(Received.ToArray()); } }
        }

        private static string TempFile(string text)
        {
            // GetTempFileName creates the file before the text is written, so SendFile always gets
            // a file that exists.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ServerSendsToEachClientByIndex()
        {
            var server = new ServerProbe(TestHelpers.FreePort());
            Assert.True(server.Server.Active());
            var first = new ClientProbe(server.Server.Port);
            Assert.True(first.Client.Connect());
            // Waiting for the first connection before opening the second fixes their order, so
            // index 0 is the first client and index 1 the second.
            Assert.True(TestHelpers.Until(() => server.Server.ActiveConnections == 1));
            var second = new ClientProbe(server.Server.Port);
            Assert.True(second.Client.Connect());
            Assert.True(TestHelpers.Until(() => server.Server.ActiveConnections == 2));

            // SendData and SendFile send asynchronously, so each arrival is awaited in turn.
            Assert.True(server.Server.SendText("to first;", 0));
            Assert.True(server.Server.SendData(Encoding.UTF8.GetBytes("bytes to second;"), 1));
            Assert.True(TestHelpers.Until(() => second.Text == "bytes to second;"));
            Assert.True(server.Server.SendFile(TempFile("file to second;"), 1));
            Assert.True(TestHelpers.Until(() => second.Text == "bytes to second;file to second;"));
            // Text around a file goes whole, whatever its characters encode to.
            Assert.True(server.Server.SendFile(TempFile("file"), "前:", ":后;", 1));
            Assert.True(TestHelpers.Until(() => second.Text == "bytes to second;file to second;前:file:后;"));
            // With no index, SendText goes to every connection, so both clients' text ends with
            // "to all;".
            Assert.True(server.Server.SendText("to all;"));

            Assert.True(TestHelpers.Until(() => first.Text == "to first;to all;"));
            Assert.True(TestHelpers.Until(() => second.Text == "bytes to second;file to second;前:file:后;to all;"));
            Assert.True(server.Server.Connected(1));
            Assert.Equal("127.0.0.1", server.Server.RemoteAddress(1));
            Assert.StartsWith("127.0.0.1:", server.Server.RemoteHost(1));

            // CloseConnection removes index 0 on the server at once, so the count is already 1.
            // The client's disconnect event comes later and is awaited.
            Assert.True(server.Server.CloseConnection(0));
            Assert.Equal(1, server.Server.ActiveConnections);
            Assert.True(TestHelpers.Until(() => first.Disconnects == 1));
            // The client connected once and never reconnected.
            Assert.Equal(1, first.Connects);

            // DeActive with a client still connected ends only the server.
            server.Server.DeActive();
            Assert.True(TestHelpers.Until(() => second.Disconnects == 1));
            // Neither client saw an empty receive, even as their links were closed.
            Assert.Equal(0, first.EmptyReceives + second.EmptyReceives);
        }

        [Fact]
        public void ClientSendsTextBytesAndFile()
        {
            var server = new ServerProbe(TestHelpers.FreePort());
            server.Server.Active();
            var client = new ClientProbe(server.Server.Port);
            Assert.True(client.Client.Connect());
            // The wait covers both the client's connect event and its Connected flag.
            Assert.True(TestHelpers.Until(() => client.Connects == 1 && client.Client.Connected));

            Assert.True(client.Client.SendText("文字;"));
            Assert.True(TestHelpers.Until(() => server.Text == "文字;"));
            Assert.True(client.Client.SendData(new byte[] { 0x41, 0x42, 0x3B }));
            Assert.True(TestHelpers.Until(() => server.Text == "文字;AB;"));
            Assert.True(client.Client.SendFile(TempFile("file")));
            Assert.True(TestHelpers.Until(() => server.Text == "文字;AB;file"));
            Assert.True(client.Client.SendFile(TempFile("file"), "前:", ":后"));
            Assert.True(TestHelpers.Until(() => server.Text == "文字;AB;file前:file:后"));

            server.Server.DeActive();
        }

        [Fact]
        public void ReconnectingClientConnectsAgainAfterADisconnect()
        {
            var server = new ServerProbe(TestHelpers.FreePort());
            server.Server.Active();
            var client = new ClientProbe(server.Server.Port);
            client.Client.IsReconnection = true;
            Assert.True(client.Client.Connect());
            // The reconnect thread finds the link up and ends.
            Thread.Sleep(200);
            // After a deliberate Disconnect, a second Connect must succeed and raise a second
            // connect event.
            Assert.True(client.Client.Disconnect());

            Assert.True(client.Client.Connect());
            // The server holds exactly one connection, so the first link was released and the
            // client did not connect twice.
            Assert.True(TestHelpers.Until(() => client.Connects == 2 && server.Server.ActiveConnections == 1));
            server.Server.DeActive();
        }

        [Fact]
        public void ServerAndClientWorkWithNoHandlerAttached()
        {
            // No handlers are attached, so connecting, sending and disconnecting must work with
            // every event unsubscribed.
            var server = new SimpleServer(TestHelpers.FreePort());
            Assert.True(server.Active());
            var client = new SimpleClient("127.0.0.1", server.Port);
            Assert.True(client.Connect());
            Assert.True(TestHelpers.Until(() => server.ActiveConnections == 1));
            Assert.True(client.SendText("to server"));
            Assert.True(server.SendText("to client"));

            Assert.True(client.Disconnect());
            Assert.True(TestHelpers.Until(() => server.ActiveConnections == 0));
            server.DeActive();
        }

        [Fact]
        public void ClientDisconnectIsRaisedOnceOnTheServer()
        {
            var server = new ServerProbe(TestHelpers.FreePort());
            server.Server.Active();
            var client = new ClientProbe(server.Server.Port);
            client.Client.Connect();
            Assert.True(TestHelpers.Until(() => server.Server.ActiveConnections == 1));

            Assert.True(client.Client.Disconnect());
            Assert.True(TestHelpers.Until(() => server.Disconnects == 1));
            // The extra wait gives a duplicate disconnect event time to arrive before the count is
            // checked again.
            Thread.Sleep(300);
            Assert.Equal(1, server.Disconnects);
            Assert.Equal(0, server.EmptyReceives);
            Assert.Equal(0, server.Server.ActiveConnections);

            server.Server.DeActive();
        }

        [Fact]
        public void ClientsThatAbortAreDroppedAndTheOthersStillGetText()
        {
            var server = new ServerProbe(TestHelpers.FreePort());
            server.Server.Active();
            var live = new ClientProbe(server.Server.Port);
            live.Client.Connect();
            Assert.True(TestHelpers.Until(() => server.Server.ActiveConnections == 1));

            // A reset reaches the server in more than one way, so several clients abort.
            for (int i = 1; i <= 5; i++)
            {
                // A raw TcpClient is used so the connection can be reset without SimpleClient's
                // own close sequence.
                var aborting = new System.Net.Sockets.TcpClient("127.0.0.1", server.Server.Port);
                Assert.True(TestHelpers.Until(() => server.Server.ActiveConnections == 2));
                // Linger on with a zero timeout makes Close send a TCP reset instead of a normal
                // shutdown.
                aborting.LingerState = new System.Net.Sockets.LingerOption(true, 0);
                aborting.Close();
                // Each reset must raise exactly one disconnect and leave only the live connection;
                // i is the number of aborts so far.
                Assert.True(TestHelpers.Until(() => server.Disconnects == i && server.Server.ActiveConnections == 1));
            }
            // A broadcast after five aborts shows the dropped connections were removed and do not
            // block sending to the live client.
            Assert.True(server.Server.SendText("to all;"));
            Assert.True(TestHelpers.Until(() => live.Text == "to all;"));
            Assert.Equal(5, server.Disconnects);

            server.Server.DeActive();
        }

        [Fact]
        public void ConnectWhereNothingListensFails()
        {
            var client = new ClientProbe(TestHelpers.FreePort());
            // Sending before Connect fails, raising one message event instead of throwing.
            Assert.False(client.Client.SendText("early"));
            Assert.Equal(1, client.Messages);

            Assert.False(client.Client.Connect());
            // The failed connect raises a second message event, and no connect event fires.
            Assert.True(TestHelpers.Until(() => client.Messages == 2));
            Assert.Equal(0, client.Connects);
            Assert.False(client.Client.Connected);
        }
    }
}
