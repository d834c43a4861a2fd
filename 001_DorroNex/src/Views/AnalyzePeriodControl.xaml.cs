/*
 * Preset buttons that write a fixed analysis period into the view model held in the control's
 * DataContext. Each handler sets month, day and hour for both start and end, so a preset fully
 * replaces the previous period. If the DataContext is not a ViewModel_GeneralSetting, the click
 * does nothing. All preset values fall within the ranges the configuration dialog accepts.
 */
using System.Windows;
using System.Windows.Controls;
using DorroNex.ViewModels;

namespace DorroNex.Views
{
    /// <summary>
    /// AnalyzePeriodControl.xaml 的交互逻辑
    /// </summary>
    public partial class AnalyzePeriodControl
    {
        
        public AnalyzePeriodControl()
        {
            InitializeComponent();
        }
        
        // 全年
        private void Button_Click_WholeYear(object sender, RoutedEventArgs e)
        {
            // Covers 1 January hour 0 through 31 December hour 23, which is every hour of the year
            // under the dialog's 0–23 hour convention.
            if (DataContext is ViewModel_GeneralSetting viewModel)
            {
                viewModel.StartMon = 1;
                viewModel.EndMon = 12;
                viewModel.StartDay = 1;
                viewModel.EndDay = 31;
                viewModel.StartHour = 0;
                viewModel.EndHour = 23;
            }
        }
        
        // 春分
        private void Button_Click_SpringEquinox(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModel_GeneralSetting viewModel)
            {
                // Start and end share one date, so the period is a single day limited to hours 6
                // through 18, which is 13 hourly steps if both ends count.
                viewModel.StartMon = 3;
                viewModel.EndMon = 3;
                viewModel.StartDay = 21;
                viewModel.EndDay = 21;
                viewModel.StartHour = 6;
                viewModel.EndHour = 18;
            }
        }
        
        // 秋分
        private void Button_Click_AutumnEquinox(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModel_GeneralSetting viewModel)
            {
                viewModel.StartMon = 9;
                viewModel.EndMon = 9;
                viewModel.StartDay = 23;
                viewModel.EndDay = 23;
                viewModel.StartHour = 6;
                viewModel.EndHour = 18;
            }
        }
        
        // 冬至
        private void Button_Click_WinterSolstice(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModel_GeneralSetting viewModel)
            {
                // The winter presets use a narrower window than the equinox presets, hours 8
                // through 16 instead of 6 through 18.
                viewModel.StartMon = 12;
                viewModel.EndMon = 12;
                viewModel.StartDay = 22;
                viewModel.EndDay = 22;
                viewModel.StartHour = 8;
                viewModel.EndHour = 16;
            }
        }
        
        // 大寒
        private void Button_Click_GreatCold(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModel_GeneralSetting viewModel)
            {
                viewModel.StartMon = 1;
                viewModel.EndMon = 1;
                viewModel.StartDay = 20;
                viewModel.EndDay = 20;
                viewModel.StartHour = 8;
                viewModel.EndHour = 16;
            }
        }
        
        // 自定义（保留原有功能）
        private void Button_Click_Custom(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("自定义功能将在后续版本中实现", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
