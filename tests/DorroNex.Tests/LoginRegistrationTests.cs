/*
 * Sign-in window: ViewModel_LoginRegistration driven through its commands and properties as
 * LoginRegistrationView joins them, with AuthenticationService and the sign-in service stand-in
 * behind it. Covers register then sign in, wrong password and lockout, local input checks, a taken
 * name, and trial mode. Remember-me (Windows DPAPI) is left off.
 */
using DorroNex.ViewModels;
using Xunit;

namespace DorroNex.Tests
{
    public class LoginRegistrationTests : IDisposable
    {
        private readonly ViewModel_LoginRegistration _vm;
        private readonly ViewModel_GeneralSetting _settings;
        private readonly (bool, bool, string) _sharedState;

        public LoginRegistrationTests()
        {
            HostSession.Open();
            _settings = ViewModel_GeneralSetting.Instance;
            _sharedState = (_settings.IsLogined, _settings.IsTrial, _settings.LoginStatus);
            _vm = new ViewModel_LoginRegistration();
        }

        // Stops the heartbeat timer and gives other tests back the shared sign-in state.
        public void Dispose()
        {
            _vm.Dispose();
            (_settings.IsLogined, _settings.IsTrial, _settings.LoginStatus) = _sharedState;
        }

        private static string NewAccount() => "u" + Guid.NewGuid().ToString("N")[..10];

        private async Task RegisterAsync(string account, string password)
        {
            _vm.SwitchToRegisterCommand.Execute(null);
            _vm.RegisterAccount = account;
            _vm.RegisterPassword = password;
            _vm.ConfirmPassword = password;
            await _vm.RegisterCommand.ExecuteAsync(null);
        }

        private async Task LoginAsync(string account, string password)
        {
            _vm.LoginAccount = account;
            _vm.LoginPassword = password;
            await _vm.LoginCommand.ExecuteAsync(null);
        }

        [Fact]
        public async Task RegisterThenSignIn_SetsSharedLoginState()
        {
            string account = NewAccount();
            _settings.IsLogined = false;
            await RegisterAsync(account, "secret1");

            // Success switches to the login form with the account filled in; the sign-in button
            // stays disabled until the password box fills LoginPassword and re-queries it.
            Assert.True(_vm.IsLoginMode);
            Assert.Equal(account, _vm.LoginAccount);
            Assert.False(_vm.LoginCommand.CanExecute(null));
            bool requeried = false;
            _vm.LoginCommand.CanExecuteChanged += (s, e) => requeried = true;
            _vm.LoginPassword = "secret1";
            Assert.True(requeried);
            Assert.True(_vm.LoginCommand.CanExecute(null));

            bool closed = false;
            _vm.RequestClose += (s, e) => closed = true;
            await _vm.LoginCommand.ExecuteAsync(null);

            Assert.Equal(string.Empty, _vm.LoginErrorMessage);
            Assert.True(closed);
            Assert.True(_settings.IsLogined);
            Assert.Equal("登录成功", _settings.LoginStatus);
        }

        [Fact]
        public async Task WrongPassword_Fails_AndFiveFailuresLockOutTheRightPassword()
        {
            string account = NewAccount();
            await RegisterAsync(account, "secret1");

            await LoginAsync(account, "wrong-password");
            Assert.Equal("用户名或密码无效。", _vm.LoginErrorMessage);
            Assert.False(_settings.IsLogined);
            Assert.Equal("登录失败", _settings.LoginStatus);

            for (int i = 0; i < 4; i++)
            {
                await LoginAsync(account, "wrong-password");
            }
            await LoginAsync(account, "secret1");

            Assert.StartsWith("登录尝试次数过多", _vm.LoginErrorMessage);
            Assert.False(_settings.IsLogined);
        }

        [Fact]
        public async Task ShortAccountAndPassword_AreRefusedBeforeAnyRequest()
        {
            // The view model's checks run first for both forms; the sign-in service stand-in
            // reports every request it gets through RhinoApp, so nothing may be printed.
            string printed = HostSession.Capture(() => LoginAsync("ab", "12345").GetAwaiter().GetResult());
            Assert.Equal("账号长度不能少于3个字符", _vm.LoginAccountError);
            Assert.Equal("密码长度不能少于6个字符", _vm.LoginPasswordError);
            Assert.Equal(string.Empty, _vm.LoginErrorMessage);

            printed += HostSession.Capture(() => RegisterAsync("ab", "12345").GetAwaiter().GetResult());
            Assert.Equal("账号长度不能少于3个字符", _vm.RegisterAccountError);
            Assert.Equal("密码长度不能少于6个字符", _vm.RegisterPasswordError);
            Assert.Equal(string.Empty, _vm.RegisterErrorMessage);

            Assert.Equal(string.Empty, printed);
        }

        [Fact]
        public async Task TakenName_CannotRegisterTwice()
        {
            string account = NewAccount();
            await RegisterAsync(account, "secret1");
            await RegisterAsync(account, "secret2");

            Assert.True(_vm.IsRegisterMode);
            Assert.Equal("注册失败，用户名可能已被使用或邀请码无效。", _vm.RegisterErrorMessage);
        }

        [Fact]
        public async Task Trial_SetsIsTrial_AndLeavesIsLoginedFalse()
        {
            _settings.IsTrial = false;
            _settings.IsLogined = true;

            await _vm.TrialModeCommand.ExecuteAsync(null);

            Assert.True(_settings.IsTrial);
            Assert.False(_settings.IsLogined);
            Assert.Equal("试用模式", _settings.LoginStatus);
        }
    }
}
