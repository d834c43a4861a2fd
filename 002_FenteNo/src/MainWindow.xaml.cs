/*
 * When the button is clicked, files staged in the ixvirentemp folder beside the running assembly
 * are copied into that assembly's folder, the staging folder is removed, and the window closes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace FenteNo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The assembly's file location gives its directory, which is the folder that
                // receives the copied files.
                string exePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string tempDir = System.IO.Path.Combine(exePath, "ixvirentemp");
                if (Directory.Exists(tempDir))
                {
                    // Only top-level files are copied, and existing files with the same name are
                    // overwritten.
                    foreach (string file in Directory.GetFiles(tempDir))
                    {
                        string fileName = System.IO.Path.GetFileName(file);
                        string destFile = System.IO.Path.Combine(exePath, fileName);
                        File.Copy(file, destFile, true);
                    }
                    // The recursive delete runs only after every copy succeeds, because a failed
                    // copy jumps to the catch block.
                    Directory.Delete(tempDir, true);
                    MessageBox.Show("更新完成！");
                    this.Close();
                }
                else
                {
                    MessageBox.Show("未找到更新文件！", "警告");
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // On failure the window stays open.
                MessageBox.Show("更新失败：" + ex.ToString());
            }

        }
    }
}
