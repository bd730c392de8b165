using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;

namespace HandyModule
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public static class PingHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PingResult PingHost(string host, int timeout = 1000, int pingCount = 4, int waitTime = 100)
        {
            PingResult pingResult = new PingResult();

            // When no address is found, the reply list stays null, so Status reads false.
            IPAddress ipAddress = GetIpFromHost(host);

            if (ipAddress != null)
            {
                List<PingReply> pingReplies = new List<PingReply>();
                for (int i = 0; i < pingCount; i++)
                {
                    // Each send runs on a task, and the loop waits up to waitTime ms for it before
                    // starting the next; a slower task adds its reply while others run, so the
                    // list is locked.
                    Task.Run(() =>
                    {
                        using (Ping ping = new Ping())
                        {
                            PingReply pingReply = ping.Send(ipAddress, timeout);
                            lock (pingReplies) pingReplies.Add(pingReply);
                        }
                    }).Wait(waitTime);
                }
                lock (pingReplies) pingResult.PingReplyList = pingReplies;
            }

            return pingResult;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IPAddress GetIpFromHost(string host)
        {
            // Text from the first ':' onward is dropped, so "host:8080" gives "host".
            string hostAddress = host.Split(':')[0];
            IPAddress ipAddress = null;
            IPAddress.TryParse(hostAddress, out ipAddress);

            if (ipAddress == null)
            {
                // A name that is not an IP literal is resolved through DNS, and the first address
                // returned is used; a name that does not resolve gives null.
                try { ipAddress = Dns.GetHostAddresses(hostAddress)?.FirstOrDefault(); }
                catch (SocketException) { }
            }

            return ipAddress;
        }
    }
}
