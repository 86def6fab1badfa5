// Stand-in for DevComponents DotNetBar: bars, dock sites and the document bar, built on Windows
// Forms. A bar of dock container items shows one tab per item above the selected item's control;
// any other bar shows its items on a tool strip (a status strip for a status bar).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    public class Bar : ItemControl, ISupportInitialize, ISchemeControl
    {
        private ToolStrip _strip;
        private DockContainerItem _selected;
        private bool _alwaysDisplayDockTab;

        public bool AntiAlias { get; set; }
        public eBarType BarType { get; set; }
        public bool CanCustomize { get; set; }
        public bool CanDockBottom { get; set; }
        public bool CanDockDocument { get; set; }
        public bool CanDockLeft { get; set; }
        public bool CanDockRight { get; set; }
        public bool CanDockTop { get; set; }
        public bool CanHide { get; set; }
        public bool CanUndock { get; set; }
        public bool CloseSingleTab { get; set; }
        public eTabStripAlignment DockTabAlignment { get; set; }
        public bool FadeEffect { get; set; }
        public eLayoutType LayoutType { get; set; }
        public eGrabHandleStyle GrabHandleStyle { get; set; }
        public int PaddingBottom { get; set; }
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
        public int PaddingTop { get; set; }
        public bool RoundCorners { get; set; }
        public bool Stretch { get; set; }
        public eDotNetBarStyle Style { get; set; }

        public event DockTabClosingEventHandler DockTabClosing;
        public event DotNetBarManager.BarClosingEventHandler Closing;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        void ISchemeControl.ApplyScheme(Office2007ColorTable table)
        {
            BackColor = IsDocumentBar ? table.Panel : table.Frame;
        }

        public DockSite DockedSite
        {
            get { return Parent as DockSite; }
        }

        /// <summary>Shows the tab row even for a single document.</summary>
        public bool AlwaysDisplayDockTab
        {
            get { return _alwaysDisplayDockTab; }
            set { _alwaysDisplayDockTab = value; PerformLayout(); }
        }

        private bool IsDocumentBar
        {
            get
            {
                if (LayoutType == eLayoutType.DockContainer)
                {
                    return true;
                }
                foreach (BaseItem item in Items)
                {
                    if (item is DockContainerItem)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public DockContainerItem SelectedDockContainerItem
        {
            get
            {
                if (_selected != null && Items.Contains(_selected) && _selected.Visible)
                {
                    return _selected;
                }
                foreach (BaseItem item in Items)
                {
                    if (item is DockContainerItem && item.Visible)
                    {
                        return (DockContainerItem)item;
                    }
                }
                return null;
            }
            set
            {
                _selected = value;
                RebuildNow();
            }
        }

        public int SelectedDockTab
        {
            get { return Items.IndexOf(SelectedDockContainerItem); }
            set { SelectedDockContainerItem = value >= 0 && value < Items.Count ? Items[value] as DockContainerItem : null; }
        }

        public void RecalcLayout()
        {
            RebuildNow();
        }

        public void CloseDockTab(DockContainerItem item)
        {
            CloseDockTab(item, eEventSource.Code);
        }

        /// <summary>
        /// Raises DockTabClosing while the tab is still in Items; the tab is then removed (when the
        /// handler asks for it) or hidden. Closing the last tab raises Closing for the bar itself.
        /// </summary>
        public void CloseDockTab(DockContainerItem item, eEventSource source)
        {
            if (item == null || !Items.Contains(item))
            {
                return;
            }
            DockTabClosingEventArgs e = new DockTabClosingEventArgs(item, source);
            if (DockTabClosing != null)
            {
                DockTabClosing(this, e);
            }
            if (e.Cancel)
            {
                return;
            }
            int index = Items.IndexOf(item);
            if (e.RemoveDockTab)
            {
                Items.Remove(item);
                if (item.Control != null && Controls.Contains(item.Control))
                {
                    Controls.Remove(item.Control);
                }
            }
            else
            {
                item.Visible = false;
                if (item.Control != null)
                {
                    item.Control.Visible = false;
                }
            }
            if (_selected == item)
            {
                _selected = null;
                for (int i = Math.Min(index, Items.Count - 1); i >= 0; i--)
                {
                    if (Items[i] is DockContainerItem && Items[i].Visible)
                    {
                        _selected = (DockContainerItem)Items[i];
                        break;
                    }
                }
            }
            if (SelectedDockContainerItem == null)
            {
                BarClosingEventArgs closing = new BarClosingEventArgs();
                if (Closing != null)
                {
                    Closing(this, closing);
                }
                if (!closing.Cancel)
                {
                    Visible = false;
                }
            }
            RebuildNow();
        }

        internal override void Rebuild()
        {
            if (_strip != null)
            {
                Controls.Remove(_strip);
                BaseItem.DisposeViews(_strip.Items);
                _strip.Dispose();
            }
            _strip = BarType == eBarType.StatusBar ? new StatusStrip() : new ToolStrip();
            SchemeRenderer.Prepare(_strip, true);
            _strip.Dock = DockStyle.None;
            _strip.Font = Font;
            if (IsDocumentBar)
            {
                BuildTabs();
            }
            else
            {
                BaseItem.BuildViews(_strip.Items, Items, false);
            }
            Controls.Add(_strip);
            PerformLayout();
        }

        private void BuildTabs()
        {
            DockContainerItem selected = SelectedDockContainerItem;
            foreach (BaseItem item in Items)
            {
                DockContainerItem document = item as DockContainerItem;
                if (document == null)
                {
                    continue;
                }
                if (document.Control != null && !document.Control.IsDisposed && document.Control.Parent != this)
                {
                    Controls.Add(document.Control);
                }
                if (!document.Visible)
                {
                    continue;
                }
                ToolStripButton tab = new ToolStripButton(document.Text);
                tab.Checked = document == selected;
                tab.Click += delegate
                {
                    _selected = document;
                    RebuildNow();
                    if (document.Control != null)
                    {
                        document.Control.Focus();
                    }
                };
                _strip.Items.Add(tab);
            }
            ToolStripButton close = new ToolStripButton("\u00d7");
            close.Alignment = ToolStripItemAlignment.Right;
            close.ToolTipText = "Close";
            close.Click += delegate { CloseDockTab(SelectedDockContainerItem, eEventSource.Mouse); };
            _strip.Items.Add(close);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (_strip == null)
            {
                return;
            }
            if (!IsDocumentBar)
            {
                _strip.Visible = true;
                _strip.SetBounds(0, 0, Width, Height);
                return;
            }
            DockContainerItem selected = SelectedDockContainerItem;
            int visibleTabs = 0;
            foreach (BaseItem item in Items)
            {
                if (item is DockContainerItem && item.Visible)
                {
                    visibleTabs++;
                }
            }
            bool showTabs = visibleTabs > 0 && (_alwaysDisplayDockTab || visibleTabs > 1);
            _strip.Visible = showTabs;
            int top = 0;
            if (showTabs)
            {
                _strip.SetBounds(0, 0, Width, SchemeRenderer.NeededSize(_strip).Height);
                top = _strip.Height;
            }
            foreach (BaseItem item in Items)
            {
                DockContainerItem document = item as DockContainerItem;
                if (document == null || document.Control == null || document.Control.IsDisposed)
                {
                    continue;
                }
                bool show = document == selected;
                if (show)
                {
                    document.Control.SetBounds(0, top, Width, Math.Max(0, Height - top));
                    if (Controls.GetChildIndex(document.Control) != 0)
                    {
                        document.Control.BringToFront();
                    }
                }
                document.Control.Visible = show;
            }
        }
    }

    /// <summary>Holds popup menus for items; it is never shown itself.</summary>
    public class ContextMenuBar : Bar
    {
        public ContextMenuBar()
        {
            Visible = false;
        }

        internal override void Rebuild()
        {
        }
    }

    public class DockSite : Control, ISchemeControl
    {
        public DocumentDockContainer DocumentDockContainer { get; set; }

        void ISchemeControl.ApplyScheme(Office2007ColorTable table)
        {
            BackColor = table.Panel;
        }

        /// <summary>A bar docked in the site fills it.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            foreach (Control control in Controls)
            {
                if (control is Bar)
                {
                    control.SetBounds(0, 0, Width, Height);
                }
            }
        }
    }

    public class DocumentBaseContainer
    {
    }

    public class DocumentDockContainer : DocumentBaseContainer
    {
        public DocumentDockContainer()
        {
        }

        /// <summary>
        /// This stub ignores the documents and the orientation, whereas DotNetBar's container keeps
        /// them as its documents and lays them out in that direction.
        /// </summary>
        public DocumentDockContainer(DocumentBaseContainer[] documents, eOrientation orientation)
        {
        }
    }

    public class DocumentBarContainer : DocumentBaseContainer
    {
        /// <summary>
        /// This stub ignores the bar and its size, whereas in DotNetBar the container holds that
        /// bar at that size.
        /// </summary>
        public DocumentBarContainer(Bar bar, int width, int height)
        {
        }
    }

    /// <summary>The panel a document tab shows; it can take the focus, which tells the caller the tab became active.</summary>
    public class PanelDockContainer : Panel
    {
        public PanelDockContainer()
        {
            SetStyle(ControlStyles.Selectable, true);
        }
    }

    public class DotNetBarManager : Component
    {
        public delegate void BarClosingEventHandler(object sender, BarClosingEventArgs e);
        public delegate void PopupOpenEventHandler(object sender, PopupOpenEventArgs e);

        private Form _parentForm;

        public DotNetBarManager()
        {
            AutoDispatchShortcuts = new ShortcutsCollection();
        }

        public DotNetBarManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public ShortcutsCollection AutoDispatchShortcuts { get; private set; }
        public DockSite BottomDockSite { get; set; }
        public DockSite FillDockSite { get; set; }
        public DockSite LeftDockSite { get; set; }
        public DockSite RightDockSite { get; set; }
        public DockSite TopDockSite { get; set; }
        public DockSite ToolbarBottomDockSite { get; set; }
        public DockSite ToolbarLeftDockSite { get; set; }
        public DockSite ToolbarRightDockSite { get; set; }
        public DockSite ToolbarTopDockSite { get; set; }
        public bool EnableFullSizeDock { get; set; }
        public string LicenseKey { get; set; }

        public Form ParentForm
        {
            get { return _parentForm; }
            set
            {
                _parentForm = value;
                Office2007RibbonForm ribbonForm = value as Office2007RibbonForm;
                if (ribbonForm != null)
                {
                    ribbonForm.Manager = this;
                }
            }
        }
        public eDotNetBarStyle Style { get; set; }
    }

    public delegate void DockTabClosingEventHandler(object sender, DockTabClosingEventArgs e);

    public class DockTabClosingEventArgs : EventArgs
    {
        public DockTabClosingEventArgs(DockContainerItem item, eEventSource source)
        {
            DockContainerItem = item;
            Source = source;
        }

        public DockContainerItem DockContainerItem { get; private set; }
        public eEventSource Source { get; private set; }
        public bool RemoveDockTab { get; set; }
        public bool Cancel { get; set; }
    }

    public class BarClosingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
