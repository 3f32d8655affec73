/*
 * Drives the app's start and exit paths on a simulated phone (Phone) against a test server
 * (Server), both supplied by AppTest. Each test begins on the login page. Most sign in through
 * Login() and then act on views by name, using Phone.WaitFor for results that arrive over the
 * network. The tests cover a seeded account reaching the lobby, refused logins, the close popup on
 * Back, the logout notices for a second login and for a kick, and the update and maintenance
 * notices. Tests that change the server's room do so under Server.Lock before tapping login.
 */
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Rg.Plugins.Popup.Services;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.CommanPages;
using VelbeTo.Views.Home;
using VelbeTo.Views.LOGIN;
using VelbeTo.Views.Lobby;
using VelbeTo.WebCall;
using Xunit;

namespace VelbeTo.Tests
{
    /// <summary>The start, the login and the ways out of the app.</summary>
    public class StartTests : AppTest
    {
        [Fact]
        public void SeededPlayerSignsInAndReachesTheMainTabs()
        {
            // Before any step, the app shows the login page.
            Assert.IsType<LoginPage>(Phone.Top);
            Login();
            Assert.True(Server.IsSignedIn("player1@velbeto.test"));
            // These are the seeded account's values: user id 101, 5000 chips and a real-money
            // account, since IsPlayMoneyUser is false.
            Assert.Equal(101, App.objMainUserViewModel.UserId);
            Assert.Equal(5000, App.objMainUserViewModel.PlayerChip);
            Assert.False(ModCommon.IsPlayMoneyUser);
        }

        [Fact]
        public void LoginRefusesEmptyFieldsAndAWrongPassword()
        {
            // Only the email is typed, so the tap hits the empty-field check, whose toast is
            // already the last one without waiting; the wrong password needs a server answer, so
            // that toast is awaited.
            Phone.Type("txtEmail", "player1@velbeto.test");
            Phone.Tap("ImgLogin");
            Assert.Equal("Please enter email and password", Phone.Toasts.Last());

            Phone.Type("txtPassword", "wrong");
            Phone.Tap("ImgLogin");
            Assert.True(Phone.WaitFor(() => Phone.Toasts.Contains("Invalid e-mail or password")));
            Assert.IsType<LoginPage>(Phone.Top);
            Assert.False(Server.IsSignedIn("player1@velbeto.test"));
        }

        [Fact]
        public void BackOnTheRootAsksToCloseAndYesLogsOutAndEndsTheApp()
        {
            Login();
            // Back on the lobby root opens the close popup, and No leaves HomeLobby on top.
            Phone.Back();
            Assert.IsType<CloseApplicationPopup>(Phone.Top);
            Phone.Tap("ImgNo");
            Assert.IsType<HomeLobby>(Phone.Top);

            Phone.Back();
            Phone.Tap("ImgYes");
            Assert.True(Phone.WaitFor(() => Phone.IsClosed));
            // Yes must both sign the account out on the server and leave the socket client
            // disconnected.
            Assert.True(Phone.WaitFor(() => !Server.IsSignedIn("player1@velbeto.test")));
            Assert.False(App.objMainUserViewModel.objAsyncSocketClient.IsConnected);
        }

        [Fact]
        public void SigningInElsewhereShowsTheLogoutNoticeAndOkEndsTheApp()
        {
            Login();
            // A second raw TCP client logs into the same account on the server's socket port, with
            // one tab-separated LOGIN line ending in a newline; the phone's session then gets the
            // logout notice.
            using (TcpClient other = new TcpClient("127.0.0.1", Server.SocketPort))
            {
                byte[] login = Encoding.UTF8.GetBytes("LOGIN\tplayer1@velbeto.test\tsecret1\t1.0.0\n");
                other.GetStream().Write(login, 0, login.Length);
                // Passing Phone.Screen() as the message puts the screen dump in a timeout failure.
                Assert.True(Phone.WaitFor(() => Phone.Top is LogoutPopup), Phone.Screen());
                Assert.Contains("Logged in elsewhere", Phone.Screen());
                Phone.Tap("ImgYes");
                Assert.True(Phone.WaitFor(() => Phone.IsClosed));
                // After OK, IsDirectLogin is left false.
                Assert.False(App.objMainUserViewModel.IsDirectLogin);
            }
        }

