using System;
using System.Drawing;
using System.Windows.Forms;
using BrameRo.Utilities;

namespace BrameRo.Controls
{
    /// <summary>
    /// A speech bubble over the map for a chat message ("sender\r\nmessage"). It is sized to its
    /// text and placed at its anchor point when made, so the caller can lift it above the
    /// speaker. ShowBubble shows it for a time that grows with the message; a click hides it at
    /// once. HideBubble asks the owner to remove it.
    /// </summary>
    public class ChatBubble : Control
    {
        private const int MaxTextWidth = 220;

        private Timer _hideTimer;

        public event EventHandler HideBubble;

        public ChatBubble(string text, Point anchor)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            this.BackColor = Color.Transparent;
            this.Font = new Font("Tahoma", 8.25F);
            this.Text = text;
            this.Cursor = Cursors.Hand;
            this.Location = anchor;

            // The text box of DrawChatBubble is the control less 8 pixels across and 20 below
            // (the pointer); the bold title line and the message are measured apart.
            using (Font bold = new Font(this.Font, FontStyle.Bold))
            using (Bitmap b = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(b))
            {
                int newline = text.IndexOf('\n');
                string title = newline < 0 ? text : text.Substring(0, newline).TrimEnd('\r');
                SizeF titleSize = g.MeasureString(title, bold, MaxTextWidth);
                SizeF messageSize = g.MeasureString(newline < 0 ? "" : text.Substring(newline), this.Font, MaxTextWidth);
                int width = (int)Math.Ceiling(Math.Max(titleSize.Width, messageSize.Width)) + 14;
                int height = (int)Math.Ceiling(Math.Max(titleSize.Height, messageSize.Height)) + 28;
                this.Size = new Size(Math.Max(60, width), height);
            }

            _hideTimer = new Timer();
            _hideTimer.Interval = Math.Min(20000, 5000 + 60 * text.Length);
            _hideTimer.Tick += new EventHandler(_hideTimer_Tick);
        }

        public void ShowBubble()
        {
            this.BringToFront();
            this.Show();
            _hideTimer.Start();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            string text = this.Text.IndexOf('\n') < 0 ? this.Text + "\n" : this.Text;
            GraphicsUtility.DrawChatBubble(e.Graphics, text, this.Font, this.ClientRectangle, CornerAdjust.BottomLeft);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            HideNow();
        }

        private void _hideTimer_Tick(object sender, EventArgs e)
        {
            HideNow();
        }

        private void HideNow()
        {
            _hideTimer.Stop();
            this.Hide();
            if (HideBubble != null)
                HideBubble(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _hideTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
