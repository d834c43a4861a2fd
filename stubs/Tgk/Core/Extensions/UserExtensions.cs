/*
 * Stand-in for Tgk.Core.Extensions.UserExtensions of the maker's helper library (Tgk): the name of
 * the user running the program, without a domain part.
 */
using System;

namespace Tgk.Core.Extensions
{
    public static class UserExtensions
    {
        /// <summary>
        /// "DOMAIN\bob" gives "bob"; a name without a domain comes back as it is.
        /// </summary>
        public static string GetCurrentUserNameOnly()
        {
            string name = Environment.UserName;
            int slash = name.LastIndexOf('\\');
            return slash >= 0 ? name.Substring(slash + 1) : name;
        }
    }
}
