/*
 * Window for revising window constructions that only loads its XAML and sets no DataContext in
 * code; the close button closes it.
 */
using System.Windows;
namespace DorroNex.Views
{
    public partial class View_ReviseWindowConstructionDefine : Window
    {

        public View_ReviseWindowConstructionDefine()
        {
            InitializeComponent();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
