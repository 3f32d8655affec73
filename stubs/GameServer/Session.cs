// Stands in for the VelbeTo game server: one socket connection and the player signed in on it.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    public class Session
    {
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly object sendLock = new object();

        internal Session(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
        }

        /// <summary>The signed-in player, or null while not signed in.</summary>
        public Player Player { get; set; }

        /// <summary>Sends one line (a '\n' is appended); a closed connection is ignored.</summary>
        public void Send(string line)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
            lock (sendLock)
            {
                try
                {
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Flush();
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                }
            }
        }

        public void Close()
        {
            client.Close();
        }

        /// <summary>Reads lines until the connection ends, handing each (without '\n' and '\r') to onLine.</summary>
        internal void ReadLines(Action<string> onLine)
        {
            var reader = new StreamReader(stream, Encoding.UTF8);
            var line = new StringBuilder();
            var buffer = new char[4096];
            try
            {
                int count;
                while ((count = reader.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (buffer[i] != '\n')
                        {
                            line.Append(buffer[i]);
                            continue;
                        }
                        onLine(line.ToString().TrimEnd('\r'));
                        line.Clear();
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
            }
        }
    }
}
