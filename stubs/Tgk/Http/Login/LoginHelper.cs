/*
 * Stand-in for Tgk.Http.Login.LoginHelper of the maker's helper library (Tgk), which talks to the
 * maker's sign-in service. Here accounts are kept in ApplicationData/Tgk/accounts.json (name, the
 * SHA-256 hash of the password, the invitation code given, the registration time; never the
 * password), heartbeats are appended to ApplicationData/Tgk/heartbeat.log, and the machine
 * fingerprint and password hash are computed on this machine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Tgk.Http.Login
{
    public static class LoginHelper
    {
        private const string AccountsFile = "accounts.json";
        private const string HeartbeatFile = "heartbeat.log";

        /// <summary>
        /// Adds the account; false when the name is already taken. The invitation code is stored
        /// with the account, not checked.
        /// </summary>
        public static async Task<bool> RegisterAsync(string username, string password, string invitationCode, Action<string> report)
        {
            Dictionary<string, StoredAccount> accounts = await ReadAccountsAsync();
            if (accounts.ContainsKey(username))
            {
                report?.Invoke($"注册失败：用户名 {username} 已被使用。");
                return false;
            }

            accounts[username] = new StoredAccount
            {
                PasswordHash = ComputeSha256Hash(password),
                InvitationCode = invitationCode,
                Registered = DateTime.Now
            };
            await File.WriteAllTextAsync(TgkLocal.FilePath(AccountsFile), JsonSerializer.Serialize(accounts));
            report?.Invoke($"用户 {username} 注册成功。");
            return true;
        }

        /// <summary>
        /// True when the name is registered and the password's hash matches the stored one.
        /// </summary>
        public static async Task<bool> LoginAsync(string username, string password, string machineFingerprint, Action<string> report)
        {
            Dictionary<string, StoredAccount> accounts = await ReadAccountsAsync();
            if (!accounts.TryGetValue(username, out StoredAccount account))
            {
                report?.Invoke($"登录失败：用户 {username} 不存在。");
                return false;
            }
            if (account.PasswordHash != ComputeSha256Hash(password))
            {
                report?.Invoke($"登录失败：用户 {username} 的密码不正确。");
                return false;
            }
            report?.Invoke($"用户 {username} 登录成功。");
            return true;
        }

        /// <summary>
        /// Appends the current time and the user name to the heartbeat log.
        /// </summary>
        public static async Task SendHeartbeatAsync(string username)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + username + Environment.NewLine;
            await File.AppendAllTextAsync(TgkLocal.FilePath(HeartbeatFile), line);
        }

        /// <summary>
        /// SHA-256 of the machine name, OS description, processor count and user name.
        /// </summary>
        public static string GetMachineFingerprint()
        {
            string machine = string.Join("|", Environment.MachineName, RuntimeInformation.OSDescription,
                Environment.ProcessorCount, Environment.UserName);
            return ComputeSha256Hash(machine);
        }

        /// <summary>
        /// Lowercase hexadecimal SHA-256 of the text's UTF-8 bytes.
        /// </summary>
        public static string ComputeSha256Hash(string text)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        private static async Task<Dictionary<string, StoredAccount>> ReadAccountsAsync()
        {
            string path = TgkLocal.FilePath(AccountsFile);
            if (!File.Exists(path))
            {
                return new Dictionary<string, StoredAccount>();
            }
            string json = await File.ReadAllTextAsync(path);
            return JsonSerializer.Deserialize<Dictionary<string, StoredAccount>>(json) ?? new Dictionary<string, StoredAccount>();
        }

        private class StoredAccount
        {
            public string PasswordHash { get; set; }
            public string InvitationCode { get; set; }
            public DateTime Registered { get; set; }
        }
    }
}
