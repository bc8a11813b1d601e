/*
 * Collects a stop name in a window that is hidden rather than closed. OK raises OnAddFacilityName
 * before hiding, so handlers can still read NameTextBox, while Cancel hides without raising it.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace RouteTaskApp
{
    //输入停靠点名称的对话框；MainPage 每次添加停靠点都重用同一个实例，所以关闭时只隐藏
    public partial class AddFacilitiesName : Window
    {
        //点击确定时引发，MainPage 从 NameTextBox 读取名称
        public event EventHandler OnAddFacilityName;

        public AddFacilitiesName()
        {
            InitializeComponent();
        }

        #region 按钮与关闭
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // With no handler attached, the call is skipped and OK only hides the window.
            OnAddFacilityName?.Invoke(this, EventArgs.Empty);
            Hide();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        //从标题栏关闭时也只隐藏，关闭后的窗口不能再显示
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
        #endregion
    }
}
