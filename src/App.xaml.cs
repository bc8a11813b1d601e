/*
 * At startup, builds the map window around a new MainPage and makes it the application's main
 * window before showing it.
 */
using System.Windows;

namespace RouteTaskApp
{
    public partial class App : Application
    {
        //程序启动：显示以 MainPage 为内容的地图窗口
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Window mapWindow = new Window() { Title = "网络分析", Width = 1000, Height = 700, Content = new MainPage() };
            //MainPage 先创建了输入停靠点名称的窗口，WPF 会把它当作主窗口，所以这里指定地图窗口
            MainWindow = mapWindow;
            mapWindow.Show();
        }
    }
}
