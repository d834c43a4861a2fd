/*
 * Window that creates its own user-define view model, binds to it, and closes when Escape is
 * pressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DorroNex.ViewModels;

namespace DorroNex.Views
{
    /// <summary>
    /// View_UserDefine.xaml 的交互逻辑
    /// </summary>
    public partial class View_UserDefine : Window
    {
        public ViewModel_UserDefine VM { get; set; }
        public View_UserDefine()
        {
            InitializeComponent();
            VM = new ViewModel_UserDefine();
            DataContext = VM;
            // Subscribing in the constructor makes Escape work from the moment the window is
            // shown.
            this.KeyDown += View_UserDefine_KeyDown;
        }

        private void View_UserDefine_KeyDown(object sender, KeyEventArgs e)
        {
            // Other keys are ignored here, and the event is never marked handled.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }
    }
}
