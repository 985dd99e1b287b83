using System.ComponentModel;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// A ToolTip that paints its own box and wraps long text when OwnerDraw is on.
    /// </summary>
    public class MyTooltip : ToolTip
    {
        public MyTooltip(IContainer container) : base(container)
        {
            Draw += MyTooltip_Draw;
        }

        private void MyTooltip_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            e.DrawText(TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
