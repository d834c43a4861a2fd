/*
 * Wraps LoginHelper for login, registration and heartbeat, adding input checks, a local lockout
 * and optional credential storage. Every public operation reports failure through an
 * AuthenticationResult with a message instead of throwing. Failed logins update a counter and a
 * timestamp held in this instance, and IsLockedOut reads them before each login, so the lockout
 * applies per service instance.
 */
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Rhino;
using System.Net.Http;
using Newtonsoft.Json;
using Tgk.Http.Login;

namespace DorroNex.Services
{
    /// <summary>
    /// 认证服务，处理用户登录、注册和心跳功能
    /// </summary>
    public class AuthenticationService
    {
        private readonly SecureStorageService _secureStorage;
        /// <summary>
        /// Computed once at construction and sent with every login request.
        /// </summary>
        private string _machineFingerprint;
        /// <summary>
        /// After five failed logins, further logins are refused until five minutes after the last
        /// failure.
        /// </summary>
        private readonly int _maxLoginAttempts = 5;
        /// <summary>
        /// Counts failed logins only; exceptions during login do not raise it, and only a
        /// successful login resets it to zero.
        /// </summary>
        private int _loginAttempts = 0;
        private DateTime _lastAttemptTime = DateTime.MinValue;
        private readonly TimeSpan _lockoutDuration = TimeSpan.FromMinutes(5);

