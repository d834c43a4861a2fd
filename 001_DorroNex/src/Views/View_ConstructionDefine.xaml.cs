/*
 * Code-behind for a window that creates its own construction-define view model and binds to it,
 * and closes when its close button is clicked.
 */
using System.Windows;
using DorroNex.Services;
using DorroNex.ViewModels;

namespace DorroNex.Views
{
    public partial class View_ConstructionDefine : Window
    {
        public ViewModel_ConstructionDefine VM { get; set; }
        public View_ConstructionDefine()
        {
            InitializeComponent();
            VM = new ViewModel_ConstructionDefine();
            // Setting DataContext only after VM exists lets the XAML bindings resolve against it.
            DataContext = VM;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
