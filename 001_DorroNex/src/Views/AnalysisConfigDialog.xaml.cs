/*
 * Shows the analysis period and the three climate file paths from a shared view model, lets the
 * user edit them, and writes them back only when every field passes validation. The constructor
 * copies the view model into the text boxes once. Edits stay in the boxes until the user confirms,
 * so cancelling leaves the view model unchanged. Confirm parses the same text that ValidateInput
 * has just checked, and DialogResult tells the caller of ShowDialog whether to use the new values.
 */
using System.Windows;
using DorroNex.ViewModels;

namespace DorroNex.Views
{
    /// <summary>
    /// 分析配置对话框
    /// </summary>
    public partial class AnalysisConfigDialog : Window
    {
        /// <summary>
        /// Supplied by the caller. The dialog reads from it at start and writes to it on confirm,
        /// so the caller sees the results on the same object it passed in.
        /// </summary>
        private ViewModel_GeneralSetting _viewModel;
        
        public AnalysisConfigDialog(ViewModel_GeneralSetting viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            // This must follow InitializeComponent, because the named text boxes exist only after
            // the XAML has been loaded.
            InitializeData();
        }
        
        private void InitializeData()
        {
            StartMonth.Text = _viewModel.StartMon.ToString();
            StartDay.Text = _viewModel.StartDay.ToString();
            StartHour.Text = _viewModel.StartHour.ToString();
            EndMonth.Text = _viewModel.EndMon.ToString();
            EndDay.Text = _viewModel.EndDay.ToString();
            EndHour.Text = _viewModel.EndHour.ToString();
            // A null path shows as an empty box, which ValidateInput will reject until a file is
            // chosen.
            EpwPath.Text = _viewModel.EpwPath ?? "";
            DdyPath.Text = _viewModel.DdyPath ?? "";
            StatPath.Text = _viewModel.StatPath ?? "";
        }
        
        private void BrowseEpw_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Filter = "EPW文件 (*.epw)|*.epw|所有文件 (*.*)|*.*",
                Title = "选择EPW气象文件"
            };
            
            // ShowDialog returns a nullable bool and only true means a file was picked, so closing
            // the picker keeps the previous path in the box.
            if (dialog.ShowDialog() == true)
            {
                EpwPath.Text = dialog.FileName;
            }
        }
        
        private void BrowseDdy_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Filter = "DDY文件 (*.ddy)|*.ddy|所有文件 (*.*)|*.*",
                Title = "选择DDY设计日文件"
            };
            
            if (dialog.ShowDialog() == true)
            {
                DdyPath.Text = dialog.FileName;
            }
        }
        
        private void BrowseStat_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Filter = "STAT文件 (*.stat)|*.stat|所有文件 (*.*)|*.*",
                Title = "选择STAT统计文件"
            };
            
            if (dialog.ShowDialog() == true)
            {
                StatPath.Text = dialog.FileName;
            }
        }
        
        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            // 验证输入
            if (!ValidateInput())
            {
                // Returns without touching the view model and leaves the dialog open, so the user
                // can correct the field named in the message.
                return;
            }
            
            // 保存设置
            _viewModel.StartMon = int.Parse(StartMonth.Text);
            // int.Parse cannot fail on these fields, because ValidateInput has just accepted each
            // text with int.TryParse and nothing changes it in between.
            _viewModel.StartDay = int.Parse(StartDay.Text);
            _viewModel.StartHour = int.Parse(StartHour.Text);
            _viewModel.EndMon = int.Parse(EndMonth.Text);
            _viewModel.EndDay = int.Parse(EndDay.Text);
            _viewModel.EndHour = int.Parse(EndHour.Text);
            _viewModel.EpwPath = EpwPath.Text;
            _viewModel.DdyPath = DdyPath.Text;
            _viewModel.StatPath = StatPath.Text;
            
            // A true result tells the caller that the view model now holds the confirmed values.
            DialogResult = true;
            Close();
        }
        
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        
        /// <summary>
        /// Checks the fields in screen order and stops at the first failure, showing a single error
        /// box. Each number is checked on its own range, so a day of 31 passes for any month, and
        /// start and end are not compared with each other.
        /// </summary>
        private bool ValidateInput()
        {
            // 验证时间输入
            if (!int.TryParse(StartMonth.Text, out int startMon) || startMon < 1 || startMon > 12)
            {
                MessageBox.Show("开始月份必须是1-12之间的整数", "输入错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            
            if (!int.TryParse(StartDay.Text, out int startDay) || startDay < 1 || startDay > 31)
            {
                MessageBox.Show("开始日必须是1-31之间的整数", "输入错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            
            if (!int.TryParse(StartHour.Text, out int startHour) || startHour < 0 || startHour > 23)
            {
                MessageBox.Show("开始时必须是0-23之间的整数", "输入错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            
            if (!int.TryParse(EndMonth.Text, out int endMon) || endMon < 1 || endMon > 12)
            {
                MessageBox.Show("结束月份必须是1-12之间的整数", "输入错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            
            if (!int.TryParse(EndDay.Text, out int endDay) || endDay < 1 || endDay > 31)
            {
                MessageBox.Show("结束日必须是1-31之间的整数", "输入错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            
            if (!int.TryParse(EndHour.Text, out int endHour) || endHour < 0 || endHour > 23)
            {
                MessageBox.Show("结束时必须是0-23之间的整数", "输入错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            
            // 验证文件路径
            if (string.IsNullOrEmpty(EpwPath.Text) || !System.IO.File.Exists(EpwPath.Text))
            {
                MessageBox.Show("请选择有效的EPW文件", "输入错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            
            if (string.IsNullOrEmpty(DdyPath.Text) || !System.IO.File.Exists(DdyPath.Text))
            {
                MessageBox.Show("请选择有效的DDY文件", "输入错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            
            if (string.IsNullOrEmpty(StatPath.Text) || !System.IO.File.Exists(StatPath.Text))
            {
                MessageBox.Show("请选择有效的STAT文件", "输入错误", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            
            return true;
        }
    }
}
