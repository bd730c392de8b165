using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace HandyModule.Tests
{
    /// <summary>
    /// Runs stubs/serial/display.sh: ./COM&lt;n&gt; becomes a pty whose bytes go to a file.
    /// </summary>
    internal sealed class SerialStandIn : IDisposable
    {
        private readonly Process socat;
        private readonly string output = Path.GetTempFileName();
        private readonly string link;

        public SerialStandIn(int port)
        {
            link = Path.Combine(Directory.GetCurrentDirectory(), "COM" + port);
            socat = Process.Start(new ProcessStartInfo("bash", $"display.sh {port} \"{output}\"")
            {
                UseShellExecute = false,
                WorkingDirectory = Directory.GetCurrentDirectory(),
            });
            if (!TestHelpers.Until(() => File.Exists(link)))
                throw new InvalidOperationException("socat made no " + link);
        }

        /// <summary>
        /// The bytes that arrived so far, once the port has been quiet for a moment.
        /// </summary>
        public byte[] Received()
        {
            long length;
            do
            {
                length = new FileInfo(output).Length;
                Thread.Sleep(200);
            } while (new FileInfo(output).Length != length);
            return File.ReadAllBytes(output);
        }

        public void Dispose()
        {
            socat.Kill();
            socat.WaitForExit();
            File.Delete(link);
        }
    }
}
