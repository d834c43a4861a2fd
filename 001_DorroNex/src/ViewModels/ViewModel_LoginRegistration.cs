/*
 * Drives a sign-in and sign-up dialog. Generated observable fields and hand-written setters hold
 * the form state, and relay commands validate that state before calling the authentication
 * service. Results go into status and error strings and into the shared general-settings
 * singleton. The constructor starts loading saved credentials without awaiting, so the login
 * fields may fill in after construction has returned. A successful login or trial start records a
 * user name, starts a repeating heartbeat timer and raises RequestClose. Dispose stops the timer
 * and then disposes both services.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Rhino;
using System.ComponentModel;
using System;
using System.Threading.Tasks;
using DorroNex.Services;

namespace DorroNex.ViewModels
{
    /// <summary>
    /// 登录注册ViewModel
    /// 管理用户登录和注册的业务逻辑和UI状态
    /// </summary>
    public partial class ViewModel_LoginRegistration : ObservableObject, IDisposable
    {
        /// <summary>
        /// Created once in the constructor and released in Dispose; login, registration, trial mode
        /// and the heartbeat all use this one instance.
        /// </summary>
        private AuthenticationService _authService;
        private SecureStorageService _secureStorage;
        /// <summary>
        /// Holds the one active heartbeat timer, or null when none runs; StartHeartbeat always goes
        /// through StopHeartbeat first, so at most one timer is alive.
        /// </summary>
        private System.Threading.Timer _heartbeatTimer;
        /// <summary>
        /// Name sent with each heartbeat: the login account after a successful login, or the fixed
        /// string trial after trial mode; while it is null or empty the heartbeat sends nothing.
        /// </summary>
        private string _currentUsername;

        public ViewModel_LoginRegistration()
        {
            // Both services are built before the credential load starts, because that load reads
            // from the storage service straight away.
            _authService = new AuthenticationService();
            _secureStorage = new SecureStorageService();

            // 初始化完成后，检查是否有保存的凭据
            LoadSavedCredentialsAsync();
        }

        /// <summary>
        /// 加载保存的凭据
        /// </summary>
        private async Task LoadSavedCredentialsAsync()
        {
            // The constructor does not await this method, so every exception must be caught here;
            // it becomes a status message instead of propagating.
            try
            {
                // Storage is checked before it is read, so a first-time user sees no status change
                // at all.
                if (_secureStorage.HasSavedCredentials())
                {
                    var credentials = await _secureStorage.GetSavedCredentialsAsync();
                    if (credentials != null)
                    {
                        // Assigning these raises their change notifications, which re-evaluates
                        // the login command and CanSaveCredentials.
                        LoginAccount = credentials.Account;
                        LoginPassword = credentials.Password;
                        // Setting the flag to true touches no storage; only a change to false
                        // makes the setter clear saved data.
                        RememberCredentials = true;
                    }
                }
            }
            catch (Exception ex)
            {
                StatusMessage = $"加载保存的凭据时出错: {ex.Message}";
            }
        }

        /// <summary>
        /// 记住凭据
        /// </summary>
        private bool _rememberCredentials = false;

        /// <summary>
        /// Written by hand rather than generated, so a change can also refresh CanSaveCredentials
        /// and react when the box is unchecked.
        /// </summary>
        public bool RememberCredentials
        {
            get => _rememberCredentials;
            set
            {
                if (SetProperty(ref _rememberCredentials, value))
                {
                    OnPropertyChanged(nameof(CanSaveCredentials));

                    // 如果取消记住凭据，立即清除保存的数据
                    if (!value)
                    {
                        // The clear task is discarded rather than awaited, so the setter returns
                        // before clearing finishes. SetProperty returns false when the value is
                        // unchanged, so setting false twice clears only once.
                        _ = _secureStorage.ClearCredentialsAsync();
                    }
                }
            }
        }

        /// <summary>
        /// 当前模式：true=登录模式，false=注册模式
        /// </summary>
        private bool _isLoginMode = true;
        /// <summary>
        /// A mode change also raises IsRegisterMode and CurrentModeText, which are computed and
        /// have no setters, and wipes all error text so messages from one form never show on the
        /// other.
        /// </summary>
        public bool IsLoginMode
        {
            get => _isLoginMode;
            set
            {
                if (SetProperty(ref _isLoginMode, value))
                {
                    OnPropertyChanged(nameof(IsRegisterMode));
                    OnPropertyChanged(nameof(CurrentModeText));
                    ClearErrorMessages();
                }
            }
        }

        public bool IsRegisterMode => !IsLoginMode;

        public string CurrentModeText => IsLoginMode ? "用户登录" : "用户注册";

        // 登录相关属性
        [ObservableProperty]
        private string _loginAccount = string.Empty;

        [ObservableProperty]
        private string _loginPassword = string.Empty;

        [ObservableProperty]
        private string _loginAccountError = string.Empty;

        [ObservableProperty]
        private string _loginPasswordError = string.Empty;

        [ObservableProperty]
        private string _loginErrorMessage = string.Empty;

        /// <summary>
        /// Generated hook for LoginAccount; CanSaveCredentials is computed from both login fields,
        /// so each of their hooks has to raise its change.
        /// </summary>
        partial void OnLoginAccountChanged(string value)
        {
            OnPropertyChanged(nameof(CanSaveCredentials));
        }

        partial void OnLoginPasswordChanged(string value)
        {
            OnPropertyChanged(nameof(CanSaveCredentials));
        }

        // 注册相关属性
        [ObservableProperty]
        private string _registerAccount = string.Empty;

        [ObservableProperty]
        private string _registerPassword = string.Empty;

        [ObservableProperty]
        private string _confirmPassword = string.Empty;

        [ObservableProperty]
        private string _registerAccountError = string.Empty;

        [ObservableProperty]
        private string _registerPasswordError = string.Empty;

        [ObservableProperty]
        private string _confirmPasswordError = string.Empty;

        [ObservableProperty]
        private string _registerErrorMessage = string.Empty;

        [ObservableProperty]
        private string _invitationCode = string.Empty;

        [ObservableProperty]
        private string _invitationCodeError = string.Empty;

        /// <summary>
        /// 是否正在处理中
        /// </summary>
        private bool _isLoading = false;
        /// <summary>
        /// Also drives StatusMessage: true sets the busy text and false sets the ready text, so
        /// each command's finally block leaves the ready text behind, unless loading has already
        /// ended (as after a registration that succeeds).
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (SetProperty(ref _isLoading, value))
                {
                    StatusMessage = value ? "处理中..." : "就绪";
                }
            }
        }

        /// <summary>
        /// 状态消息
        /// </summary>
        private string _statusMessage = "就绪";
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        /// <summary>
        /// 登录按钮是否可用
        /// </summary>
        public bool IsLoginEnabled => 
            !string.IsNullOrWhiteSpace(LoginAccount) && 
            !string.IsNullOrWhiteSpace(LoginPassword) && 
            !IsLoading;

        /// <summary>
        /// 注册按钮是否可用
        /// </summary>
        public bool IsRegisterEnabled => 
            !string.IsNullOrWhiteSpace(RegisterAccount) && 
            !string.IsNullOrWhiteSpace(RegisterPassword) && 
            !string.IsNullOrWhiteSpace(ConfirmPassword) && 
            !IsLoading;

        /// <summary>
        /// 是否可以保存凭据
        /// </summary>
        public bool CanSaveCredentials => 
            !string.IsNullOrWhiteSpace(LoginAccount) && !string.IsNullOrWhiteSpace(LoginPassword);

        /// <summary>
        /// 登录命令
        /// </summary>
        [RelayCommand(CanExecute = nameof(IsLoginEnabled))]
        private async Task LoginAsync()
        {
            // Body of the login command, which can run only while both login fields hold
            // non-whitespace text and nothing is loading.
            try
            {
                // Set before anything else so the finally block always resets it, including on the
                // early return after failed validation.
                IsLoading = true;
                ClearErrorMessages();

                // 验证输入
                if (!ValidateLoginInput())
                {
                    // Failed checks leave their messages in the per-field error properties; the
                    // finally block still clears the busy state.
                    return;
                }

                // 调用认证服务登录
                var loginResult = await _authService.LoginAsync(
                    LoginAccount,
                    LoginPassword,
                    RememberCredentials);

                // The user name is stored before StartHeartbeat because the timer's due time is
                // zero, so its first tick can run at once and reads _currentUsername.
                if (loginResult.Success)
                {
                    StatusMessage = "登录成功";
                    _currentUsername = LoginAccount; // 保存当前用户名
                    StartHeartbeat(); // 启动心跳服务
                    // Event handlers run synchronously here, before the shared settings below are
                    // updated to the logged-in state.
                    RequestClose?.Invoke(this, EventArgs.Empty);
                    ViewModel_GeneralSetting.Instance.IsLogined = true;
                    ViewModel_GeneralSetting.Instance.LoginStatus = "登录成功";
                    // 写入日志
                    RhinoApp.WriteLine(StatusMessage);
                }
                else
                {
                    // The service's message is shown unchanged in the login error area, and the
                    // shared settings are marked as not logged in.
                    LoginErrorMessage = loginResult.Message;
                    ViewModel_GeneralSetting.Instance.IsLogined = false;
                    ViewModel_GeneralSetting.Instance.LoginStatus = "登录失败";
                    RhinoApp.WriteLine(LoginErrorMessage);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the service end here with the same shared-settings result as a
                // failed login.
                LoginErrorMessage = $"登录过程中发生错误: {ex.Message}";
                RhinoApp.WriteLine(LoginErrorMessage);
                ViewModel_GeneralSetting.Instance.IsLogined = false;
                ViewModel_GeneralSetting.Instance.LoginStatus = "登录失败";
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// 注册命令
        /// </summary>
        [RelayCommand(CanExecute = nameof(IsRegisterEnabled))]
        private async Task RegisterAsync()
        {
            // Body of the register command, which needs account, password and confirmation filled
            // in and nothing loading; the invitation code is not part of that check.
            try
            {
                IsLoading = true;
                ClearErrorMessages();

                // 验证输入
                if (!ValidateRegisterInput())
                    return;


                // The invitation code is passed even when empty, and RhinoApp.WriteLine is handed
                // to the service as a callback for its own output.
                var registerResult = await _authService.RegisterAsync(
                    RegisterAccount, 
                    RegisterPassword, 
                    InvitationCode, RhinoApp.WriteLine);

                if (registerResult.Success)
                {
                    // On success the dialog stays open; SwitchToLogin copies the new account into
                    // the login form and flips the mode, which also clears all error text. Loading
                    // ends first, so the finally block leaves the success text in place.
                    IsLoading = false;
                    StatusMessage = "注册成功";

                    // 注册成功后切换到登录模式并填充账号信息
                    SwitchToLogin();
                    RhinoApp.WriteLine(StatusMessage);
                }
                else
                {
                    // The service's failure message goes to the register error area, and the form
                    // stays in register mode.
                    RegisterErrorMessage = registerResult.Message;
                    RhinoApp.WriteLine(RegisterErrorMessage);
                }
            }
            catch (Exception ex)
            {
                RegisterErrorMessage = $"注册过程中发生错误: {ex.Message}";
                RhinoApp.WriteLine(RegisterErrorMessage);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// 试用模式命令
        /// </summary>
        [RelayCommand]
        private async Task TrialMode()
        {
            // Trial mode has no input to validate and its command has no CanExecute condition.
            try
            {
                IsLoading = true;
                StatusMessage = "正在以试用模式登录...";

                var trialResult = await _authService.LoginTrialModeAsync();

                if (trialResult.Success)
                {
                    StatusMessage = "试用模式已启用";
                    // A fixed name is used because no account was entered; it gives the heartbeat
                    // something to send.
                    _currentUsername = "trial"; // 试用模式使用trial用户名
                    StartHeartbeat(); // 试用模式也启动心跳
                    RequestClose?.Invoke(this, EventArgs.Empty);
                    // A trial success sets IsTrial while leaving IsLogined false, so these two
                    // flags tell trial use apart from a real login.
                    ViewModel_GeneralSetting.Instance.IsTrial = true;
                    ViewModel_GeneralSetting.Instance.IsLogined = false;
                    ViewModel_GeneralSetting.Instance.LoginStatus = "试用模式";
                    RhinoApp.WriteLine(StatusMessage);
                }
                else
                {
                    // A trial failure reuses the login error area and leaves IsTrial and
                    // LoginStatus unchanged.
                    LoginErrorMessage = trialResult.Message;
                    ViewModel_GeneralSetting.Instance.IsLogined = false;
                    RhinoApp.WriteLine(LoginErrorMessage);
                }
            }
            catch (Exception ex)
            {
                LoginErrorMessage = $"试用模式登录过程中发生错误: {ex.Message}";
                ViewModel_GeneralSetting.Instance.IsLogined = false;
                RhinoApp.WriteLine(LoginErrorMessage);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// 切换到注册模式
        /// </summary>
        [RelayCommand]
        private void SwitchToRegister()
        {
            // Goes through the IsLoginMode setter so the dependent properties update and errors
            // are cleared.
            IsLoginMode = false;
        }

        /// <summary>
        /// 切换到登录模式，保持账号
        /// </summary>
        [RelayCommand]
        private void SwitchToLogin()
        {
            // 如果在注册模式下输入了账号，带到登录模式
            if (!string.IsNullOrWhiteSpace(RegisterAccount))
            {
                // Only a non-blank register account replaces the login account; otherwise what was
                // typed in the login form stays.
                LoginAccount = RegisterAccount;
            }
            IsLoginMode = true;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        [RelayCommand]
        private void Close()
        {
            // Only raises the event; closing the window is left to whoever handles RequestClose.
            RequestClose?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 忘记密码命令
        /// </summary>
        [RelayCommand]
        private async Task ForgotPasswordAsync()
        {
            // 先清除保存的凭据
            await _secureStorage.ClearCredentialsAsync();

            // Only storage is cleared here; RememberCredentials and the login fields keep their
            // current values.
            StatusMessage = "已清除保存的凭据，请联系管理员重置密码";
        }

        /// <summary>
        /// 清除保存的凭据命令
        /// </summary>
        [RelayCommand]
        private async Task ClearSavedCredentialsAsync()
        {
            // Storage is cleared and awaited first; if the flag was true, setting it false then
            // fires a second, unawaited clear from the setter.
            await _secureStorage.ClearCredentialsAsync();
            RememberCredentials = false;
            StatusMessage = "已清除保存的凭据";
        }

        /// <summary>
        /// 验证登录输入
        /// </summary>
        private bool ValidateLoginInput()
        {
            // Every field is checked instead of stopping at the first error, so all messages
            // appear together. Example: account ab with password 12345 fails both checks and sets
            // both error fields.
            bool isValid = true;

            if (string.IsNullOrWhiteSpace(LoginAccount))
            {
                LoginAccountError = "请输入账号";
                isValid = false;
            }
            else if (LoginAccount.Length < 3)
            {
                // Length counts the raw text including surrounding spaces, since only blank input
                // is rejected above; for example, the account " ab" has length 3 and passes.
                LoginAccountError = "账号长度不能少于3个字符";
                isValid = false;
            }

            if (string.IsNullOrWhiteSpace(LoginPassword))
            {
                LoginPasswordError = "请输入密码";
                isValid = false;
            }
            else if (LoginPassword.Length < 6)
            {
                LoginPasswordError = "密码长度不能少于6个字符";
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// 验证注册输入
        /// </summary>
        private bool ValidateRegisterInput()
        {
            // Same collect-all approach as login validation, with the confirmation and invitation
            // code checked as well.
            bool isValid = true;

            if (string.IsNullOrWhiteSpace(RegisterAccount))
            {
                RegisterAccountError = "请输入账号";
                isValid = false;
            }
            else if (RegisterAccount.Length < 3)
            {
                RegisterAccountError = "账号长度不能少于3个字符";
                isValid = false;
            }

            if (string.IsNullOrWhiteSpace(RegisterPassword))
            {
                RegisterPasswordError = "请输入密码";
                isValid = false;
            }
            else if (RegisterPassword.Length < 6)
            {
                RegisterPasswordError = "密码长度不能少于6个字符";
                isValid = false;
            }

            if (string.IsNullOrWhiteSpace(ConfirmPassword))
            {
                ConfirmPasswordError = "请确认密码";
                isValid = false;
            }
            else if (RegisterPassword != ConfirmPassword)
            {
                // Compared only when the confirmation is non-blank, and compared exactly, so a
                // difference in case or spacing counts as a mismatch.
                ConfirmPasswordError = "两次输入的密码不一致";
                isValid = false;
            }

            // An empty or blank code passes because the field is optional; 1 to 5 characters fail,
            // and 6 or more pass, for example abc123.
            if (!string.IsNullOrWhiteSpace(InvitationCode) && InvitationCode.Length < 6)
            {
                InvitationCodeError = "邀请码格式不正确";
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// 清除所有错误消息
        /// </summary>
        private void ClearErrorMessages()
        {
            // Both forms' errors are cleared together, since the commands and the mode switch
            // share this one reset.
            LoginAccountError = string.Empty;
            LoginPasswordError = string.Empty;
            LoginErrorMessage = string.Empty;
            
            RegisterAccountError = string.Empty;
            RegisterPasswordError = string.Empty;
            ConfirmPasswordError = string.Empty;
            RegisterErrorMessage = string.Empty;
            InvitationCodeError = string.Empty;
        }

        /// <summary>
        /// 属性更改通知
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The base call raises PropertyChanged first; then both generated commands re-query
            // CanExecute whenever one of the five form fields changes.
            base.OnPropertyChanged(e);
            
            // 通知命令状态更改
            if (e.PropertyName == nameof(LoginAccount) || 
                e.PropertyName == nameof(LoginPassword) ||
                e.PropertyName == nameof(RegisterAccount) ||
                e.PropertyName == nameof(RegisterPassword) ||
                e.PropertyName == nameof(ConfirmPassword))
            {
                // Both commands are notified whichever form the field belongs to, since one list
                // covers the fields of both.
                LoginCommand.NotifyCanExecuteChanged();
                RegisterCommand.NotifyCanExecuteChanged();
            }
        }

        /// <summary>
        /// 窗口关闭请求事件
        /// </summary>
        public event EventHandler RequestClose;

        /// <summary>
        /// 启动心跳服务
        /// </summary>
        private void StartHeartbeat()
        {
            // Disposing any earlier timer first keeps a repeated login or trial from leaving two
            // timers running.
            StopHeartbeat(); // 先停止之前的心跳

            // 每5分钟发送心跳
            _heartbeatTimer = new System.Threading.Timer(async _ =>
            {
                // The callback runs on a thread-pool thread, first at once and then every five
                // minutes; the timer does not wait for the awaited call, so one tick does not hold
                // back the next.
                await SendHeartbeatAsync();
            }, null, TimeSpan.Zero, TimeSpan.FromMinutes(5));
        }

        /// <summary>
        /// 停止心跳服务
        /// </summary>
        private void StopHeartbeat()
        {
            // Setting the field to null lets StartHeartbeat and Dispose call this any number of
            // times.
            _heartbeatTimer?.Dispose();
            _heartbeatTimer = null;
        }

        /// <summary>
        /// 发送心跳
        /// </summary>
        private async Task SendHeartbeatAsync()
        {
            // Errors go only to debug output, so a failed heartbeat never reaches StatusMessage
            // and the timer keeps firing.
            try
            {
                // Login and trial both set the name before starting the timer, so this check skips
                // a tick only when no name was recorded.
                if (!string.IsNullOrEmpty(_currentUsername))
                {
                    await _authService.SendHeartbeatAsync(_currentUsername);
                }
            }
            catch (Exception ex)
            {
                // 忽略心跳错误
                System.Diagnostics.Debug.WriteLine($"心跳发送失败: {ex.Message}");
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // The timer is stopped before the services are disposed, since its callback calls the
            // authentication service.
            StopHeartbeat();
            _authService?.Dispose();
            _secureStorage?.Dispose();
        }
    }
}
