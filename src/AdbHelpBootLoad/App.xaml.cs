/*
 * Custom entry point. It shows bootlogo.png as a splash screen that closes itself once the app has
 * loaded, then runs the app with MainWindow as its start page.
 */
using System;
using System.Windows;

namespace AdbHelpBootLoad
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public void InitializeComponent()
        {
            this.StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
        }

        [STAThread]
        public static void Main()
        {
            SplashScreen splashScreen = new SplashScreen("bootlogo.png");
            splashScreen.Show(true);
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
