using System.Drawing;
using System.Windows.Forms;

namespace ZenviTec.WindowHelper
{
    /// <summary>
    /// Renders the tray menus dark, with VerticalPadding pixels above the first and below the last
    /// item.
    /// </summary>
    public class CustomToolStripRenderer : ToolStripProfessionalRenderer
    {
        public int VerticalPadding { get; set; }

        public CustomToolStripRenderer(ProfessionalColorTable colorTable) : base(colorTable)
        {
            RoundedEdges = false;
        }

        protected override void Initialize(ToolStrip toolStrip)
        {
            base.Initialize(toolStrip);
            toolStrip.Padding = new Padding(toolStrip.Padding.Left, VerticalPadding, toolStrip.Padding.Right, VerticalPadding);
        }
    }

    /// <summary>
    /// Dark colors of the tray menus, which their white item text needs.
    /// </summary>
    public class CustomToolStripColorTable : ProfessionalColorTable
    {
        private static readonly Color Background = Color.FromArgb(45, 45, 48);
        private static readonly Color Selected = Color.FromArgb(62, 62, 66);
        private static readonly Color Border = Color.FromArgb(85, 85, 85);

        public override Color ToolStripDropDownBackground => Background;
        public override Color ImageMarginGradientBegin => Background;
        public override Color ImageMarginGradientMiddle => Background;
        public override Color ImageMarginGradientEnd => Background;
        public override Color MenuBorder => Border;
        public override Color MenuItemBorder => Selected;
        public override Color MenuItemSelected => Selected;
        public override Color SeparatorDark => Border;
        public override Color SeparatorLight => Background;
    }
}
