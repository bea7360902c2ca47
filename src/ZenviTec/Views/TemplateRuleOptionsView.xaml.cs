/*
 * Code-behind that only loads this view's XAML layout and adds no behavior.
 */
using System.Windows.Controls;

namespace ZenviTec.Views
{
    public partial class TemplateRuleOptionsView : UserControl
    {
        public TemplateRuleOptionsView()
        {
            InitializeComponent();
        }
    }
}
