/*
 * Hosts a login and registration window over a view model it creates and owns. Keys trigger the
 * view model's commands, password boxes copy their text into it, and its close request shuts the
 * window. Closing by any route unsubscribes both events and disposes the view model.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DorroNex.ViewModels;

namespace DorroNex.Views
{
    /// <summary>
    /// LoginRegistrationView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginRegistrationView : Window
    {
        private ViewModel_LoginRegistration _viewModel;

        public LoginRegistrationView()
        {
            InitializeComponent();
            _viewModel = new ViewModel_LoginRegistration();
            DataContext = _viewModel;
            this.KeyDown += LoginRegistrationView_KeyDown;

            _viewModel.PropertyChanged += ViewModel_PropertyChanged;

            // 监听 RequestClose 事件以关闭窗口
            _viewModel.RequestClose += ViewModel_RequestClose;
        }

        /// <summary>
        /// Escape closes the window at once. Enter runs the current mode's command only when that
        /// mode's enabled flag is true, because Execute is called directly rather than through a
        /// bound button.
        /// </summary>
        private void LoginRegistrationView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
            if (e.Key == Key.Enter)
            {
                if (_viewModel.IsLoginMode && _viewModel.IsLoginEnabled)
                {
                    _viewModel.LoginCommand.Execute(null);
                }
                else if (_viewModel.IsRegisterMode && _viewModel.IsRegisterEnabled)
                {
                    _viewModel.RegisterCommand.Execute(null);
                }
            }
        }

        private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
        }

        // 处理 ViewModel 的 RequestClose 事件
        private void ViewModel_RequestClose(object? sender, EventArgs e)
        {
            this.Close();
        }

        // 处理 PasswordBox 的 PasswordChanged 事件
        private void LoginPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password cannot be bound in XAML, so each change is copied into the view
            // model by hand. The three handlers differ only in their target property.
            if (sender is System.Windows.Controls.PasswordBox passwordBox)
            {
                _viewModel.LoginPassword = passwordBox.Password;
            }
        }

        private void RegisterPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.PasswordBox passwordBox)
            {
                _viewModel.RegisterPassword = passwordBox.Password;
            }
        }

        private void ConfirmPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.PasswordBox passwordBox)
            {
                _viewModel.ConfirmPassword = passwordBox.Password;
            }
        }

        // 释放资源，比如取消事件订阅
        protected override void OnClosed(EventArgs e)
        {
            // Handlers are removed before Dispose, so the view model stops calling into a closed
            // window, however the window was closed.
            if (_viewModel != null)
            {
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
                _viewModel.RequestClose -= ViewModel_RequestClose;
                _viewModel.Dispose();
            }
            base.OnClosed(e);
        }
    }
}
