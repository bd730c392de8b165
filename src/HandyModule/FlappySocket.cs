using System;
using System.IO.Pipes;
using System.Text;

namespace HandyModule
{
    /// <summary>
    /// A line to another running instance of this program, of the current user, which listens on
    /// a pipe named after the program and the user. Send writes one command, a UTF-8 line, and
    /// closes the line.
    /// </summary>
    public class FlappySocket
    {
        private readonly NamedPipeClientStream pipe;

        private FlappySocket(NamedPipeClientStream pipe)
        {
            this.pipe = pipe;
        }

        /// <summary>
        /// Null when no other instance of the current user answers.
        /// </summary>
        public static FlappySocket OpenServerForCurrentUser()
        {
            var pipe = new NamedPipeClientStream(".", SystemEnvironment.ApplicationName + "-" + Environment.UserName, PipeDirection.Out);
            try
            {
                pipe.Connect(200);
                return new FlappySocket(pipe);
            }
            catch (Exception)
            {
                pipe.Dispose();
                return null;
            }
        }

        public void Send(string command)
        {
            byte[] line = Encoding.UTF8.GetBytes(command + "\n");
            pipe.Write(line, 0, line.Length);
            pipe.Dispose();
        }
    }
}
