// Stand-in for DevComponents DotNetBar: the plain controls (buttons, colour picker button, labels,
// group panels, balloon), each derived from the nearest Windows Forms control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    /// <summary>A button; its sub-items drop down as a menu below it when it is clicked.</summary>
    public class ButtonX : Button, ICommandSource, IItemHost
    {
        private readonly ButtonItem _root;
        private Image _image;
        private eImagePosition _imagePosition;
        private eButtonTextAlignment _textAlignment;

        public ButtonX()
        {
            _root = new ControlItem(this);
            _root.Host = this;
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public SubItemsCollection SubItems
        {
            get { return _root.SubItems; }
        }

        public bool AutoExpandOnClick { get; set; }
        public eButtonColor ColorTable { get; set; }
        public bool AntiAlias { get; set; }
        public bool FocusCuesEnabled { get; set; }
        public Size ImageFixedSize { get; set; }
        public ShapeDescriptor Shape { get; set; }
        public Command Command { get; set; }
        public object CommandParameter { get; set; }

        public new Image Image
        {
            get { return _image; }
            set { _image = value; UpdateImage(); }
        }

        public eImagePosition ImagePosition
        {
            get { return _imagePosition; }
            set
            {
                _imagePosition = value;
                TextImageRelation = value == eImagePosition.Top ? TextImageRelation.ImageAboveText
                    : value == eImagePosition.Bottom ? TextImageRelation.TextAboveImage
                    : value == eImagePosition.Right ? TextImageRelation.TextBeforeImage : TextImageRelation.ImageBeforeText;
            }
        }

        public eButtonTextAlignment TextAlignment
        {
            get { return _textAlignment; }
            set
            {
                _textAlignment = value;
                TextAlign = value == eButtonTextAlignment.Left ? ContentAlignment.MiddleLeft
                    : value == eButtonTextAlignment.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
                ImageAlign = value == eButtonTextAlignment.Left ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter;
            }
        }

        internal virtual void UpdateImage()
        {
            ShownImage = _image;
        }

        /// <summary>The image the button draws, which a colour picker composes from Image.</summary>
        internal Image ShownImage
        {
            get { return base.Image; }
            set { base.Image = value; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Command != null)
            {
                Command.Execute(this);
            }
            if (SubItems.Count > 0)
            {
                BaseItem.ShowMenu(SubItems, PointToScreen(new Point(0, Height)), null);
            }
        }

        void IItemHost.ItemsChanged()
        {
        }

        void IItemHost.ItemClicked(BaseItem item)
        {
        }

        /// <summary>The parent of the button's sub-items: its text is the button's text.</summary>
        private class ControlItem : ButtonItem
        {
            private readonly ButtonX _owner;

            public ControlItem(ButtonX owner)
            {
                _owner = owner;
            }

            public override string Text
            {
                get { return _owner.Text; }
                set { _owner.Text = value; }
            }
        }
    }

    /// <summary>A button that drops down a colour palette and shows the chosen colour in its image.</summary>
    public class ColorPickerButton : ButtonX
    {
        private Color _selectedColor = Color.Empty;
        private Rectangle _selectedColorImageRectangle = new Rectangle(2, 2, 12, 12);

        public event EventHandler SelectedColorChanged;
        public event ColorPreviewEventHandler ColorPreview;
        public event EventHandler PopupOpen;

        public Color SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                if (_selectedColor == value)
                {
                    return;
                }
                _selectedColor = value;
                UpdateImage();
                if (SelectedColorChanged != null)
                {
                    SelectedColorChanged(this, EventArgs.Empty);
                }
            }
        }

        public Rectangle SelectedColorImageRectangle
        {
            get { return _selectedColorImageRectangle; }
            set { _selectedColorImageRectangle = value; UpdateImage(); }
        }

        internal override void UpdateImage()
        {
            Image source = Image;
            Bitmap shown = source != null ? new Bitmap(source) : new Bitmap(16, 16);
            if (!_selectedColor.IsEmpty)
            {
                using (Graphics g = Graphics.FromImage(shown))
                using (SolidBrush brush = new SolidBrush(_selectedColor))
                {
                    g.FillRectangle(brush, _selectedColorImageRectangle);
                    g.DrawRectangle(Pens.Gray, _selectedColorImageRectangle);
                }
            }
            Image old = ShownImage;
            ShownImage = shown;
            if (old != null && old != source)
            {
                old.Dispose();
            }
        }

        private ColorPalette palette;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // One drop-down per button, kept: Mono still holds a closed drop-down as the strip
            // with keyboard capture, so disposing it would break the next click.
            if (palette == null)
            {
                palette = new ColorPalette();
                palette.Preview += delegate(Color color)
                {
                    if (ColorPreview != null)
                    {
                        ColorPreview(this, new ColorPreviewEventArgs(color));
                    }
                };
                palette.Picked += delegate(Color color) { SelectedColor = color; };
            }
            if (PopupOpen != null)
            {
                PopupOpen(this, EventArgs.Empty);
            }
            palette.Show(this, new Point(0, Height));
        }
    }

    /// <summary>A label whose text may carry the markup of the callers: &lt;b&gt;, &lt;i&gt;, &lt;u&gt;, &lt;font color&gt;, &lt;br/&gt;.</summary>
    public class LabelX : Label
    {
        public LabelX()
        {
            BackgroundStyle = new ElementStyle();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public bool AntiAlias { get; set; }
        public bool WordWrap { get; set; }

        public StringAlignment TextAlignment
        {
            get { return TextAlign == ContentAlignment.MiddleCenter ? StringAlignment.Center : TextAlign == ContentAlignment.MiddleRight ? StringAlignment.Far : StringAlignment.Near; }
            set { TextAlign = value == StringAlignment.Center ? ContentAlignment.MiddleCenter : value == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft; }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size text = TextRenderer.MeasureText(Markup.Strip(Text), Font);
            return new Size(text.Width + Padding.Horizontal, text.Height + Padding.Vertical);
        }

        /// <summary>Draws the runs in lines (wrapped when WordWrap is set), aligned as TextAlign says.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            List<Run> runs = Run.Parse(Text, Font, ForeColor);
            Rectangle bounds = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
            List<List<Run>> lines = new List<List<Run>> { new List<Run>() };
            List<int> widths = new List<int> { 0 };
            foreach (Run run in runs)
            {
                int last = lines.Count - 1;
                if (run.Text == "\n" || (WordWrap && widths[last] > 0 && widths[last] + run.Width > bounds.Width))
                {
                    lines.Add(new List<Run>());
                    widths.Add(0);
                    last++;
                }
                if (run.Text != "\n")
                {
                    lines[last].Add(run);
                    widths[last] += run.Width;
                }
            }
            int lineHeight = Font.Height;
            int y = bounds.Top + (TextAlign == ContentAlignment.TopLeft ? 0 : Math.Max(0, (bounds.Height - lines.Count * lineHeight) / 2));
            for (int i = 0; i < lines.Count; i++)
            {
                int x = bounds.Left;
                if (TextAlign == ContentAlignment.MiddleCenter)
                {
                    x += (bounds.Width - widths[i]) / 2;
                }
                else if (TextAlign == ContentAlignment.MiddleRight)
                {
                    x += bounds.Width - widths[i];
                }
                foreach (Run run in lines[i])
                {
                    TextRenderer.DrawText(e.Graphics, run.Text, run.Font, new Point(x, y), Enabled ? run.Color : SystemColors.GrayText, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
                    x += run.Width;
                }
                y += lineHeight;
            }
            foreach (Run run in runs)
            {
                if (run.Font != Font)
                {
                    run.Font.Dispose();
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        /// <summary>A word (with its trailing space) in one font and colour.</summary>
        private class Run
        {
            public string Text;
            public Font Font;
            public Color Color;
            public int Width;

            public static List<Run> Parse(string markup, Font baseFont, Color baseColor)
            {
                List<Run> runs = new List<Run>();
                FontStyle style = FontStyle.Regular;
                Stack<Color> colors = new Stack<Color>();
                colors.Push(baseColor);
                string text = Regex.Replace((markup ?? "").Replace("\r\n", "\n"), @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
                foreach (Match m in Regex.Matches(text, @"<(/?)(\w+)([^>]*)>|\n|[^<\n]+"))
                {
                    if (m.Groups[2].Success)
                    {
                        bool close = m.Groups[1].Value == "/";
                        string tag = m.Groups[2].Value.ToLowerInvariant();
                        FontStyle flag = tag == "b" ? FontStyle.Bold : tag == "i" ? FontStyle.Italic : tag == "u" ? FontStyle.Underline : FontStyle.Regular;
                        style = close ? style & ~flag : style | flag;
                        if (tag == "font")
                        {
                            Match color = Regex.Match(m.Groups[3].Value, "color=\"?([#\\w]+)\"?", RegexOptions.IgnoreCase);
                            if (close && colors.Count > 1)
                            {
                                colors.Pop();
                            }
                            else if (!close)
                            {
                                colors.Push(color.Success ? ColorTranslator.FromHtml(color.Groups[1].Value) : colors.Peek());
                            }
                        }
                        continue;
                    }
                    if (m.Value == "\n")
                    {
                        runs.Add(new Run { Text = "\n", Font = baseFont });
                        continue;
                    }
                    foreach (Match word in Regex.Matches(Markup.Strip(m.Value), @"\S*\s*"))
                    {
                        if (word.Length == 0)
                        {
                            continue;
                        }
                        Run run = new Run { Text = word.Value, Color = colors.Peek() };
                        run.Font = style == baseFont.Style ? baseFont : new Font(baseFont, style);
                        string trimmed = run.Text.TrimEnd();
                        int spaces = run.Text.Length - trimmed.Length;
                        TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix;
                        run.Width = (trimmed.Length > 0 ? TextRenderer.MeasureText(trimmed, run.Font, Size.Empty, flags).Width : 0)
                            + spaces * (TextRenderer.MeasureText("a a", run.Font, Size.Empty, flags).Width - TextRenderer.MeasureText("aa", run.Font, Size.Empty, flags).Width);
                        runs.Add(run);
                    }
                }
                return runs;
            }
        }
    }

    /// <summary>A small borderless form with a frame and a close mark at its top right.</summary>
    public class Balloon : Form
    {
        private const int CloseSize = 14;

        public Balloon()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            BackColor = SystemColors.Info;
        }

        private Rectangle CloseBounds
        {
            get { return new Rectangle(ClientSize.Width - CloseSize - 4, 4, CloseSize, CloseSize); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            Rectangle close = CloseBounds;
            e.Graphics.DrawLine(SystemPens.ControlDarkDark, close.Left + 3, close.Top + 3, close.Right - 3, close.Bottom - 3);
            e.Graphics.DrawLine(SystemPens.ControlDarkDark, close.Right - 3, close.Top + 3, close.Left + 3, close.Bottom - 3);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (CloseBounds.Contains(e.Location))
            {
                Close();
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>A panel painted with the scheme's panel colours and the border its style asks for.</summary>
    public class GroupPanel : Panel
    {
        public GroupPanel()
        {
            Style = new ElementStyle();
            StyleMouseDown = new ElementStyle();
            StyleMouseOver = new ElementStyle();
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public ElementStyle Style { get; private set; }
        public ElementStyle StyleMouseDown { get; private set; }
        public ElementStyle StyleMouseOver { get; private set; }
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public bool DrawTitleBox { get; set; }
        public bool AntiAlias { get; set; }
        public ColorScheme ColorScheme { get; set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            Office2007ColorTable table = Office2007ColorTable.For(this);
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            if (r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            Color back1 = Style.BackColorSchemePart != eColorSchemePart.None ? table.Panel : Style.BackColor;
            Color back2 = Style.BackColor2SchemePart != eColorSchemePart.None ? table.Panel2 : back1;
            using (GraphicsPath path = Outline(r, Style.CornerType == eCornerType.Rounded ? Math.Max(2, Style.CornerDiameter) : 0))
            {
                if (!back1.IsEmpty)
                {
                    using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), back1, back2, Style.BackColorGradientAngle))
                    {
                        e.Graphics.FillPath(brush, path);
                    }
                }
                if (Style.BorderTop == eStyleBorderType.Solid || Style.BorderBottom == eStyleBorderType.Solid)
                {
                    Color border = Style.BorderColor.IsEmpty ? table.Frame : Style.BorderColor;
                    using (Pen pen = new Pen(border, Math.Max(1, Style.BorderTopWidth)))
                    {
                        e.Graphics.DrawPath(pen, path);
                    }
                }
            }
            if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, new Point(4, 2), table.PanelText);
            }
        }

        private static GraphicsPath Outline(Rectangle r, int diameter)
        {
            GraphicsPath path = new GraphicsPath();
            if (diameter <= 0)
            {
                path.AddRectangle(r);
                return path;
            }
            path.AddArc(r.Left, r.Top, diameter, diameter, 180, 90);
            path.AddArc(r.Right - diameter, r.Top, diameter, diameter, 270, 90);
            path.AddArc(r.Right - diameter, r.Bottom - diameter, diameter, diameter, 0, 90);
            path.AddArc(r.Left, r.Bottom - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }
    }

    public class TextBoxX : TextBox
    {
        public TextBoxX()
        {
            Border = new ElementStyle();
        }

        public ElementStyle Border { get; private set; }
    }

    public class ListViewEx : ListView
    {
        public ListViewEx()
        {
            Border = new ElementStyle();
        }

        public ElementStyle Border { get; private set; }
    }

    public class ProgressBarX : ProgressBar
    {
        public bool FocusCuesEnabled { get; set; }
    }
}
