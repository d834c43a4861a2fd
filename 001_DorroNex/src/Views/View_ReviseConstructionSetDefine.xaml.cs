/*
 * Window that only loads its XAML, setting no DataContext in code; its close button handler closes
 * the window.
 */
using System.Windows;

namespace DorroNex.Views
{
    public partial class View_ReviseConstructionSetDefine : Window
    {

        public View_ReviseConstructionSetDefine()
        {
            InitializeComponent();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
