/*
 * Stand-in for Tgk.Http.Update.UpdateDownloader of the maker's helper library (Tgk): downloads the
 * update package over HTTP into a file.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Tgk.Http.Update
{
    public class UpdateDownloader
    {
        /// <summary>
        /// False when the request fails, the server does not answer with success, or the file
        /// cannot be written.
        /// </summary>
        public async Task<bool> DownloadUpdateAsync(string url, string filePath)
        {
            try
            {
                using HttpResponseMessage response = await TgkLocal.Http.GetAsync(url);
                if (!response.IsSuccessStatusCode)
                {
                    return false;
                }
                await using FileStream file = File.Create(filePath);
                await response.Content.CopyToAsync(file);
                return true;
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException
                || ex is InvalidOperationException || ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
