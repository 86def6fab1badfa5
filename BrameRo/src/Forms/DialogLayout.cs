using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrameRo.Forms
{
    /// <summary>
    /// Builds the controls of the small dialogs in code: each call places one control on its
    /// parent and returns it.
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>
        /// A width of 0 keeps the control's own width; a null text leaves its text alone.
        /// </summary>
        public static T Add<T>(Control parent, T control, string text, int x, int y, int width) where T : Control
        {
            control.Location = new Point(x, y);
            if (width > 0)
                control.Width = width;
            if (text != null)
                control.Text = text;
            parent.Controls.Add(control);
            return control;
        }

        public static Label AddLabel(Control parent, string text, int x, int y)
        {
            return Add(parent, new Label { AutoSize = true }, text, x, y, 0);
        }

        public static TextBox AddTextBox(Control parent, int x, int y, int width)
        {
            return Add(parent, new TextBox(), null, x, y, width);
        }

        public static CheckBox AddCheckBox(Control parent, string text, int x, int y)
        {
            return Add(parent, new CheckBox { AutoSize = true }, text, x, y, 0);
        }

        public static NumericUpDown AddNumber(Control parent, int x, int y, int width, decimal min, decimal max, int decimals)
        {
            return Add(parent, new NumericUpDown { Minimum = min, Maximum = max, DecimalPlaces = decimals }, null, x, y, width);
        }

        public static Button AddButton(Control parent, string text, int x, int y, int width, EventHandler click)
        {
            Button button = Add(parent, new Button(), text, x, y, width);
            if (click != null)
                button.Click += click;
            return button;
        }

        /// <summary>
        /// A value outside the box's range is brought to its nearest end.
        /// </summary>
        public static void SetNumber(NumericUpDown number, decimal value)
        {
            number.Value = Math.Max(number.Minimum, Math.Min(number.Maximum, value));
        }

        /// <summary>
        /// A fixed-size dialog centred on its owner; cancel also closes it with Escape.
        /// </summary>
        public static void SetUpDialog(Form form, string title, int width, int height, IButtonControl accept, IButtonControl cancel)
        {
            form.AcceptButton = accept;
            form.CancelButton = cancel;
            if (cancel is Button)
                ((Button)cancel).DialogResult = DialogResult.Cancel;
            form.ClientSize = new Size(width, height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = title;
        }
    }
}
