// Stand-in for DevComponents DotNetBar: styles, colour schemes, tooltips and the colour palette,
// built on Windows Forms. Styles are stored; a colour scheme paints the bars in plain colours.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    /// <summary>The look of a part of a control. Stored only; the stand-in paints plainly.</summary>
    public class ElementStyle
    {
        public string Class { get; set; }
        public eCornerType CornerType { get; set; }
        public int CornerDiameter { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public int BorderTopWidth { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
    }

    public class ColorScheme
    {
        /// <summary>
        /// This stub keeps only the style. DotNetBar's ColorScheme carries a full set of colours
        /// derived from the style, and these can be read and set one by one.
        /// </summary>
        public ColorScheme(eDotNetBarStyle style)
        {
            Style = style;
        }

        public eDotNetBarStyle Style { get; private set; }
    }

    public class ShapeDescriptor
    {
    }

    public class RoundRectangleShapeDescriptor : ShapeDescriptor
    {
        public RoundRectangleShapeDescriptor(int cornerSize) : this(cornerSize, cornerSize, cornerSize, cornerSize)
        {
        }

        /// <summary>
        /// The corner sizes are ignored in this stub, so every shape paints the same. DotNetBar
        /// keeps a separate size for each of the four corners.
        /// </summary>
        public RoundRectangleShapeDescriptor(int topLeft, int topRight, int bottomLeft, int bottomRight)
        {
        }
    }

    public class EllipticalShapeDescriptor : ShapeDescriptor
    {
    }

    /// <summary>Item and label texts carry simple markup (&lt;b&gt;, &lt;font&gt;, &lt;br/&gt;); the stand-in shows the plain text.</summary>
    internal static class Markup
    {
        public static string Strip(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            string plain = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            plain = Regex.Replace(plain, "<[^>]*>", "");
            return plain.Replace("&nbsp;", " ").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
        }
    }

    public static class RibbonPredefinedColorSchemes
    {
        /// <summary>Colours the form's ribbon and bars from the scheme, tinted with the colour unless it is empty.</summary>
        public static void ChangeOffice2007ColorTable(Control form, eOffice2007ColorScheme scheme, Color baseColor)
        {
            Office2007ColorTable table = new Office2007ColorTable(scheme, baseColor);
            GlobalManager.Renderer.ColorTable = table;
            Office2007RibbonForm ribbonForm = form as Office2007RibbonForm;
            if (ribbonForm != null && ribbonForm.RibbonControl != null)
            {
                ribbonForm.RibbonControl.SchemeTable = table;
            }
            else if (form is Office2007Form)
            {
                ((Office2007Form)form).SchemeTable = table;
            }
            Office2007ColorTable.Apply(form);
        }
    }

    public class SuperTooltip : System.ComponentModel.Component
    {
        public Font DefaultFont { get; set; }
        public string LicenseKey { get; set; }
        public Size MinimumTooltipSize { get; set; }
        public int TooltipDuration { get; set; }

        /// <summary>The item shows the header and body as its tooltip when the pointer rests on it.</summary>
        public void SetSuperTooltip(BaseItem item, SuperTooltipInfo info)
        {
            // Only the plain text of the header, body and footer reaches the item. The images,
            // tooltip colour, custom size and footer visibility given to SuperTooltipInfo are
            // dropped here, while DotNetBar draws them in the tooltip. A null info clears the
            // text.
            item.SuperTooltipText = info == null ? null : info.Text;
            item.SyncView();
        }
    }

    public class SuperTooltipInfo
    {
        private readonly string _header;
        private readonly string _footer;
        private readonly string _body;

        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color)
        {
            _header = headerText;
            _footer = footerText;
            _body = bodyText;
        }

        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color,
            bool customSize, bool footerVisible, Size size) : this(headerText, footerText, bodyText, bodyImage, footerImage, color)
        {
        }

        internal string Text
        {
            get
            {
                string text = Markup.Strip(_header);
                if (!string.IsNullOrEmpty(_body))
                {
                    text += "\n" + Markup.Strip(_body);
                }
                if (!string.IsNullOrEmpty(_footer))
                {
                    text += "\n" + Markup.Strip(_footer);
                }
                return text;
            }
        }
    }

    /// <summary>Paints tool strips of the bars and the ribbon in the colours of the scheme that applies to them.</summary>
    internal class SchemeRenderer : ToolStripProfessionalRenderer
    {
        public static readonly SchemeRenderer Instance = new SchemeRenderer();

        internal static ToolStrip Prepare(ToolStrip strip, bool frame)
        {
            strip.Renderer = Instance;
            strip.Tag = frame;
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.ShowItemToolTips = true;
            return strip;
        }

        /// <summary>The size a horizontal strip needs for its items (Mono's ToolStrip ignores tall items).</summary>
        internal static Size NeededSize(ToolStrip strip)
        {
            int width = strip.Padding.Horizontal + 2;
            int height = 0;
            foreach (ToolStripItem item in strip.Items)
            {
                if (item.Available)
                {
                    Size size = item.GetPreferredSize(Size.Empty);
                    width += size.Width + item.Margin.Horizontal;
                    height = Math.Max(height, size.Height + item.Margin.Vertical);
                }
            }
            return new Size(width, Math.Max(25, height + strip.Padding.Vertical + 2));
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
            {
                base.OnRenderToolStripBackground(e);
                return;
            }
            Office2007ColorTable table = Office2007ColorTable.For(e.ToolStrip);
            bool frame = e.ToolStrip.Tag is bool && (bool)e.ToolStrip.Tag;
            using (SolidBrush brush = new SolidBrush(frame ? table.Frame : table.Panel))
            {
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
            {
                base.OnRenderToolStripBorder(e);
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (!(e.ToolStrip is ToolStripDropDown) && e.Item.Enabled && e.Item.ForeColor == SystemColors.ControlText)
            {
                Office2007ColorTable table = Office2007ColorTable.For(e.ToolStrip);
                bool frame = e.ToolStrip.Tag is bool && (bool)e.ToolStrip.Tag;
                e.TextColor = frame ? table.FrameText : table.PanelText;
            }
            base.OnRenderItemText(e);
        }
    }

    /// <summary>A drop-down of colour swatches with a "More Colors..." entry for the system colour dialog.</summary>
    internal class ColorPalette : ToolStripDropDownMenu
    {
        public event Action<Color> Preview;
        public event Action<Color> Picked;

        public ColorPalette()
        {
            ShowImageMargin = false;
            ColorGrid grid = new ColorGrid(this);
            ToolStripControlHost host = new ToolStripControlHost(grid);
            host.AutoSize = false;
            host.Size = grid.Size;
            host.Margin = Padding.Empty;
            Items.Add(host);
            ToolStripMenuItem more = new ToolStripMenuItem("More Colors...");
            more.Click += delegate
            {
                Close();
                using (ColorDialog dialog = new ColorDialog())
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        Pick(dialog.Color);
                    }
                }
            };
            Items.Add(more);
        }

        internal void Hover(Color color)
        {
            if (Preview != null)
            {
                Preview(color);
            }
        }

        internal void Pick(Color color)
        {
            if (Picked != null)
            {
                Picked(color);
            }
        }

        private class ColorGrid : Control
        {
            private const int Cell = 16;
            private const int Gap = 2;
            private const int Columns = 10;
            private const int Rows = 6;
            private static readonly int[] Hues = { 0, 30, 60, 120, 180, 210, 240, 270, 300, 330 };
            private static readonly double[] Lightness = { 0.88, 0.72, 0.5, 0.35, 0.2 };
            private readonly ColorPalette _palette;
            private int _hot = -1;

            public ColorGrid(ColorPalette palette)
            {
                _palette = palette;
                DoubleBuffered = true;
                BackColor = Color.White;
                Size = new Size(Columns * (Cell + Gap) + Gap, Rows * (Cell + Gap) + Gap);
            }

            private static Color ColorAt(int index)
            {
                int row = index / Columns;
                int column = index % Columns;
                if (row == 0)
                {
                    int v = 255 - column * 255 / (Columns - 1);
                    return Color.FromArgb(v, v, v);
                }
                return FromHsl(Hues[column], 0.85, Lightness[row - 1]);
            }

            private static Color FromHsl(double hue, double saturation, double lightness)
            {
                double c = (1 - Math.Abs(2 * lightness - 1)) * saturation;
                double x = c * (1 - Math.Abs(hue / 60 % 2 - 1));
                double m = lightness - c / 2;
                double r = 0, g = 0, b = 0;
                if (hue < 60) { r = c; g = x; }
                else if (hue < 120) { r = x; g = c; }
                else if (hue < 180) { g = c; b = x; }
                else if (hue < 240) { g = x; b = c; }
                else if (hue < 300) { r = x; b = c; }
                else { r = c; b = x; }
                return Color.FromArgb((int)((r + m) * 255), (int)((g + m) * 255), (int)((b + m) * 255));
            }

            private int IndexAt(Point p)
            {
                int column = (p.X - Gap) / (Cell + Gap);
                int row = (p.Y - Gap) / (Cell + Gap);
                if (p.X < Gap || p.Y < Gap || column >= Columns || row >= Rows)
                {
                    return -1;
                }
                return row * Columns + column;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                for (int i = 0; i < Columns * Rows; i++)
                {
                    Rectangle r = new Rectangle(Gap + i % Columns * (Cell + Gap), Gap + i / Columns * (Cell + Gap), Cell, Cell);
                    using (SolidBrush brush = new SolidBrush(ColorAt(i)))
                    {
                        e.Graphics.FillRectangle(brush, r);
                    }
                    e.Graphics.DrawRectangle(i == _hot ? Pens.DarkOrange : Pens.Gray, r);
                }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                int index = IndexAt(e.Location);
                if (index != _hot)
                {
                    _hot = index;
                    Invalidate();
                    if (index >= 0)
                    {
                        _palette.Hover(ColorAt(index));
                    }
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                int index = IndexAt(e.Location);
                if (index >= 0)
                {
                    _palette.Pick(ColorAt(index));
                    // A pick is a click on the grid's item: under Mono that hands the keyboard back to the form,
                    // which Close alone leaves with the closed drop-down, dropping the keys typed next.
                    _palette.OnItemClicked(new ToolStripItemClickedEventArgs(_palette.Items[0]));
                    _palette.Close();
                }
            }
        }
    }
}

