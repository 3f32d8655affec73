// Stands in for the VelbeTo game server: starts the HTTP API and the line socket on 127.0.0.1 and
// keeps the room in memory. All room access happens under Server.Lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server : IDisposable
    {
        private readonly List<Session> sessions = new List<Session>();
        private readonly Api api;
        private readonly Commands commands;
        private TcpListener socketListener;
        private HttpListener httpListener;
        private bool disposed;

        private Server(RoomData room)
        {
            Room = room;
            api = new Api(this);
            commands = new Commands(this);
        }

        public RoomData Room { get; }

        /// <summary>The one lock for all room (and session) access.</summary>
        public object Lock { get; } = new object();

        public int HttpPort { get; private set; }

        public int SocketPort { get; private set; }

        /// <summary>Starts both listeners; port 0 picks a free port. seedPath defaults to room.json beside the assembly.</summary>
        public static Server Start(int httpPort = 0, int socketPort = 0, string seedPath = null)
        {
            var server = new Server(RoomData.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "room.json")));
            try
            {
                server.StartSocket(socketPort);
                server.StartHttp(httpPort);
            }
            catch
            {
                server.Dispose();
                throw;
            }
            return server;
        }

        /// <summary>Pushes KICKED to the connection(s) of the player with this e-mail.</summary>
        public void Kick(string email)
        {
            lock (Lock)
            {
                foreach (Session session in SessionsOf(email))
                {
                    session.Send("KICKED");
                }
            }
        }

        /// <summary>Whether a connection is signed in with this e-mail.</summary>
        public bool IsSignedIn(string email)
        {
            lock (Lock)
            {
                return SessionsOf(email).Any();
            }
        }

        /// <summary>Pushes ADMINMSG\t{text} to every signed-in connection.</summary>
        public void SendAdminMessage(string text)
        {
            string line = "ADMINMSG\t" + (text ?? "").Replace("\r", " ").Replace("\n", " ");
            lock (Lock)
            {
                foreach (Session session in sessions.Where(s => s.Player != null))
                {
                    session.Send(line);
                }
            }
        }

        public void Dispose()
        {
            List<Session> open;
            lock (Lock)
            {
                disposed = true;
                open = sessions.ToList();
                sessions.Clear();
            }
            socketListener?.Stop();
            httpListener?.Close();
            foreach (Session session in open)
            {
                session.Close();
            }
        }

        /// <summary>The signed-in sessions of an e-mail (case-insensitive). Call under Lock.</summary>
        internal IEnumerable<Session> SessionsOf(string email)
        {
            return sessions.Where(s => s.Player != null
                && string.Equals(s.Player.UserEmail, email, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>Forgets a session. Call under Lock.</summary>
        internal void Forget(Session session)
        {
            sessions.Remove(session);
        }

        private static Thread Background(ThreadStart start, string name)
        {
            var thread = new Thread(start) { IsBackground = true, Name = name };
            thread.Start();
            return thread;
        }

        // ---- socket ----

        private void StartSocket(int port)
        {
            socketListener = new TcpListener(IPAddress.Loopback, port);
            socketListener.Start();
            SocketPort = ((IPEndPoint)socketListener.LocalEndpoint).Port;
            Background(AcceptLoop, "GameServer socket");
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    // Accepted asynchronously: Stop would otherwise wait for a blocked accept to return.
                    client = socketListener.AcceptTcpClientAsync().GetAwaiter().GetResult();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                var session = new Session(client);
                lock (Lock)
                {
                    if (disposed)
                    {
                        session.Close();
                        return;
                    }
                    sessions.Add(session);
                }
                Background(() => RunSession(session), "GameServer session");
            }
        }

        private void RunSession(Session session)
        {
            session.ReadLines(line => Dispatch(session, line));
            lock (Lock)
            {
                Forget(session);
            }
            session.Close();
        }

        private void Dispatch(Session session, string line)
        {
            if (line.Length == 0)
            {
                return;
            }
            string[] fields = line.Split('\t');
            MethodInfo method = Find(typeof(Commands), fields[0], typeof(Session), typeof(string[]));
            if (method == null)
            {
                Console.WriteLine("GameServer: unknown command ignored: " + fields[0]);
                return;
            }
            lock (Lock)
            {
                if (session.Player == null && fields[0] != nameof(Commands.LOGIN))
                {
                    Console.WriteLine("GameServer: command before login ignored: " + fields[0]);
                    return;
                }
                try
                {
                    method.Invoke(commands, new object[] { session, fields });
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine("GameServer: command " + fields[0] + " failed: " + e.InnerException);
                }
            }
        }

        /// <summary>A public instance method declared on the type with this exact name and these parameters.</summary>
        private static MethodInfo Find(Type type, string name, params Type[] parameters)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name
                    && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameters));
        }

        // ---- HTTP ----

        private void StartHttp(int port)
        {
            // HttpListener cannot pick a free port itself: find one, and try again if it was taken meanwhile.
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    if (port != 0 || attempt >= 10)
                    {
                        throw;
                    }
                    continue;
                }
                httpListener = listener;
                HttpPort = chosen;
                break;
            }
            Background(HttpLoop, "GameServer HTTP");
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void HttpLoop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = httpListener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => HandleHttp(context));
            }
        }

        private void HandleHttp(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            try
            {
                // Web pages (a posted form too, as the account page's session) get the plain page.
                if (request.HttpMethod == "GET" || !path.StartsWith("/api/", StringComparison.Ordinal))
                {
                    string html = "<html><body><h1>VelbeTo</h1><p>" + WebUtility.HtmlEncode(path) + "</p></body></html>";
                    Reply(context, 200, "text/html; charset=utf-8", html);
                }
                else if (request.HttpMethod == "POST" && path.StartsWith("/api/", StringComparison.Ordinal))
                {
                    HandleApi(context, path.Substring("/api/".Length));
                }
                else
                {
                    Reply(context, 404, "text/plain; charset=utf-8", "Not found: " + path);
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // The server was stopped while it answered.
            }
        }

        private void HandleApi(HttpListenerContext context, string name)
        {
            MethodInfo method = Find(typeof(Api), name, typeof(JObject));
            if (method == null)
            {
                Reply(context, 404, "application/json; charset=utf-8", JsonConvert.SerializeObject("Unknown API method: " + name));
                return;
            }
            string text;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            JObject body;
            try
            {
                body = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
            }
            catch (JsonReaderException e)
            {
                Reply(context, 400, "application/json; charset=utf-8", JsonConvert.SerializeObject(e.Message));
                return;
            }
            // A call made for the signed-in player names him in its headers.
            if (context.Request.Headers["UserUniqueId"] != null)
                body["UserUniqueId"] = context.Request.Headers["UserUniqueId"];
            string json;
            try
            {
                lock (Lock)
                {
                    json = JsonConvert.SerializeObject(method.Invoke(api, new object[] { body }));
                }
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine("GameServer: API " + name + " failed: " + inner);
                Reply(context, 500, "application/json; charset=utf-8", JsonConvert.SerializeObject(inner.Message));
                return;
            }
            Reply(context, 200, "application/json; charset=utf-8", json);
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
