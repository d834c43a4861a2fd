/*
 * Stand-in for Tgk.Http.ValideHelper of the maker's helper library (Tgk), which asks the maker's
 * licence server whether this user holds a commercial licence. There is no licence server here, so
 * no commercial licence is ever found.
 */
namespace Tgk.Http
{
    public static class ValideHelper
    {
        public static bool IsCommercial()
        {
            return false;
        }
    }
}
