/*
 * Window that binds to a general-settings view model supplied by the caller instead of creating
 * its own.
 */
using System.Windows;
using DorroNex.ViewModels;
namespace DorroNex.Views
{
    public partial class View_RadianceParamters : Window
    {

        public View_RadianceParamters(ViewModel_GeneralSetting vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
