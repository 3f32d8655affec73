using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VelbeTo.UtilityClasses;
using Xamarin.Forms;

namespace VelbeTo.Splashpage.Service
{
    /// <summary>A web call's outcome: whether the server answered with success, and its answer.</summary>
    public class HttpProcess
    {
        public bool IsSuccess { get; set; }
        public string Reponcestring { get; set; }
    }

    /// <summary>Web calls made for the signed-in player, who is named in the request's headers.</summary>
    public class APICalls
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>Posts the body as JSON to the URL and waits for the answer.</summary>
        public HttpProcess Httpcall(string url, object body, string userUniqueId, string token)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url)
                {
                    Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
                };
                request.Headers.Add("UserUniqueId", userUniqueId);
                request.Headers.Add("UserTokan", token);
                // The caller waits on the main thread: the call runs off it, so no continuation needs it.
                using (HttpResponseMessage response = Task.Run(() => client.SendAsync(request)).GetAwaiter().GetResult())
                {
                    return new HttpProcess
                    {
                        IsSuccess = response.IsSuccessStatusCode,
                        Reponcestring = response.Content.ReadAsStringAsync().GetAwaiter().GetResult()
                    };
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error APICalls-Httpcall " + ex.Message);
                return null;
            }
        }
    }

    public static class JarrayResult
    {
        /// <summary>A JSON array as a list of T.</summary>
        public static List<T> GetArrayList<T>(string json) => JsonConvert.DeserializeObject<List<T>>(json);
    }

    public static class CheckForConnection
    {
        /// <summary>Whether the app reaches the game server: its socket to it is open.</summary>
        public static bool IsConnected() => App.objMainUserViewModel?.objAsyncSocketClient.IsConnected == true;
    }

    public static class CommonOff
    {
        /// <summary>A tap on a view: it is pressed (scaled down and back), then the action runs.</summary>
        public static async void TapCommand(object sender, Func<bool, Task> action)
        {
            try
            {
                if (sender is VisualElement view)
                {
                    await view.ScaleTo(0.9, 50);
                    await view.ScaleTo(1, 50);
                }
                await action(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonOff-TapCommand " + ex.Message);
            }
        }
    }
}
