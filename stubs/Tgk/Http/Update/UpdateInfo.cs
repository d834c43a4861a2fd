/*
 * Stand-in for Tgk.Http.Update.UpdateInfo of the maker's helper library (Tgk): the contents of the
 * update JSON, whose keys are "version", "changelog" and "downloadUrl".
 */
namespace Tgk.Http.Update
{
    public class UpdateInfo
    {
        public string version { get; set; }
        public string changelog { get; set; }
        public string downloadUrl { get; set; }
    }
}