namespace DevComponents.DotNetBar.Rendering
{
    /// <summary>Plain colours of a scheme: the frame (tabs, status bar) and the panels, each with its text colour.</summary>
    public class Office2007ColorTable
    {
        internal Office2007ColorTable(eOffice2007ColorScheme scheme, Color tint)
        {
            InitialColorScheme = scheme;
            switch (scheme)
            {
                case eOffice2007ColorScheme.Black:
                    Frame = Color.FromArgb(83, 83, 83);
                    Panel = Color.FromArgb(222, 222, 222);
                    break;
                case eOffice2007ColorScheme.Silver:
                    Frame = Color.FromArgb(208, 212, 221);
                    Panel = Color.FromArgb(238, 239, 243);
                    break;
                default:
                    Frame = Color.FromArgb(191, 219, 255);
                    Panel = Color.FromArgb(223, 236, 255);
                    break;
            }
            if (!tint.IsEmpty)
            {
                Frame = Blend(tint, Frame, 0.7);
                Panel = Blend(tint, Panel, 0.25);
            }
            Panel2 = Blend(Color.Black, Panel, 0.08);
            FrameText = Frame.GetBrightness() < 0.5f ? Color.White : Color.Black;
            PanelText = Panel.GetBrightness() < 0.5f ? Color.White : Color.Black;
        }

