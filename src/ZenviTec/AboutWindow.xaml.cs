using System.ComponentModel;
using System.Windows;
using ZenviTec.Helpers;

namespace ZenviTec
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            VersionText.Text = CommonHelper.GetVersionNumber();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// MainWindow reuses the About window it owns, so that one is hidden, not closed.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (Owner != null)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnClosing(e);
        }
    }
}