        [Fact]
        public void KickShowsWhoWasKicked()
        {
            Login();
            Server.Kick("player1@velbeto.test");
            Assert.True(Phone.WaitFor(() => Phone.Top is LogoutPopup));
            Assert.Contains("player1@velbeto.test, You are kicked by our administrator.", Phone.Screen());

            // A sign-out that fails leaves OK to tap again, and the retry ends the app.
            AsyncSocketClient socket = App.objMainUserViewModel.objAsyncSocketClient;
            // Reflection swaps the socket client's private writer for a disposed StreamWriter, so
            // the sign-out write fails; the working writer is kept so it can be put back.
            FieldInfo writerField = typeof(AsyncSocketClient).GetField("writer", BindingFlags.Instance | BindingFlags.NonPublic);
            object writer = writerField.GetValue(socket);
            StreamWriter broken = new StreamWriter(new MemoryStream());
            broken.Dispose();
            writerField.SetValue(socket, broken);
            Phone.Tap("ImgYes");
            // After the failed attempt, ImgYes becomes enabled again and the app stays open; the
            // view is read inside Phone.Run.
            Assert.True(Phone.WaitFor(() => Phone.Run(() => ((Xamarin.Forms.View)Phone.Top.FindByName("ImgYes")).IsEnabled)));
            Assert.False(Phone.IsClosed);
            // With the original writer restored, the second OK signs out and closes the app.
            writerField.SetValue(socket, writer);
            Phone.Tap("ImgYes");
            Assert.True(Phone.WaitFor(() => Phone.IsClosed));
        }

        [Fact]
        public void ANewerVersionAsksForTheUpdateWhichOpensTheApkLogsOutAndEndsTheApp()
        {
            // The room is changed under Server.Lock. A server app version of 1.2.0, newer than the
            // app's, makes login show UpdateAppVersion instead of the lobby.
            lock (Server.Lock)
            {
                Server.Room.AppVersion = "1.2.0";
            }
            Phone.Type("txtEmail", "player1@velbeto.test");
            Phone.Type("txtPassword", "secret1");
            Phone.Tap("ImgLogin");
            Assert.True(Phone.WaitFor(() => Phone.Top is UpdateAppVersion), Phone.Screen());
            Phone.Tap("ImgUpdate");
            Assert.True(Phone.WaitFor(() => Phone.IsClosed));
            // Update opens the APK at ModCommon.UpdateURL plus "/VelbeTo.apk", then signs out and
            // closes.
            Assert.Contains(Phone.OpenedUris, u => u.ToString() == ModCommon.UpdateURL + "/VelbeTo.apk");
            Assert.True(Phone.WaitFor(() => !Server.IsSignedIn("player1@velbeto.test")));
        }

        [Fact]
        public void MaintenanceNoticeLogsOutAndEndsTheApp()
        {
            lock (Server.Lock)
            {
                Server.Room.IsMaintenance = true;
            }
            Phone.Type("txtEmail", "player1@velbeto.test");
            Phone.Type("txtPassword", "secret1");
            Phone.Tap("ImgLogin");
            // Maintenance reuses the UpdateAppVersion page and shows its own text and button.
            Assert.True(Phone.WaitFor(() => Phone.Top is UpdateAppVersion));
            Assert.Contains("VelbeTo is under maintanance!", Phone.Screen());
            Phone.Tap("ImgMaintanance");
            Assert.True(Phone.WaitFor(() => Phone.IsClosed));
            Assert.True(Phone.WaitFor(() => !Server.IsSignedIn("player1@velbeto.test")));
            // The main tabs were never reached, so MainPage is still the login page.
            Assert.IsType<LoginPage>(Phone.App.MainPage);
        }
    }
}
