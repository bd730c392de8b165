using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

// The forms, the clipboard and the serial stand-ins are shared by the whole machine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HandyModule.Tests
{
    internal static class TestHelpers
    {
        /// <summary>
        /// Polls until the condition holds or five seconds pass; gives the last value.
        /// </summary>
        public static bool Until(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// A private field of a form, such as one of its buttons, to drive it as a user would.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// A loopback port where nothing listens at the moment.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
