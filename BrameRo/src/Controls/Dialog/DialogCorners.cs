using System;
using System.Windows.Forms;
using System.Drawing;
using BrameRo.Utilities;

namespace BrameRo.Controls.Dialog
{
    /// <summary>
    /// Panel that fills its BackColor, then draws a black rounded rectangle with the set corner
    /// width and type, and lets mouse clicks pass through it.
    /// </summary>
    public class DialogCorners : Panel
    {
        // Constants that define the value of the
        // messages we want to trap during the call to WndProc.
        const int WM_NCHITTEST = 0x84;
        const int HTTRANSPARENT = -1;

        private CornerAdjust _cornerType;
        private int _cornerWidth;

        public CornerAdjust CornerType
        {
            get { return _cornerType; }
            set { _cornerType = value; }
        }

        public int CornerWidth
        {
            get { return _cornerWidth; }
            set { _cornerWidth = value; }
        }

        protected override void WndProc(ref Message m)
        {
            // Answering every hit test with HTTRANSPARENT sends mouse input to the window
            // underneath; all other messages go to the base panel.
            if (m.Msg == WM_NCHITTEST)
            {

                // return transparent to let you click through the area
                m.Result = (IntPtr)HTTRANSPARENT;


            }

            else 
            { 
                base.WndProc(ref m); 
            }
        }
       

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Use a solid brush to paint on the panel.

            SolidBrush backgroundBrush = new SolidBrush(this.BackColor);

            Rectangle fillRect = new Rectangle(0,0,this.Width,this.Height);
            e.Graphics.FillRectangle(backgroundBrush,fillRect );

            // This runs after the BackColor fill, so the rounded shape is drawn on top of it.
            GraphicsUtility.FillRoundedRectangle(e.Graphics, fillRect, Color.Black, Color.Black, 0f, _cornerWidth, _cornerType);
            
            backgroundBrush.Dispose();

        }

        /// <summary>
        /// Empty on purpose: all drawing is in OnPaintBackground, and without the base call Paint
        /// handlers never run.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        public DialogCorners() : base()
        {
        }
    }
}
