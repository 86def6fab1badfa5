using System.Drawing;
using System.Windows.Forms;

namespace BrameRo.Utilities.Controls
{
    /// <summary>
    /// A control whose background is not painted, so what lies under it shows through and a
    /// subclass paints only its own content.
    /// </summary>
    public class TransparentControl : UserControl
    {
        public TransparentControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.Opaque, true);
            BackColor = Color.Transparent;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20;  // WS_EX_TRANSPARENT
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