        public AuthenticationService()
        {
            _secureStorage = new SecureStorageService();
            _machineFingerprint = LoginHelper.GetMachineFingerprint();
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="rememberMe">是否记住登录状态</param>
        /// <returns>登录结果</returns>
        public async Task<AuthenticationResult> LoginAsync(string username, string password, bool rememberMe = false)
        {
            // 检查是否锁定账号（防止暴力破解）
            if (IsLockedOut())
            {
                // Minutes is truncated: with 4 min 30 s left the message says 4, and with under a
                // minute left it says 0.
                var remainingTime = _lockoutDuration - (DateTime.Now - _lastAttemptTime);
                return new AuthenticationResult
                {
                    Success = false,
                    Message = $"登录尝试次数过多，请在{remainingTime.Minutes}分钟后重试。"
                };
            }

            // 验证输入
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
            {
                return new AuthenticationResult
                {
                    Success = false,
                    Message = "用户名和密码是必填项。"
                };
            }

            try
            {
                // 直接调用 Http.dll 的登录功能
                bool isAuthenticated = await LoginHelper.LoginAsync(username, password, _machineFingerprint, RhinoApp.WriteLine);

                if (isAuthenticated)
                {
                    // 重置登录尝试计数
                    _loginAttempts = 0;

                    // 保存登录信息（如果选择记住登录）
                    if (rememberMe)
                    {
                        // Remembering stores the username and password; declining clears any
                        // previously stored credentials.
                        await _secureStorage.SaveCredentialsAsync(username, password);
                    }
                    else
                    {
                        await _secureStorage.ClearCredentialsAsync();
                    }

                    return new AuthenticationResult
                    {
                        Success = true,
                        Message = "登录成功。"
                    };
                }
                else
                {
                    // 增加登录尝试计数
                    _loginAttempts++;
                    // Each failure moves the lockout start forward. Because the counter stays at
                    // five or more until a success, one further failure after a lockout ends locks
                    // the account again for five minutes.
                    _lastAttemptTime = DateTime.Now;

                    return new AuthenticationResult
                    {
                        Success = false,
                        Message = "用户名或密码无效。"
                    };
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the helper become a failed result carrying the exception message
                // and are not counted as attempts.
                return new AuthenticationResult
                {
                    Success = false,
                    Message = $"登录过程中发生错误: {ex.Message}"
                };
            }
        }

        /// <summary>
        /// 用户注册
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="invitationCode">邀请码</param>
        /// <returns>注册结果</returns>
        public async Task<AuthenticationResult> RegisterAsync(string username, string password, string invitationCode = null,Action<string> retport = null)
        {
            // 验证输入
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
            {
                return new AuthenticationResult
                {
                    Success = false,
                    Message = "用户名和密码是必填项。"
                };
            }

            // Lengths are checked locally before any request is made: a 2-character name or a
            // 5-character password is rejected here.
            if (username.Length < 3)
            {
                return new AuthenticationResult
                {
                    Success = false,
                    Message = "用户名长度不能少于3个字符。"
                };
            }

            if (password.Length < 6)
            {
                return new AuthenticationResult
                {
                    Success = false,
                    Message = "密码长度不能少于6个字符。"
                };
            }

            try
            {
                // 直接调用 Http.dll 的注册功能
                bool isRegistered = await LoginHelper.RegisterAsync(username, password, invitationCode,retport);

                if (isRegistered)
                {
                    return new AuthenticationResult
                    {
                        Success = true,
                        Message = "注册成功，您现在可以登录了。"
                    };
                }
                else
                {
                    // Any false result from the helper gets this one message, which names both a
                    // taken username and an invalid invitation code as possible causes.
                    return new AuthenticationResult
                    {
                        Success = false,
                        Message = "注册失败，用户名可能已被使用或邀请码无效。"
                    };
                }
            }
            catch (Exception ex)
            {
                return new AuthenticationResult
                {
                    Success = false,
                    Message = $"注册过程中发生错误: {ex.Message}"
                };
            }
        }


        /// <summary>
        /// 试用模式登录（无需账户）
        /// </summary>
        /// <returns>登录结果</returns>
        public async Task<AuthenticationResult> LoginTrialModeAsync()
        {
            try
            {
                // No request is made; the result is success with IsTrialMode set.
                var isAuthenticated = true;

                if (isAuthenticated)
                {
                    return new AuthenticationResult
                    {
                        Success = true,
                        Message = "试用模式已激活，某些功能可能受限。",
                        IsTrialMode = true
                    };
                }
                else
                {
                    return new AuthenticationResult
                    {
                        Success = false,
                        Message = "试用模式登录失败，请检查网络连接。"
                    };
                }
            }
            catch (Exception ex)
            {
                return new AuthenticationResult
                {
                    Success = false,
                    Message = $"试用模式登录过程中发生错误: {ex.Message}"
                };
            }
        }

        /// <summary>
        /// 发送心跳信号
        /// </summary>
        /// <param name="username">用户名</param>
        public async Task SendHeartbeatAsync(string username)
        {
            // The returned task completes normally even when the heartbeat fails, so callers
            // cannot tell whether it reached the server.
            try
            {
                // 直接调用 Http.dll 的心跳功能
                await LoginHelper.SendHeartbeatAsync(username);
            }
            catch (Exception ex)
            {
                // 心跳失败不影响主程序运行，只打印错误
                Console.WriteLine($"心跳发送失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 检查当前是否被锁定（防止暴力破解）
        /// </summary>
        /// <returns>是否被锁定</returns>
        private bool IsLockedOut()
        {
            // 如果未达到最大尝试次数，未被锁定
            if (_loginAttempts < _maxLoginAttempts)
            {
                return false;
            }

            // 如果达到最大尝试次数，检查锁定时间
            var timeSinceLastAttempt = DateTime.Now - _lastAttemptTime;
            // With five failures and the last one 3 minutes ago this returns true; at 5 minutes or
            // more it returns false.
            return timeSinceLastAttempt < _lockoutDuration;
        }

        /// <summary>
        /// 计算密码哈希（公开方法供其他类调用）
        /// </summary>
        /// <param name="password">明文密码</param>
        /// <returns>密码的SHA256哈希</returns>
        public string EncryptPassword(string password)
        {
            return LoginHelper.ComputeSha256Hash(password);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// 认证结果类
    /// </summary>
    public class AuthenticationResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// False unless set; in this class only LoginTrialModeAsync sets it to true.
        /// </summary>
        public bool IsTrialMode { get; set; } = false;
    }
}
