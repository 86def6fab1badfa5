// Stand-in for DevComponents DotNetBar: the Office 2007 forms and the ribbon, built on Windows Forms.
// The ribbon shows its quick-access items and title, a row of tabs and the selected tab's panel,
// whose ribbon bars show their items on tool strips.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    /// <summary>A control that shows an item tree; views are rebuilt once the handle exists and after each change.</summary>
    public abstract class ItemControl : Control, IItemHost
    {
        internal readonly BaseItem Root = new BaseItem();
        private bool _pending = true;

        protected ItemControl()
        {
            Root.Host = this;
            BackColor = GlobalManager.Renderer.ColorTable.Panel;
        }

        public SubItemsCollection Items
        {
            get { return Root.SubItems; }
        }

        void IItemHost.ItemsChanged()
        {
            if (_pending)
            {
                return;
            }
            _pending = true;
            if (IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)RebuildNow);
            }
        }

        void IItemHost.ItemClicked(BaseItem item)
        {
            OnItemClicked(item);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (_pending)
            {
                RebuildNow();
            }
        }

        internal void RebuildNow()
        {
            _pending = false;
            if (!IsDisposed)
            {
                Rebuild();
            }
        }

        internal abstract void Rebuild();

        internal virtual void OnItemClicked(BaseItem item)
        {
        }

        /// <summary>Every item below the roots, depth first.</summary>
        internal static IEnumerable<BaseItem> Walk(BaseItem root)
        {
            foreach (BaseItem item in root.SubItems)
            {
                yield return item;
                foreach (BaseItem inner in Walk(item))
                {
                    yield return inner;
                }
            }
        }
    }

    public class Office2007Form : Form, ISchemeControl
    {
        private eOffice2007ColorScheme _scheme;
        private Color _schemeBackColor = SystemColors.Control;
        internal Office2007ColorTable SchemeTable;

        /// <summary>The form takes the panel colour unless its caller chose a background of its own.</summary>
        void ISchemeControl.ApplyScheme(Office2007ColorTable table)
        {
            if (BackColor == _schemeBackColor)
            {
                _schemeBackColor = table.Panel;
                BackColor = table.Panel;
            }
        }

        /// <summary>
        /// EnableGlass is only stored in this stub. In DotNetBar it draws the form's frame with
        /// Windows glass where the desktop supports it.
        /// </summary>
        public bool EnableGlass { get; set; }

        public eOffice2007ColorScheme Office2007ColorTable
        {
            get { return _scheme; }
            set
            {
                _scheme = value;
                SchemeTable = new Office2007ColorTable(value, Color.Empty);
                Rendering.Office2007ColorTable.Apply(this);
            }
        }

        /// <summary>Controls added after the scheme was chosen take its colours once the form loads.</summary>
        protected override void OnLoad(EventArgs e)
        {
            Rendering.Office2007ColorTable.Apply(this);
            base.OnLoad(e);
        }
    }

    public class Office2007RibbonForm : Office2007Form
    {
        internal DotNetBarManager Manager;

        /// <summary>
        /// The corner sizes are only stored here, so the form keeps its plain frame. In DotNetBar
        /// they round the form's corners.
        /// </summary>
        public int TopLeftCornerSize { get; set; }
        public int TopRightCornerSize { get; set; }
        public int BottomLeftCornerSize { get; set; }
        public int BottomRightCornerSize { get; set; }

        public RibbonControl RibbonControl
        {
            get
            {
                foreach (Control control in Controls)
                {
                    if (control is RibbonControl)
                    {
                        return (RibbonControl)control;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Item shortcuts and the ribbon's Alt key tips are handled here, ahead of the focused
        /// control, except the manager's AutoDispatchShortcuts while a text box has the focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            RibbonControl ribbon = RibbonControl;
            bool dispatch = Manager != null && Manager.AutoDispatchShortcuts.Contains((eShortcut)keyData) && FocusedControl() is TextBoxBase;
            if (ribbon != null && !dispatch && ribbon.ProcessKey(keyData))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private Control FocusedControl()
        {
            Control control = ActiveControl;
            while (control is ContainerControl && ((ContainerControl)control).ActiveControl != null)
            {
                control = ((ContainerControl)control).ActiveControl;
            }
            return control;
        }
    }

    public class RibbonControl : ItemControl, ISchemeControl
    {
        private const int PanelHeight = 100;
        private readonly BaseItem _qat = new BaseItem();
        private readonly ToolStrip _caption;
        private readonly ToolStrip _tabs;
        private readonly ToolStripLabel _title = new ToolStripLabel();
        private bool _expanded = true;
        private bool _captionVisible = true;
        private eOffice2007ColorScheme _scheme;
        private RibbonPanel _popupPanel;
        private DockStyle _popupDock;
        private OutsideClickFilter _filter;
        internal Office2007ColorTable SchemeTable;

        public RibbonControl()
        {
            _qat.Host = this;
            BackgroundStyle = new ElementStyle();
            _caption = SchemeRenderer.Prepare(new ToolStrip(), true);
            _tabs = SchemeRenderer.Prepare(new ToolStrip(), true);
            _caption.Dock = DockStyle.None;
            _tabs.Dock = DockStyle.None;
            Controls.Add(_caption);
            Controls.Add(_tabs);
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public int CaptionHeight { get; set; }
        public bool EnableQatPlacement { get; set; }
        /// <summary>
        /// KeyTipsFont is only stored. This stub never draws key tips and only answers Alt with the
        /// tip's letter, while DotNetBar shows the tips over the items.
        /// </summary>
        public Font KeyTipsFont { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public int TabGroupHeight { get; set; }
        public string QatLayout { get; set; }

        /// <summary>The quick-access bar cannot be customised in the stand-in, so its layout never changes.</summary>
        public bool QatLayoutChanged
        {
            get { return false; }
        }

        public SubItemsCollection QuickToolbarItems
        {
            get { return _qat.SubItems; }
        }

        public event CancelEventHandler BeforeRibbonPanelPopup;
        public event EventHandler AfterRibbonPanelPopup;
        public event EventHandler AfterRibbonPanelPopupClose;

        public bool CaptionVisible
        {
            get { return _captionVisible; }
            set { _captionVisible = value; PerformLayout(); }
        }

        public string TitleText
        {
            get { return _title.Text; }
            set { _title.Text = Markup.Strip(value); }
        }

        /// <summary>When false only the tab row shows; a click on a tab pops its panel up over the window.</summary>
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                ClosePopup();
                _expanded = value;
                PerformLayout();
            }
        }

        public eOffice2007ColorScheme Office2007ColorTable
        {
            get { return _scheme; }
            set
            {
                _scheme = value;
                SchemeTable = new Office2007ColorTable(value, Color.Empty);
                GlobalManager.Renderer.ColorTable = SchemeTable;
                Rendering.Office2007ColorTable.Apply(FindForm() ?? (Control)this);
            }
        }

        void ISchemeControl.ApplyScheme(Office2007ColorTable table)
        {
            BackColor = table.Frame;
        }

        internal RibbonTabItem SelectedTab
        {
            get
            {
                foreach (BaseItem item in Items)
                {
                    RibbonTabItem tab = item as RibbonTabItem;
                    if (tab != null && tab.Checked)
                    {
                        return tab;
                    }
                }
                return null;
            }
        }

        public void SelectFirstVisibleRibbonTab()
        {
            foreach (BaseItem item in Items)
            {
                if (item is RibbonTabItem && item.Visible)
                {
                    ((RibbonTabItem)item).Checked = true;
                    return;
                }
            }
        }

        internal override void Rebuild()
        {
            _caption.Items.Remove(_title);
            BaseItem.DisposeViews(_caption.Items);
            BaseItem.BuildViews(_caption.Items, _qat.SubItems, false);
            _caption.Items.Add(new ToolStripSeparator());
            _caption.Items.Add(_title);
            BaseItem.DisposeViews(_tabs.Items);
            BaseItem.BuildViews(_tabs.Items, Items, false);
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int y = 0;
            _caption.Visible = _captionVisible;
            if (_captionVisible)
            {
                _caption.SetBounds(0, 0, Width, SchemeRenderer.NeededSize(_caption).Height);
                y = _caption.Height;
            }
            _tabs.SetBounds(0, y, Width, SchemeRenderer.NeededSize(_tabs).Height);
            y += _tabs.Height;
            RibbonTabItem selected = SelectedTab;
            foreach (Control control in Controls)
            {
                RibbonPanel panel = control as RibbonPanel;
                if (panel != null)
                {
                    bool show = _expanded && selected != null && selected.Panel == panel;
                    if (show)
                    {
                        panel.SetBounds(0, y, Width, PanelHeight);
                    }
                    panel.Visible = show;
                }
            }
            int height = y + (_expanded ? PanelHeight : 0);
            if (Height != height)
            {
                Height = height;
            }
        }

        internal override void OnItemClicked(BaseItem item)
        {
            RibbonTabItem tab = item as RibbonTabItem;
            if (tab == null)
            {
                if (_popupPanel != null && item.SubItems.Count == 0)
                {
                    ClosePopup();
                }
                return;
            }
            if (_expanded)
            {
                tab.Checked = true;
                return;
            }
            bool same = _popupPanel != null && tab.Checked;
            ClosePopup();
            if (same)
            {
                return;
            }
            CancelEventArgs e = new CancelEventArgs();
            if (BeforeRibbonPanelPopup != null)
            {
                BeforeRibbonPanelPopup(this, e);
            }
            if (e.Cancel)
            {
                return;
            }
            tab.Checked = true;
            OpenPopup(tab.Panel);
        }

        /// <summary>The collapsed ribbon shows the panel on the form, over whatever lies below the ribbon.</summary>
        private void OpenPopup(RibbonPanel panel)
        {
            Form form = FindForm();
            if (panel == null || form == null)
            {
                return;
            }
            _popupPanel = panel;
            _popupDock = panel.Dock;
            Point location = form.PointToClient(PointToScreen(new Point(0, Height)));
            panel.Dock = DockStyle.None;
            form.Controls.Add(panel);
            panel.SetBounds(location.X, location.Y, Width, PanelHeight);
            panel.Visible = true;
            panel.BringToFront();
            _filter = new OutsideClickFilter(this);
            Application.AddMessageFilter(_filter);
            if (AfterRibbonPanelPopup != null)
            {
                AfterRibbonPanelPopup(this, EventArgs.Empty);
            }
        }

        internal void ClosePopup()
        {
            if (_popupPanel == null)
            {
                return;
            }
            Application.RemoveMessageFilter(_filter);
            RibbonPanel panel = _popupPanel;
            _popupPanel = null;
            panel.Visible = false;
            Controls.Add(panel);
            panel.Dock = _popupDock;
            PerformLayout();
            if (AfterRibbonPanelPopupClose != null)
            {
                AfterRibbonPanelPopupClose(this, EventArgs.Empty);
            }
        }

        /// <summary>Runs the enabled item whose shortcut is the key, or the Alt key tip of a tab or top item.</summary>
        internal bool ProcessKey(Keys keyData)
        {
            List<BaseItem> roots = new List<BaseItem> { Root, _qat };
            foreach (BaseItem item in Items)
            {
                RibbonTabItem tab = item as RibbonTabItem;
                if (tab != null && tab.Panel != null)
                {
                    foreach (Control control in tab.Panel.Controls)
                    {
                        if (control is RibbonBar)
                        {
                            roots.Add(((RibbonBar)control).Root);
                        }
                    }
                }
            }
            foreach (BaseItem root in roots)
            {
                foreach (BaseItem item in Walk(root))
                {
                    ButtonItem button = item as ButtonItem;
                    if (button != null && button.Enabled && button.Shortcuts.Contains((eShortcut)keyData))
                    {
                        button.ViewClicked();
                        return true;
                    }
                }
            }
            if ((keyData & Keys.Modifiers) != Keys.Alt)
            {
                return false;
            }
            string tip = ((char)(keyData & Keys.KeyCode)).ToString();
            foreach (BaseItem item in Walk(Root).Concat(Walk(_qat)))
            {
                ButtonItem button = item as ButtonItem;
                if (button != null && button.Visible && string.Equals(button.KeyTips, tip, StringComparison.OrdinalIgnoreCase))
                {
                    if (button.SubItems.Count > 0)
                    {
                        button.Expanded = true;
                    }
                    else
                    {
                        button.ViewClicked();
                    }
                    return true;
                }
            }
            return false;
        }

        private class OutsideClickFilter : IMessageFilter
        {
            private readonly RibbonControl _ribbon;

            public OutsideClickFilter(RibbonControl ribbon)
            {
                _ribbon = ribbon;
            }

            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != 0x201 && m.Msg != 0x204)
                {
                    return false;
                }
                Control target = Control.FromChildHandle(m.HWnd);
                while (target != null && target.Parent != null)
                {
                    target = target.Parent;
                }
                if (target is ToolStripDropDown)
                {
                    return false;
                }
                Point p = Control.MousePosition;
                RibbonPanel panel = _ribbon._popupPanel;
                if (panel != null && !panel.RectangleToScreen(panel.ClientRectangle).Contains(p)
                    && !_ribbon.RectangleToScreen(_ribbon.ClientRectangle).Contains(p))
                {
                    _ribbon.BeginInvoke((MethodInvoker)_ribbon.ClosePopup);
                }
                return false;
            }
        }
    }

    public class RibbonPanel : Panel, ISchemeControl
    {
        public RibbonPanel()
        {
            Style = new ElementStyle();
            StyleMouseDown = new ElementStyle();
            StyleMouseOver = new ElementStyle();
            BackColor = GlobalManager.Renderer.ColorTable.Panel;
        }

        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ElementStyle Style { get; private set; }
        public ElementStyle StyleMouseDown { get; private set; }
        public ElementStyle StyleMouseOver { get; private set; }

        void ISchemeControl.ApplyScheme(Office2007ColorTable table)
        {
            BackColor = table.Panel;
        }
    }

    /// <summary>
    /// A group of the ribbon: its items stand in columns (a vertical container is one column of
    /// rows), each row a tool strip, with the bar's text as a title below.
    /// </summary>
    public class RibbonBar : ItemControl, ISchemeControl
    {
        private const int TitleHeight = 16;
        private readonly List<Column> _columns = new List<Column>();

        public RibbonBar()
        {
            BackgroundStyle = new ElementStyle();
            BackgroundMouseOverStyle = new ElementStyle();
            TitleStyle = new ElementStyle();
            TitleStyleMouseOver = new ElementStyle();
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public ElementStyle BackgroundMouseOverStyle { get; private set; }
        public ElementStyle TitleStyle { get; private set; }
        public ElementStyle TitleStyleMouseOver { get; private set; }
        /// <summary>
        /// AutoOverflowEnabled is only stored here. In DotNetBar a bar too narrow for its items
        /// collapses into a single button that drops them down.
        /// </summary>
        public bool AutoOverflowEnabled { get; set; }
        public bool ContainerControlProcessDialogKey { get; set; }
        public int ItemSpacing { get; set; }
        public string LicenseKey { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public eVerticalItemsAlignment VerticalItemAlignment { get; set; }

        void ISchemeControl.ApplyScheme(Office2007ColorTable table)
        {
            BackColor = table.Panel;
        }

        internal override void Rebuild()
        {
            SuspendLayout();
            foreach (Column column in _columns)
            {
                Controls.Remove(column);
                foreach (Control row in column.Controls)
                {
                    BaseItem.DisposeViews(((ToolStrip)row).Items);
                }
                column.Dispose();
            }
            _columns.Clear();
            foreach (BaseItem item in Items)
            {
                Column column = BuildColumn(item);
                Controls.Add(column);
                _columns.Add(column);
            }
            ResumeLayout();
        }

        /// <summary>Columns stand side by side; the bar is as wide as they are (or its title).</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            int x = 3;
            foreach (Column column in _columns)
            {
                column.MaxHeight = Math.Max(1, Height - TitleHeight - 2);
                column.Location = new Point(x, 1);
                x += column.Width + 2;
            }
            int width = Math.Max(x + 3, TextRenderer.MeasureText(Text ?? "", Font).Width + 10);
            if (Width != width)
            {
                Width = width;
                if (Parent != null)
                {
                    Parent.PerformLayout();
                }
            }
        }

        private Column BuildColumn(BaseItem item)
        {
            List<List<BaseItem>> rows = new List<List<BaseItem>>();
            ItemContainer container = item as ItemContainer;
            if (container != null && container.LayoutOrientation == eOrientation.Vertical)
            {
                AddRows(rows, container);
            }
            else
            {
                rows.Add(new List<BaseItem> { item });
            }
            Column column = new Column();
            column.MaxHeight = Math.Max(1, Height - TitleHeight - 2);
            foreach (List<BaseItem> row in rows)
            {
                RowStrip strip = new RowStrip();
                strip.Font = Font;
                BaseItem.BuildViews(strip.Items, row, false);
                column.Controls.Add(strip);
                strip.Refit();
            }
            return column;
        }

        /// <summary>A stack of rows; it sizes itself to the rows that have something to show.</summary>
        private class Column : Panel
        {
            public int MaxHeight;

            public Column()
            {
                BackColor = Color.Transparent;
            }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                int y = 0;
                int width = 0;
                foreach (Control control in Controls)
                {
                    RowStrip row = (RowStrip)control;
                    if (row.HasItems)
                    {
                        row.Location = new Point(0, y);
                        y += row.Height;
                        width = Math.Max(width, row.Width);
                    }
                }
                Size size = new Size(width, Math.Min(y, MaxHeight));
                if (Size != size)
                {
                    Size = size;
                }
            }
        }

        private static void AddRows(List<List<BaseItem>> rows, ItemContainer container)
        {
            foreach (BaseItem item in container.SubItems)
            {
                ItemContainer inner = item as ItemContainer;
                if (inner != null && inner.LayoutOrientation == eOrientation.Vertical)
                {
                    AddRows(rows, inner);
                }
                else
                {
                    rows.Add(new List<BaseItem> { item });
                }
            }
        }

        internal override void OnItemClicked(BaseItem item)
        {
            for (Control parent = Parent; parent != null; parent = parent.Parent)
            {
                if (parent is RibbonControl)
                {
                    ((RibbonControl)parent).OnItemClicked(item);
                    return;
                }
            }
            Form form = FindForm();
            Office2007RibbonForm ribbonForm = form as Office2007RibbonForm;
            if (ribbonForm != null && ribbonForm.RibbonControl != null)
            {
                ribbonForm.RibbonControl.OnItemClicked(item);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Office2007ColorTable table = Rendering.Office2007ColorTable.For(this);
            Rectangle title = new Rectangle(0, Height - TitleHeight, Width, TitleHeight);
            using (SolidBrush back = new SolidBrush(table.Panel2))
            {
                e.Graphics.FillRectangle(back, title);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, title, table.PanelText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            using (Pen line = new Pen(table.Panel2))
            {
                e.Graphics.DrawLine(line, Width - 1, 2, Width - 1, Height - 3);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}

namespace DevComponents.DotNetBar
{
    /// <summary>One row of a ribbon bar column; it hides while none of its items is visible.</summary>
    internal class RowStrip : ToolStrip
    {
        public RowStrip()
        {
            SchemeRenderer.Prepare(this, false);
            Dock = DockStyle.None;
            AutoSize = false;
            CanOverflow = false;
            Margin = Padding.Empty;
        }

        /// <summary>The row of a menu still open lets the keyboard go first, as ItemDropDown does.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                ProcessDialogKey(Keys.Escape);
            }
            base.Dispose(disposing);
        }

        internal bool HasItems
        {
            get
            {
                foreach (ToolStripItem item in Items)
                {
                    if (item.Available && !(item is ToolStripSeparator))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal void Refit()
        {
            Visible = HasItems;
            Size = SchemeRenderer.NeededSize(this);
            if (Parent != null)
            {
                Parent.PerformLayout();
            }
        }
    }
}
