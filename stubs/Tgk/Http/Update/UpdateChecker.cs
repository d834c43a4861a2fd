/*
 * Stand-in for Tgk.Http.Update.UpdateChecker of the maker's helper library (Tgk): downloads the
 * update JSON over HTTP. Its URL is the constructor argument, or when that is null the setting
 * TGK_UPDATE_URL (environment variable), or http://localhost:8765/update.json.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;

namespace Tgk.Http.Update
{
    public class UpdateChecker
    {
        private const string DefaultUrl = "http://localhost:8765/update.json";

        private readonly string _url;

        public UpdateChecker(string url)
        {
            _url = url ?? Environment.GetEnvironmentVariable("TGK_UPDATE_URL") ?? DefaultUrl;
        }

        /// <summary>
        /// Throws HttpRequestException when the JSON cannot be fetched and JsonException when it
        /// cannot be read.
        /// </summary>
        public async Task<UpdateInfo> GetUpdateInfoAsync()
        {
            string json = await TgkLocal.Http.GetStringAsync(_url);
            return JsonSerializer.Deserialize<UpdateInfo>(json);
        }
    }
}
