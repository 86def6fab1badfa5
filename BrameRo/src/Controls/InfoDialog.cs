using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrameRo.Controls.Dialog;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Controls
{
    /// <summary>
    /// Popup panel that shows a piece of HTML (a smart icon's details) or the page at an address
    /// (the forecast), drawn by the panel itself: text with line and paragraph breaks, bold,
    /// italic, underline, headings, list items and links (a click opens the link). The body's
    /// colours come from BodyAttributes (bgcolor, text) and CssStyle (color). Scrolls with the
    /// mouse wheel; asks its form for more width through ResizeWidth when lines are longer
    /// than the panel.
    /// </summary>
    public class InfoDialog : DialogBase
    {
        public event intEventHandler ResizeWidth;

        private const int MaxWidth = 600;

        private string _html;
        private string _bodyAttributes;
        private string _cssStyle;
        private WebClient _webClient;

        /// <summary>
        /// The text pieces of the page in order; a piece with Break set ends the line (1), ends
        /// a started line and leaves half a line (2, a paragraph) or only ends a started line (3).
        /// </summary>
        private List<HtmlRun> _runs;
        private List<HtmlRun> _words;
        private int _naturalWidth;
        private int _contentHeight;
        private int _scroll;

        private class HtmlRun
        {
            public string Text;
            public FontStyle Style;
            public string Link;
            public int Break;
            public RectangleF Bounds;
        }

        public InfoDialog()
        {
            this._html = "";
            this._bodyAttributes = "";
            this._cssStyle = "";
            this._runs = new List<HtmlRun>();
            this._words = new List<HtmlRun>();
            this.Name = "InfoDialog";
            this.MouseWheel += new MouseEventHandler(InfoDialog_MouseWheel);
        }

        #region Properties

        /// <summary>
        /// HTML to show, or the address of a page.
        /// </summary>
        public string HTML
        {
            get { return this._html; }
            set { this._html = value ?? ""; }
        }

        /// <summary>
        /// Attributes of the body element, e.g. "bgcolor=#000000".
        /// </summary>
        public string BodyAttributes
        {
            get { return this._bodyAttributes; }
            set { this._bodyAttributes = value ?? ""; }
        }

        /// <summary>
        /// Style of the body element, e.g. "color:White".
        /// </summary>
        public string CssStyle
        {
            get { return this._cssStyle; }
            set { this._cssStyle = value ?? ""; }
        }

        private Color TextColor
        {
            get
            {
                string color = FindValue(this._cssStyle, @"(?:^|;)\s*color\s*:\s*([^;]+)");
                if (color == null)
                    color = FindValue(this._bodyAttributes, @"\btext\s*=\s*[""']?([#\w]+)");
                return ParseColor(color, Color.White);
            }
        }

        private Color BackColorOfBody
        {
            get { return ParseColor(FindValue(this._bodyAttributes, @"\bbgcolor\s*=\s*[""']?([#\w]+)"), Color.Black); }
        }

        private static string FindValue(string text, string pattern)
        {
            Match m = Regex.Match(text, pattern, RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value.Trim() : null;
        }

        private static Color ParseColor(string text, Color fallback)
        {
            if (string.IsNullOrEmpty(text))
                return fallback;
            try
            {
                return ColorTranslator.FromHtml(text);
            }
            catch (Exception)
            {
                return fallback;
            }
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Shows HTML: the HTML text itself, or, when it is an address, the page downloaded from
        /// there ("Loading..." until it arrives).
        /// </summary>
        public void RenderHTML()
        {
            string html = this._html.Trim();
            // Text starting with "<" is always shown as HTML, even if it would also pass as an
            // address.
            if (!html.StartsWith("<") && FormatUtility.IsUrl(html))
            {
                SetContent("<i>Loading...</i>");
                // The earlier download's completion is then dropped by the sender check in the
                // handler.
                if (this._webClient != null)
                    this._webClient.CancelAsync();
                this._webClient = new WebClient();
                this._webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(webClient_DownloadStringCompleted);
                this._webClient.DownloadStringAsync(new Uri(html));
            }
            else
            {
                SetContent(html);
            }
        }

        private void webClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // A download that was cancelled, replaced by a newer RenderHTML call (a different
            // sender), or finished after disposal is ignored, so older content never overwrites
            // newer content.
            if (e.Cancelled || this.IsDisposed || sender != this._webClient)
                return;

            if (e.Error != null)
            {
                ErrorUtility.LogError(e.Error);
                // The message is encoded so it shows as literal text and not as tags.
                SetContent("<b>The page could not be loaded.</b><br>" + WebUtility.HtmlEncode(e.Error.Message));
            }
            else
            {
                SetContent(e.Result);
            }
        }

        private void SetContent(string html)
        {
            this._runs = ParseHtml(html);
            this._scroll = 0;
            LayoutContent();

            // The panel only asks to grow, never to shrink, and the request is capped at MaxWidth.
            // For example, a natural width of 750 asks for 600.
            if (ResizeWidth != null && this._naturalWidth > this.ChildControlsRect.Width)
                ResizeWidth(Math.Min(this._naturalWidth, MaxWidth));

            this.Invalidate(true);
        }

        /// <summary>
        /// Splits HTML into styled text pieces and breaks. Only what is between body tags
        /// counts when there are any; script, style and head contents are dropped.
        /// </summary>
        private static List<HtmlRun> ParseHtml(string html)
        {
            List<HtmlRun> runs = new List<HtmlRun>();

            // The match is non-greedy up to </body> or the end of the text, so a page without a
            // closing tag keeps the rest of its body. Singleline lets '.' cross line breaks.
            Match body = Regex.Match(html, @"<body[^>]*>(.*?)(</body>|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (body.Success)
                html = body.Groups[1].Value;
            // These are removed before tokenising so that their text never becomes runs. The \1
            // backreference makes each element close with its own tag name.
            html = Regex.Replace(html, @"<(script|style|head|title)[^>]*>.*?</\1\s*>|<!--.*?-->", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            int bold = 0, italic = 0, underline = 0;
            string link = null;

            // Each match is either a tag or a stretch of text. A '<' that does not start a tag
            // matches neither, so that character is skipped.
            foreach (Match m in Regex.Matches(html, @"<(/?)(\w+)([^>]*)>|([^<]+)", RegexOptions.Singleline))
            {
                if (m.Groups[4].Success)
                {
                    string text = Regex.Replace(WebUtility.HtmlDecode(m.Groups[4].Value), @"\s+", " ");
                    if (text.Length == 0)
                        continue;
                    HtmlRun run = new HtmlRun();
                    run.Text = text;
                    run.Link = link;
                    run.Style = (bold > 0 ? FontStyle.Bold : FontStyle.Regular) | (italic > 0 ? FontStyle.Italic : FontStyle.Regular) |
                        ((underline > 0 || link != null) ? FontStyle.Underline : FontStyle.Regular);
                    runs.Add(run);
                    continue;
                }

                bool end = m.Groups[1].Value == "/";
                int step = end ? -1 : 1;
                switch (m.Groups[2].Value.ToLower())
                {
                    case "b":
                    case "strong":
                        // Counters rather than flags keep nested <b><strong> bold until both
                        // close. Math.Max stops a stray closing tag from cancelling a later
                        // opening one.
                        bold = Math.Max(0, bold + step);
                        break;
                    case "i":
                    case "em":
                        italic = Math.Max(0, italic + step);
                        break;
                    case "u":
                        underline = Math.Max(0, underline + step);
                        break;
                    case "a":
                        // Links do not nest: any </a> ends the current link. An unquoted href ends
                        // at whitespace or '>'.
                        link = end ? null : FindValue(m.Groups[3].Value, @"href\s*=\s*[""']?([^""'\s>]+)");
                        break;
                    case "h1":
                    case "h2":
                    case "h3":
                    case "h4":
                    case "h5":
                    case "h6":
                        // Headings share the bold counter, and both their opening and closing tags
                        // end a paragraph.
                        bold = Math.Max(0, bold + step);
                        runs.Add(BreakRun(2));
                        break;
                    case "br":
                        runs.Add(BreakRun(1));
                        break;
                    case "tr":
                        runs.Add(BreakRun(3));
                        break;
                    case "li":
                        // Kind 3 only ends a started line, so consecutive items leave no blank
                        // lines between them.
                        runs.Add(BreakRun(3));
                        if (!end)
                        {
                            HtmlRun bullet = new HtmlRun();
                            bullet.Text = "\u2022 ";
                            runs.Add(bullet);
                        }
                        break;
                    case "p":
                    case "div":
                    case "table":
                    case "ul":
                    case "ol":
                    case "hr":
                        runs.Add(BreakRun(2));
                        break;
                    case "td":
                    case "th":
                        if (end)
                        {
                            // Table cells are separated by two spaces, and a row ends with a tr
                            // break.
                            HtmlRun cell = new HtmlRun();
                            cell.Text = "  ";
                            runs.Add(cell);
                        }
                        break;
                }
            }
            return runs;
        }

        private static HtmlRun BreakRun(int kind)
        {
            HtmlRun run = new HtmlRun();
            run.Text = "";
            run.Break = kind;
            return run;
        }

        /// <summary>
        /// Places the words of the pieces line by line in the content width, relative to the
        /// content's top left; also finds the widest unbroken line (the width asked for) and the
        /// content height.
        /// </summary>
        private void LayoutContent()
        {
            this._words.Clear();
            // The 8 is the 4 px margin on each side, which matches Draw's +4 offset. The minimum
            // of 20 keeps layout working on a very narrow panel.
            int width = Math.Max(20, this.ChildControlsRect.Width - 8);
            float x = 0, y = 0, lineHeight = this.Font.Height, lineWidth = 0;
            bool lineEmpty = true;
            this._naturalWidth = 0;

            Bitmap bitmap = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(bitmap);
            StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
            sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

            foreach (HtmlRun run in this._runs)
            {
                if (run.Break > 0)
                {
                    // Kind 1 always advances, so <br><br> leaves an empty line. Kinds 2 and 3
                    // advance only after a started line, and kind 2 adds half a line. With
                    // Font.Height 14, a paragraph after text moves y by 14 + 7 = 21.
                    if (run.Break == 1 || !lineEmpty)
                        y += lineHeight;
                    if (run.Break == 2 && !lineEmpty)
                        y += this.Font.Height / 2;
                    x = 0;
                    lineWidth = 0;
                    lineEmpty = true;
                    lineHeight = this.Font.Height;
                    continue;
                }

                Font font = new Font(this.Font, run.Style);
                foreach (Match word in Regex.Matches(run.Text, @"\S+\s*|\s+"))
                {
                    // Whitespace at the start of a line is not placed.
                    if (lineEmpty && word.Value.Trim().Length == 0)
                        continue;

                    SizeF size = g.MeasureString(word.Value, font, PointF.Empty, sf);
                    lineWidth += size.Width;
                    // lineWidth runs from the last break, not the last wrap, so this gives the
                    // width the longest line needs unbroken, plus 12. For example, words of 300
                    // and 250 px give 562.
                    this._naturalWidth = Math.Max(this._naturalWidth, (int)lineWidth + 12);

                    // The first word on a line never wraps, so a word wider than the panel sits
                    // alone and Draw's clip cuts it off. Whitespace never starts a new line.
                    if (x > 0 && x + size.Width > width && word.Value.Trim().Length > 0)
                    {
                        x = 0;
                        y += lineHeight;
                        lineHeight = this.Font.Height;
                    }

                    HtmlRun placed = new HtmlRun();
                    // Trailing spaces are not drawn, but the bounds keep their width, so a link's
                    // hit area includes the space after it.
                    placed.Text = word.Value.TrimEnd();
                    placed.Style = run.Style;
                    placed.Link = run.Link;
                    placed.Bounds = new RectangleF(x, y, size.Width, size.Height);
                    this._words.Add(placed);

                    x += size.Width;
                    lineHeight = Math.Max(lineHeight, size.Height);
                    lineEmpty = false;
                }
                font.Dispose();
            }
            // The last line counts toward the height only if it holds words.
            this._contentHeight = (int)(y + (lineEmpty ? 0 : lineHeight));

            sf.Dispose();
            g.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// The panel's width changed: the words are placed again.
        /// </summary>
        protected override void ResizeChildControls()
        {
            base.ResizeChildControls();
            // DialogBase's constructor sizes the panel before this class has its lists.
            if (this._words == null)
                return;
            LayoutContent();
            // Keeps the scroll position inside the range of the new layout, never below 0.
            this._scroll = Math.Max(0, Math.Min(this._scroll, this._contentHeight - this.ChildControlsRect.Height));
        }

        protected override void Draw(Graphics g)
        {
            base.Draw(g);

            if (this.IsCollapsing || this.IsShrinking || this.State == BaseState.Closed)
                return;

            Rectangle area = this.ChildControlsRect;
            // Text alpha adds the hover and control-box opacities, capped at 255.
            int opacity = Math.Min(255, this.HoverOpacity + this.ControlBoxOpacity);
            GraphicsUtility.DrawFilledRoundedRectangle(g, area, Color.FromArgb(this.HoverOpacity / 2, Color.Black), 1,
                Color.FromArgb(this.HoverOpacity, this.BackColorOfBody), 4);

            Region oldClip = g.Clip;
            g.SetClip(area);
            StringFormat sf = StringFormat.GenericTypographic;
            SolidBrush textBrush = new SolidBrush(Color.FromArgb(opacity, this.TextColor));
            SolidBrush linkBrush = new SolidBrush(Color.FromArgb(opacity, Color.LightSkyBlue));

            foreach (HtmlRun word in this._words)
            {
                // The +2 and +4 offsets must match LinkAt, or click areas drift away from the
                // drawn words.
                float top = area.Top + 2 + word.Bounds.Top - this._scroll;
                if (top + word.Bounds.Height < area.Top || top > area.Bottom)
                    continue;
                Font font = new Font(this.Font, word.Style);
                g.DrawString(word.Text, font, word.Link != null ? linkBrush : textBrush, area.Left + 4 + word.Bounds.Left, top, sf);
                font.Dispose();
            }

            linkBrush.Dispose();
            textBrush.Dispose();
            g.Clip = oldClip;
        }

        #endregion

        #region Mouse

        private string LinkAt(Point p)
        {
            Rectangle area = this.ChildControlsRect;
            foreach (HtmlRun word in this._words)
            {
                if (word.Link == null)
                    continue;
                RectangleF rc = new RectangleF(area.Left + 4 + word.Bounds.Left, area.Top + 2 + word.Bounds.Top - this._scroll, word.Bounds.Width, word.Bounds.Height);
                // Checking the area as well means a word scrolled outside the visible panel cannot
                // be clicked.
                if (rc.Contains(p) && area.Contains(p))
                    return word.Link;
            }
            return null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (LinkAt(e.Location) != null)
                this.Cursor = Cursors.Hand;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            string link = LinkAt(e.Location);
            if (link == null || e.Button != MouseButtons.Left)
                return;
            try
            {
                // The link is opened by the shell's handler for it; a failure is logged and not
                // thrown.
                System.Diagnostics.Process.Start(link);
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(ex);
            }
        }

        private void InfoDialog_MouseWheel(object sender, MouseEventArgs e)
        {
            int max = Math.Max(0, this._contentHeight - this.ChildControlsRect.Height + 4);
            // One wheel notch (Delta 120) scrolls 30 px, and a positive delta moves toward the
            // top.
            this._scroll = Math.Max(0, Math.Min(max, this._scroll - e.Delta / 4));
            this.Invalidate(true);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The completion handler also checks IsDisposed, so a download finishing late leaves
            // the disposed panel alone.
            if (disposing && this._webClient != null)
            {
                this._webClient.CancelAsync();
                this._webClient.Dispose();
                this._webClient = null;
            }
            base.Dispose(disposing);
        }
    }
}
