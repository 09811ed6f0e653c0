/*
 * Shows a centered, topmost boot window while a background thread starts two command scripts with
 * hidden consoles and redirected output. Their output lines arrive on worker threads, where they
 * are re-decoded and scanned. A "debugmode" line keeps the app alive. The JavaFX show line reports
 * the elapsed milliseconds, then closes the window and exits unless debug mode was seen. UI
 * updates go through the dispatcher.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;

namespace AdbHelpBootLoad
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            Tools.Log("MainWindow");
            // The scripts start on their own thread so the window isn't blocked. That thread may
            // run before isUiInited is set below, and any tips issued earlier are only logged.
            Thread th = new Thread(new ThreadStart(initpath));
            th.Start();

            Tools.Log("InitializeComponent");

            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.Topmost = true;

            isUiInited = true;

            if (File.Exists(currentPath + @"\bootlogo.png"))
            {
                BitmapImage Img = new BitmapImage(new Uri(currentPath + @"\bootlogo.png", UriKind.Absolute));
                bootImage.Source = Img;
            } else
            {
                BitmapImage Img = new BitmapImage(new Uri(@"E:\javafx_dev\AdbHelp\Bootload\AdbHelpBootLoad\AdbHelpBootLoad\bootlogo.png", UriKind.Absolute));
                bootImage.Source = Img;
            }

        }

        /// <summary>
        /// Cleared once any script prints "debugmode". While it stays true, the startup marker ends
        /// the whole process.
        /// </summary>
        private bool isEndProcess = true;
        private string currentPath = Environment.CurrentDirectory;
        /// <summary>
        /// FILETIME value in 100-nanosecond ticks, taken just before the first script starts.
        /// checkProgress subtracts it from the current time.
        /// </summary>
        private long bootTimeStart;

        private void initpath()
        {
            string path1 = @"E:\javafx_dev\AdbHelp\AdbHelp\runUI.cmd";
            string path2 = @"E:\javafx_dev\AdbHelp\AdbHelp\runServer.cmd" ;
            Tools.Log("currentPath：" + currentPath);
            // 使用当前路径下的文件
            if (File.Exists(currentPath + @"\runUI.cmd"))
            {
                path1 = currentPath + @"\runUI.cmd";
                path2 = currentPath + @"\runServer.cmd";
            }
            else
            {
                Tools.Log("当前路径不存在cmd脚本，使用默认路径下的文件：" +  path1);
            }

            bootTimeStart = getFileTime();

            // Start does not wait for the script to finish, so the UI script and the server script
            // run at the same time.
            bootCmd(path1);
            bootCmd(path2);
        }

        private void bootCmd(string cmdPath)
        {
            Tools.Log("启动:" + cmdPath);
            showTips("启动:" + cmdPath);
            ProcessStartInfo processStartInfo = new ProcessStartInfo(cmdPath);
            processStartInfo.CreateNoWindow = true;
            processStartInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(cmdPath);
            // Redirecting output requires UseShellExecute to be false. CreateNoWindow then hides
            // the script's console.
            processStartInfo.UseShellExecute = false;    //必须禁用操作系统外壳程序  
            processStartInfo.RedirectStandardOutput = true;
            processStartInfo.RedirectStandardError = true;

            Process proce = new Process();
            proce.OutputDataReceived += new DataReceivedEventHandler(OutputHandler);
            proce.ErrorDataReceived += new DataReceivedEventHandler((sender, errLine) => Tools.Log(errLine.Data));   // 读取错误输出，避免缓冲区写满时脚本阻塞
            proce.StartInfo = processStartInfo;
            proce.Start();
            proce.BeginOutputReadLine();
            proce.BeginErrorReadLine();
            Tools.Log("启动:" + cmdPath + " 完成！");
            showTips("启动:" + cmdPath + " 完成！");
        }

        private void showTips(string tips)
        {
            if (isUiInited)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    bootText.Text = tips;
                    Tools.Log("Text UI 显示文字：" + tips);
                });
            }
            else
            {
                Tools.Log("UI 未初始化");
            }
        }

        private bool isUiInited = false;

        private void OutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            string outStr = "";
            if (outLine != null && outLine.Data != null)
            {
                outStr = outLine.Data.ToString();
                // Converts the string back to bytes with the system default code page and decodes
                // those bytes as UTF-8. This is meant for UTF-8 output that was read under another
                // code page.
                byte[] rev = Encoding.Default.GetBytes(outStr);
                var realStr = Encoding.UTF8.GetString(rev);
                checkProgress(realStr);
                Tools.Log(realStr);
            }
        }

        private void checkProgress(string line)
        {
            // This check runs before the show check, so a line that contains both markers still
            // keeps the app open.
            if (line.Contains("debugmode"))
            {
                this.isEndProcess = false;
            }
            if (line.Contains("primaryStage.show") && line.Contains("JavaFX Application Thread"))
            {
                var now = getFileTime();

                // FILETIME ticks and TimeSpan ticks are both 100 ns, so the division is by 10,000.
                // For example, a difference of 25,000,000 ticks reports 2500 ms.
                var time = (now - this.bootTimeStart) / TimeSpan.TicksPerMillisecond;

                var text = "AdbHelp 启动完成,"+ time +" ms";
                Tools.Log("\n\n\n\n" + text + "\n\n\n\n\n");
                this.showTips(text);

                if (this.isEndProcess)
                {
                    ExitUI();
                    Environment.Exit(0);
                }
            }
        }

        private void ExitUI()
        {
            // Close must run on the UI thread. Invoke waits for it to finish before
            // Environment.Exit runs.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.Close();
            });
        }

        private long getFileTime()
        {
            return DateTime.Now.ToFileTime();
        }
    }
}
