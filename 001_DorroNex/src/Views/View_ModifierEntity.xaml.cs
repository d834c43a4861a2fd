/*
 * Code-behind for a user control that does nothing beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
namespace DorroNex.Views
{
    public partial class View_ModifierEntity : UserControl
    {
        public View_ModifierEntity()
        {
            InitializeComponent();
        }
    }
}
