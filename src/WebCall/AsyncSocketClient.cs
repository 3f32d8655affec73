/*
 * ConnectAsync opens the TCP connection and starts a background read loop. The loop posts each
 * received line to the main thread through LineReceived; when the stream ends or fails, it raises
 * Disconnected unless Close was called. SendAsync lets only one write run at a time, and sending
 * before ConnectAsync throws.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using VelbeTo.UtilityClasses;
using Xamarin.Forms;

namespace VelbeTo.WebCall
{
    /// <summary>
    /// The line socket to the game server: commands go out as tab-separated lines, and each line
    /// that comes in is handed to LineReceived on the main thread.
    /// </summary>
    public class AsyncSocketClient
    {
        TcpClient client;
        StreamWriter writer;
        readonly SemaphoreSlim writeLock = new SemaphoreSlim(1, 1);
        bool closing;

        public event Action<string> LineReceived;
        public event Action Disconnected;

        public ICommand SendCommand { get; }

        public bool IsConnected => client != null && client.Connected;

        public AsyncSocketClient()
        {
            // The command is fire-and-forget: a failed send is only logged and never reaches the
            // caller.
            SendCommand = new Command<string>(command => SendAsync(command).ContinueWith(
                t => ModCommon.TraceLog("Error AsyncSocketClient SendCommand " + t.Exception.InnerException.Message), TaskContinuationOptions.OnlyOnFaulted));
        }

        public async Task ConnectAsync(string host, int port)
        {
            // Cleared on each connect, so a connection made after Close reports its own later
            // drop.
            closing = false;
            client = new TcpClient();
            await client.ConnectAsync(host, port);
            NetworkStream stream = client.GetStream();
            // UTF8Encoding(false) writes no byte-order mark, and lines end in a bare "\n".
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n" };
            // The task is discarded on purpose; ReadLoop catches its own exceptions.
            _ = ReadLoop(new StreamReader(stream, Encoding.UTF8));
        }

        async Task ReadLoop(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    // A copy is made on each pass because line is shared by the whole loop.
                    // Without it, a queued callback could see a later line.
                    string received = line;
                    Device.BeginInvokeOnMainThread(() => LineReceived?.Invoke(received));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient ReadLoop " + ex.Message);
            }
            // After Close the loop ends as the socket closes, but Disconnected is not raised.
            if (!closing)
                Device.BeginInvokeOnMainThread(() => Disconnected?.Invoke());
        }

        /// <summary>Writes the command as one line; a command that lacks its '\n' gets one.</summary>
        public async Task SendAsync(string command)
        {
            if (writer == null)
                throw new InvalidOperationException("Not connected");
            // The one-slot semaphore stops two concurrent sends from mixing their text on the
            // stream.
            await writeLock.WaitAsync();
            try
            {
                await writer.WriteAsync(command.EndsWith("\n") ? command : command + "\n");
                await writer.FlushAsync();
            }
            finally
            {
                writeLock.Release();
            }
        }

        public void Close()
        {
            // This is set before the socket closes so the read loop, which ends because of the
            // close, sees it.
            closing = true;
            client?.Close();
            client = null;
            writer = null;
        }
    }
}
