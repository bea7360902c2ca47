/*
 * Code-behind that only loads the view's XAML layout and adds no behavior.
 */
using System.Windows.Controls;

namespace ZenviTec.Views
{
    public partial class ConfirmationView : UserControl
    {
        public ConfirmationView()
        {
            InitializeComponent();
        }
    }
}
