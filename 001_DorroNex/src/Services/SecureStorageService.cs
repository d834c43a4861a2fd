/*
 * Keeps one saved account and password for the current Windows user in two stores. One is a file
 * under the user's application data folder holding a DPAPI-protected "username:password" blob. The
 * other is the user-scoped SavedAccount and SavedPassword settings, where the password alone is
 * DPAPI-protected and Base64-encoded. SaveCredentialsAsync writes both stores,
 * GetSavedCredentialsAsync prefers the settings and falls back to the file, and
 * ClearCredentialsAsync empties both. The public async methods wrap failures in a plain Exception
 * whose message prefixes the inner one; the two existence checks look at different stores.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using DorroNex.Properties;

namespace DorroNex.Services
{
    /// <summary>
    /// 用于安全存储和管理用户凭据的服务类，提供加密保存和读取账户密码的功能
    /// </summary>
    public class SecureStorageService
    {
        private readonly string _storageFilePath;

        /// <summary>
        /// 初始化SecureStorageService类的新实例
        /// </summary>
        public SecureStorageService()
        {
            // 在应用程序数据文件夹中创建存储路径
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string appFolder = Path.Combine(appDataPath, "DorroNex");
            // CreateDirectory does nothing when the folder already exists, so repeated
            // construction keeps working and later file writes always find the folder present.
            Directory.CreateDirectory(appFolder);
            
            _storageFilePath = Path.Combine(appFolder, "credentials.enc");
        }

        /// <summary>
        /// 异步保存用户凭据到安全存储
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        public async Task SaveCredentialsAsync(string username, string password)
        {
            // The file is written before the settings, so if encryption or the write throws, the
            // settings keep their old values. EncryptCredentials already wraps its own failure, so
            // it surfaces as "Failed to save credentials: Failed to encrypt credentials: ...".
            try
            {
                // 使用 DPAPI 进行数据保护（仅Windows安全）
                byte[] encryptedData = await Task.Run(() => EncryptCredentials(username, password));
                
                // 保存加密后的数据
                await File.WriteAllBytesAsync(_storageFilePath, encryptedData);
                
                // 同时保存到 Settings
                Properties.Settings.Default.SavedAccount = username;
                // The account name goes into settings as plain text; only the password is
                // protected here, independently of the file blob.
                Properties.Settings.Default.SavedPassword = EncryptPassword(password);
                // Without Save the two assignments above would last only for the running process.
                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                throw new Exception($"Failed to save credentials: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 异步从安全存储获取保存的凭据
        /// </summary>
        /// <returns>包含账户和密码的SavedCredentials对象，若不存在则为null</returns>
        public async Task<SavedCredentials?> GetSavedCredentialsAsync()
        {
            // The settings win whenever both SavedAccount and SavedPassword are non-empty, even if
            // the file holds a different account. Otherwise the file is tried, and null means
            // neither store has credentials.
            try
            {
                // 优先从 Settings 读取
                if (!string.IsNullOrEmpty(Properties.Settings.Default.SavedAccount) && 
                    !string.IsNullOrEmpty(Properties.Settings.Default.SavedPassword))
                {
                    return new SavedCredentials
                    {
                        Account = Properties.Settings.Default.SavedAccount,
                        Password = DecryptPassword(Properties.Settings.Default.SavedPassword)
                    };
                }
                
                // 回退到文件存储
                if (File.Exists(_storageFilePath))
                {
                    byte[] encryptedData = await File.ReadAllBytesAsync(_storageFilePath);
                    // A file protected under another Windows user, or a damaged file, makes
                    // Unprotect throw. The error is wrapped once in DecryptCredentials and again
                    // by the catch below.
                    var decryptedCredentials = await Task.Run(() => DecryptCredentials(encryptedData));
                    
                    return new SavedCredentials
                    {
                        Account = decryptedCredentials.username,
                        Password = decryptedCredentials.password
                    };
                }
                
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception($"Failed to retrieve credentials: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 异步清除保存的凭据
        /// </summary>
        public async Task ClearCredentialsAsync()
        {
            try
            {
                // 清除 Settings
                Properties.Settings.Default.SavedAccount = string.Empty;
                // Settings are emptied and saved before the file is touched, so a failing delete
                // still leaves them cleared.
                Properties.Settings.Default.SavedPassword = string.Empty;
                Properties.Settings.Default.Save();
                
                // 清除文件
                if (File.Exists(_storageFilePath))
                {
                    await Task.Run(() => File.Delete(_storageFilePath));
                }
            }
            catch (Exception ex)
            {
                throw new Exception($"Failed to clear credentials: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// 异步检查是否存在保存的凭据
        /// </summary>
        /// <returns>如果存在返回true，否则返回false</returns>
        public async Task<bool> HasSavedCredentialsAsync()
        {
            try
            {
                // 优先检查 Settings
                if (!string.IsNullOrEmpty(Properties.Settings.Default.SavedAccount) && 
                    !string.IsNullOrEmpty(Properties.Settings.Default.SavedPassword))
                {
                    // True here means only that both setting strings are non-empty, not that the
                    // password decrypts.
                    return true;
                }
                
                // 检查文件
                return await Task.Run(() => File.Exists(_storageFilePath));
            }
            catch
            {
                // Any failure reads as "no credentials" instead of propagating.
                return false;
            }
        }

        /// <summary>
        /// 加密凭据
        /// </summary>
        private byte[] EncryptCredentials(string username, string password)
        {
            try
            {
                // 将用户名和密码组合
                var combined = $"{username}:{password}";
                // The combined text is split at the first colon on the way back, so "u1:p:q"
                // decodes to account "u1" and password "p:q".
                byte[] combinedBytes = Encoding.UTF8.GetBytes(combined);
                
                // 使用 Windows Data Protection API 进行加密
                byte[] encryptedBytes = ProtectedData.Protect(combinedBytes, null, DataProtectionScope.CurrentUser);
                
                // The blob is protected with CurrentUser scope and no extra entropy, so only the
                // same Windows account can unprotect it.
                return encryptedBytes;
            }
            catch (Exception ex)
            {
                throw new Exception($"Failed to encrypt credentials: {ex.Message}", ex);
            }
        }
        
        /// <summary>
        /// 解密凭据
        /// </summary>
        private (string username, string password) DecryptCredentials(byte[] encryptedData)
        {
            try
            {
                // 使用 Windows Data Protection API 解密
                byte[] decryptedBytes = ProtectedData.Unprotect(encryptedData, null, DataProtectionScope.CurrentUser);
                string decryptedString = Encoding.UTF8.GetString(decryptedBytes);
                
                // 分离用户名和密码
                string[] parts = decryptedString.Split(':', 2);
                // Split with a count of 2 gives at most two parts. A decrypted string with no
                // colon gives one part and reaches the InvalidOperationException.
                if (parts.Length >= 2)
                {
                    return (parts[0], parts[1]);
                }
                
                throw new InvalidOperationException("Invalid credential format");
            }
            catch (Exception ex)
            {
                // Failures, including the format error above, are rewrapped here, e.g. "Failed to
                // decrypt credentials: Invalid credential format".
                throw new Exception($"Failed to decrypt credentials: {ex.Message}", ex);
            }
        }
        

        /// <summary>
        /// 加密密码
        /// </summary>
        private string EncryptPassword(string password)
        {
            // 使用 Windows Data Protection API 加密后进行 Base64 编码
            byte[] protectedBytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(protectedBytes);
        }

        /// <summary>
        /// 解密密码
        /// </summary>
        private string DecryptPassword(string encryptedPassword)
        {
            try
            {
                // A stored value that is not Base64, or that cannot be unprotected for this user,
                // is returned unchanged by the catches below.
                byte[] protectedBytes = Convert.FromBase64String(encryptedPassword);
                byte[] plainBytes = ProtectedData.Unprotect(protectedBytes, null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(plainBytes);
            }
            catch (FormatException)
            {
                return encryptedPassword;
            }
            catch (CryptographicException)
            {
                return encryptedPassword;
            }
        }

        /// <summary>
        /// 检查是否存在保存的凭据
        /// </summary>
        /// <returns>如果存在返回 true，否则返回 false</returns>
        public bool HasSavedCredentials()
        {
            try
            {
                // 检查存储文件是否存在
                if (File.Exists(_storageFilePath))
                {
                    // 简单检查文件是否非空
                    string content = File.ReadAllText(_storageFilePath);
                    // Only the file counts here, so credentials held in settings alone give false,
                    // although HasSavedCredentialsAsync would give true. A file whose text is
                    // empty or whitespace also counts as absent.
                    return !string.IsNullOrWhiteSpace(content);
                }
                return false;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error checking saved credentials: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// 异步获取指定账号的保存密码
        /// </summary>
        /// <param name="username">账号名</param>
        /// <returns>保存的密码，如果不存在返回 null</returns>
        public async Task<string?> GetSavedPasswordAsync(string username)
        {
            try
            {
                var credentials = await GetSavedCredentialsAsync();
                // String equality is ordinal and case-sensitive, so a saved "User" does not match
                // a request for "user".
                if (credentials != null && credentials.Account == username)
                {
                    return credentials.Password;
                }
                return null;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error getting saved password: {ex.Message}");
                // A failure in GetSavedCredentialsAsync returns null, the same result as a missing
                // or different account; the error goes only to debug output.
                return null;
            }
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        public void Dispose()
        {
        }
    }
}