        public eOffice2007ColorScheme InitialColorScheme { get; private set; }
        internal Color Frame { get; private set; }
        internal Color FrameText { get; private set; }
        internal Color Panel { get; private set; }
        internal Color Panel2 { get; private set; }
        internal Color PanelText { get; private set; }

        private static Color Blend(Color a, Color b, double amountOfA)
        {
            return Color.FromArgb(
                (int)(a.R * amountOfA + b.R * (1 - amountOfA)),
                (int)(a.G * amountOfA + b.G * (1 - amountOfA)),
                (int)(a.B * amountOfA + b.B * (1 - amountOfA)));
        }

        /// <summary>The table of the nearest ribbon or form above the control that has one, else the global one.</summary>
        internal static Office2007ColorTable For(Control control)
        {
            for (Control c = control; c != null; c = c.Parent)
            {
                RibbonControl ribbon = c as RibbonControl;
                if (ribbon != null && ribbon.SchemeTable != null)
                {
                    return ribbon.SchemeTable;
                }
                Office2007Form form = c as Office2007Form;
                if (form != null && form.SchemeTable != null)
                {
                    return form.SchemeTable;
                }
                Office2007RibbonForm ribbonForm = c as Office2007RibbonForm;
                if (ribbonForm != null && ribbonForm.RibbonControl != null && ribbonForm.RibbonControl.SchemeTable != null)
                {
                    return ribbonForm.RibbonControl.SchemeTable;
                }
            }
            return GlobalManager.Renderer.ColorTable;
        }

        /// <summary>Repaints the stand-in's controls under the root in the colours that now apply.</summary>
        internal static void Apply(Control root)
        {
            if (root == null)
            {
                return;
            }
            if (root is ISchemeControl)
            {
                ((ISchemeControl)root).ApplyScheme(For(root));
            }
            foreach (Control child in root.Controls)
            {
                Apply(child);
            }
            root.Invalidate();
        }
    }

    /// <summary>A stand-in control that takes its colours from the scheme.</summary>
    internal interface ISchemeControl
    {
        void ApplyScheme(Office2007ColorTable table);
    }

    public class Office2007Renderer
    {
        public Office2007ColorTable ColorTable { get; set; }
    }

    public static class GlobalManager
    {
        private static readonly Office2007Renderer _renderer = new Office2007Renderer { ColorTable = new Office2007ColorTable(eOffice2007ColorScheme.Blue, Color.Empty) };

        public static Office2007Renderer Renderer
        {
            get { return _renderer; }
        }
    }
}

namespace DevComponents.Editors
{
    public class ComboItem
    {
        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}

namespace DevComponents.AdvTree
{
    /// <summary>The callers import this namespace and use nothing from it.</summary>
    internal static class NamespaceMarker
    {
    }
}
