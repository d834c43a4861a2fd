/*
 * Stand-in for Tgk.Http.Update.UpdateInstaller of the maker's helper library (Tgk): unpacks the
 * downloaded update package into a staging folder beside the plug-in.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Tgk.Http.Update
{
    public class UpdateInstaller
    {
        /// <summary>
        /// Extracts the zip into folder/subfolder (created when missing, files overwritten);
        /// false when the zip cannot be read or a file cannot be written.
        /// </summary>
        public bool InstallUpdate(string zipPath, string folder, string subfolder)
        {
            try
            {
                string target = Path.Combine(folder, subfolder);
                Directory.CreateDirectory(target);
                ZipFile.ExtractToDirectory(zipPath, target, true);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
