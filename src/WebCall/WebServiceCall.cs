using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VelbeTo.UtilityClasses;

namespace VelbeTo.WebCall
{
    /// <summary>Calls the game server's web API: posts the filter as JSON and gives back the reply body.</summary>
    public static class WebServiceCall
    {
        static readonly HttpClient client = new HttpClient();

        public static async Task<string> GetDataFromAPI(string method, object filter)
        {
            StringContent content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");
            using (HttpResponseMessage response = await client.PostAsync(ModCommon.BaseURL + "/api/" + method, content))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }
    }
}
