/*
 * Stand-in for the maker's helper library (Tgk): the local places its stand-ins use instead of the
 * maker's servers. Files live in the user's application-data folder under "Tgk"; HTTP goes through
 * one shared client.
 */
using System;
using System.IO;
using System.Net.Http;

namespace Tgk
{
    internal static class TgkLocal
    {
        internal static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// Path of a file in ApplicationData/Tgk; the folders are created when missing (without
        /// the Create option a missing ApplicationData folder would give a path relative to the
        /// working directory).
        /// </summary>
        internal static string FilePath(string fileName)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Tgk");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }
    }
}
