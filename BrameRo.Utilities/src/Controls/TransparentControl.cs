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

        /// <summary>
        /// Mono's child windows are never see-through and take the mouse, so there the control
        /// goes behind the control it covers and paints at the end of each paint of that control.
        /// </summary>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            int below = Parent == null ? -1 : Parent.Controls.GetChildIndex(this) + 1;
            if (System.Type.GetType("Mono.Runtime") != null && below > 0 && below < Parent.Controls.Count)
            {
                Parent.Controls[below].Paint += delegate(object sender, PaintEventArgs p) { OnPaint(p); };
                SendToBack();
            }
        }
    }
}
