/*
 * Stand-in for Tgk.Http.LoginLogger of the maker's helper library (Tgk), which sends usage records
 * to the maker's log server. Here each record is one tab-separated line (time and the six values)
 * appended to ApplicationData/Tgk/login.log.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Tgk.Http
{
    public class LoginLogger
    {
        /// <summary>
        /// The plug-in calls this without awaiting it, so the line is written before the method
        /// returns. The task's result is false when the file could not be written.
        /// </summary>
        public Task<bool> LogLoginAsync(string user, string software, string status, bool flag, string product, string documentPath)
        {
            string line = string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), user, software, status, flag, product, documentPath);
            try
            {
                File.AppendAllText(TgkLocal.FilePath("login.log"), line + Environment.NewLine);
                return Task.FromResult(true);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return Task.FromResult(false);
            }
        }
    }
}
