/*
 * Code-behind for a user control whose constructor does nothing beyond loading its XAML markup.
 */
using System.Windows.Controls;

namespace DorroNex.Views
{
    /// Interaction logic for View_TechViewport.xaml
    public partial class View_TechViewport : UserControl
    {
        public View_TechViewport()
        {
            InitializeComponent();
        }
    }
}
