using System;
using System.IO;
using FormsHost;
using GameServer;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.Lobby;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelbeTo.Tests
{
    /// <summary>
    /// Each test starts the stand-in game server in-process on free ports, points the app's
    /// settings at it and starts the app on the stand-in phone, as the phone head does.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly Server Server;
        protected readonly Phone Phone;
        readonly string dataDir = Path.Combine(Path.GetTempPath(), "velbeto-tests-" + Guid.NewGuid().ToString("N"));

        protected AppTest()
        {
            Server = Server.Start();
            ModCommon.BaseURL = "http://127.0.0.1:" + Server.HttpPort;
            ModCommon.SocketHost = "127.0.0.1";
            ModCommon.SocketPort = Server.SocketPort;
            Phone = Phone.Start(() => new App(), dataDir);
        }

        protected void Login(string email = "player1@velbeto.test", string password = "secret1")
        {
            Phone.Type("txtEmail", email);
            Phone.Type("txtPassword", password);
            Phone.Tap("ImgLogin");
            Assert.True(Phone.WaitFor(() => Phone.App.MainPage is MainTabPage), Phone.Screen());
        }

        public void Dispose()
        {
            Phone.Dispose();
            Server.Dispose();
            if (Directory.Exists(dataDir))
                Directory.Delete(dataDir, true);
        }
    }
}
