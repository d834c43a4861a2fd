/*
 * Holds an account name and password pair for saved logins.
 */
namespace DorroNex.Services
{
    /// <summary>
    /// 保存的凭证信息
    /// </summary>
    public class SavedCredentials
    {
        public string Account { get; set; }
        public string Password { get; set; }
    }
}
