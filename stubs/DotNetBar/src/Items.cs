// Stand-in for DevComponents DotNetBar: the items (buttons, labels, text boxes, sliders, containers)
// built on Windows Forms. Each item is shown as one or more ToolStripItems made by its host.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A control or popup that shows items. It rebuilds its views when the item tree changes and
    /// hears about every click on an item below it.
    /// </summary>
    internal interface IItemHost
    {
        void ItemsChanged();
        void ItemClicked(BaseItem item);
    }

    public class BaseItem : Component
    {
        private string _text = "";
        private bool _visible = true;
        private bool _enabled = true;
        private bool _beginGroup;
        private string _tooltip;
        internal string SuperTooltipText;
        internal ToolStripItem View;
        internal IItemHost Host;

        public BaseItem()
        {
            SubItems = new SubItemsCollection(this);
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public bool GlobalItem { get; set; }
        public bool CanCustomize { get; set; }
        public BaseItem Parent { get; internal set; }
        public SubItemsCollection SubItems { get; private set; }

        public virtual string Text
        {
            get { return _text; }
            set { _text = value ?? ""; SyncView(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; SyncView(); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; SyncView(); }
        }

        public string Tooltip
        {
            get { return _tooltip; }
            set { _tooltip = value; SyncView(); }
        }

        public bool BeginGroup
        {
            get { return _beginGroup; }
            set { _beginGroup = value; StructureChanged(); }
        }

        public event EventHandler Click;
        public event EventHandler MouseEnter;

        /// <summary>Runs what a click on the item does: Click, then whatever the item adds.</summary>
        internal virtual void PerformClick()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }

        /// <summary>A click that came from the screen: the host hears of it after the handlers ran.</summary>
        internal void ViewClicked()
        {
            PerformClick();
            IItemHost host = FindHost();
            if (host != null)
            {
                host.ItemClicked(this);
            }
        }

        internal IItemHost FindHost()
        {
            BaseItem root = this;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            return root.Host;
        }

        internal void StructureChanged()
        {
            IItemHost host = FindHost();
            if (host != null)
            {
                host.ItemsChanged();
            }
        }

        /// <summary>The host rebuilds its views once the current event is over, so no view disposes itself.</summary>
        internal virtual void SubItemsChanged()
        {
            StructureChanged();
        }

        internal virtual void AddViews(ToolStripItemCollection target, bool menu)
        {
            ToolStripItem view = CreateView(menu);
            View = view;
            view.MouseEnter += delegate(object sender, EventArgs e)
            {
                if (MouseEnter != null)
                {
                    MouseEnter(this, e);
                }
            };
            SyncView();
            target.Add(view);
        }

        internal virtual ToolStripItem CreateView(bool menu)
        {
            return new ToolStripLabel();
        }

        internal void SyncView()
        {
            if (View != null && !View.IsDisposed)
            {
                ApplyView(View);
                RowStrip row = View.Owner as RowStrip;
                if (row != null)
                {
                    row.Refit();
                }
            }
        }

        internal virtual void ApplyView(ToolStripItem view)
        {
            if (!(view is ToolStripControlHost))
            {
                view.Text = Markup.Strip(Text);
            }
            view.Enabled = _enabled;
            view.Available = _visible;
            view.AutoToolTip = false;
            view.ToolTipText = SuperTooltipText ?? _tooltip;
        }

        internal static void BuildViews(ToolStripItemCollection target, IEnumerable items, bool menu)
        {
            foreach (BaseItem item in items)
            {
                if (item.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }
                item.AddViews(target, menu);
            }
        }

        /// <summary>
        /// Disposes views that are thrown away. Mono's tool strip hosts crash when the finalizer
        /// disposes them, so every view is disposed here.
        /// </summary>
        internal static void DisposeViews(ToolStripItemCollection views)
        {
            for (int i = views.Count - 1; i >= 0; i--)
            {
                ToolStripItem view = views[i];
                ToolStripDropDownItem dropDown = view as ToolStripDropDownItem;
                if (dropDown != null)
                {
                    DisposeViews(dropDown.DropDownItems);
                    dropDown.DropDown.Dispose();
                }
                views.RemoveAt(i);
                view.Dispose();
            }
        }

        /// <summary>Shows items as a menu at a screen point; the menu is disposed once it closes.</summary>
        internal static ItemDropDown ShowMenu(IEnumerable items, Point screenPoint, EventHandler closed)
        {
            ItemDropDown menu = new ItemDropDown();
            BuildViews(menu.Items, items, true);
            menu.Closed += delegate
            {
                if (closed != null)
                {
                    closed(menu, EventArgs.Empty);
                }
                menu.BeginInvoke((MethodInvoker)delegate
                {
                    DisposeViews(menu.Items);
                    menu.Dispose();
                });
            };
            menu.Show(screenPoint);
            return menu;
        }

        internal static void ApplyImage(ToolStripItem view, Image image, eImagePosition position, string text)
        {
            view.Image = image;
            view.ImageScaling = ToolStripItemImageScaling.None;
            if (image == null)
            {
                view.DisplayStyle = ToolStripItemDisplayStyle.Text;
            }
            else if (string.IsNullOrEmpty(text))
            {
                view.DisplayStyle = ToolStripItemDisplayStyle.Image;
            }
            else
            {
                view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
            switch (position)
            {
                case eImagePosition.Top: view.TextImageRelation = TextImageRelation.ImageAboveText; break;
                case eImagePosition.Bottom: view.TextImageRelation = TextImageRelation.TextAboveImage; break;
                case eImagePosition.Right: view.TextImageRelation = TextImageRelation.TextBeforeImage; break;
                default: view.TextImageRelation = TextImageRelation.ImageBeforeText; break;
            }
        }
    }

    /// <summary>
    /// The drop-down of an item's sub-items. Return in a text box of the menu goes to that text
    /// box's KeyDown; Mono's menu would otherwise take it.
    /// </summary>
    internal class ItemDropDown : ContextMenuStrip
    {
        public ItemDropDown()
        {
            ShowItemToolTips = true;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Return)
            {
                foreach (ToolStripItem item in Items)
                {
                    ToolStripControlHost host = item as ToolStripControlHost;
                    if (host != null && host.Control is TextBoxItem.InputBox && host.Control.Focused)
                    {
                        ((TextBoxItem.InputBox)host.Control).RaiseKeyDown(keyData);
                        return true;
                    }
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Mono keeps sending keys to a menu that code closed or disposed, which then fails;
        /// Escape lets the keyboard go first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                ProcessDialogKey(Keys.Escape);
            }
            base.Dispose(disposing);
        }
    }

    public class SubItemsCollection : CollectionBase
    {
        private readonly BaseItem _owner;

        internal SubItemsCollection(BaseItem owner)
        {
            _owner = owner;
        }

        public BaseItem this[int index]
        {
            get { return (BaseItem)List[index]; }
        }

        public int Add(BaseItem item)
        {
            return List.Add(item);
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
            {
                List.Add(item);
            }
        }

        public void Remove(BaseItem item)
        {
            List.Remove(item);
        }

        public bool Contains(BaseItem item)
        {
            return List.Contains(item);
        }

        public int IndexOf(BaseItem item)
        {
            return List.IndexOf(item);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((BaseItem)value).Parent = _owner;
            _owner.SubItemsChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((BaseItem)value).Parent = null;
            _owner.SubItemsChanged();
        }

        protected override void OnClear()
        {
            foreach (BaseItem item in InnerList)
            {
                item.Parent = null;
            }
        }

        protected override void OnClearComplete()
        {
            _owner.SubItemsChanged();
        }
    }

    public class ShortcutsCollection : CollectionBase
    {
        internal eShortcut this[int index]
        {
            get { return (eShortcut)List[index]; }
        }

        public void Add(eShortcut shortcut)
        {
            List.Add(shortcut);
        }

        public bool Contains(eShortcut shortcut)
        {
            return List.Contains(shortcut);
        }
    }

    public interface ICommandSource
    {
        Command Command { get; set; }
        object CommandParameter { get; set; }
    }

    /// <summary>Shared click action: Executed runs with the clicked item or control as sender.</summary>
    public class Command : Component
    {
        public Command()
        {
        }

        public Command(IContainer container)
        {
            container.Add(this);
        }

        public string Name { get; set; }

        public event EventHandler Executed;

        internal void Execute(ICommandSource source)
        {
            if (Executed != null)
            {
                Executed(source, EventArgs.Empty);
            }
        }
    }

    public class ButtonItem : BaseItem, ICommandSource
    {
        private bool _checked;
        private Image _image;
        private eImagePosition _imagePosition;
        private bool _fontItalic;
        private bool _expanded;
        private ToolStripDropDown _popup;

        public ButtonItem()
        {
            Shortcuts = new ShortcutsCollection();
        }

        public ButtonItem(string name, string text) : this()
        {
            Name = name;
            Text = text;
        }

        public bool AutoCheckOnClick { get; set; }
        public bool AutoExpandOnClick { get; set; }
        public bool AutoCollapseOnClick { get; set; }
        public string OptionGroup { get; set; }
        public Command Command { get; set; }
        public object CommandParameter { get; set; }
        public ShortcutsCollection Shortcuts { get; private set; }
        public eButtonStyle ButtonStyle { get; set; }
        public eButtonColor ColorTable { get; set; }
        public eHotTrackingStyle HotTrackingStyle { get; set; }
        public Size ImageFixedSize { get; set; }
        public int ImagePaddingHorizontal { get; set; }
        public int ImagePaddingVertical { get; set; }
        public string KeyTips { get; set; }
        public ePopupAnimation PopupAnimation { get; set; }
        public int PopupWidth { get; set; }
        public bool RibbonWordWrap { get; set; }
        public ShapeDescriptor Shape { get; set; }
        public int SubItemsExpandWidth { get; set; }
        public bool ShowSubItems { get; set; }

        public event EventHandler CheckedChanged;
        public event EventHandler ExpandChange;
        public event DotNetBarManager.PopupOpenEventHandler PopupOpen;
        public event EventHandler PopupClose;

        /// <summary>Checking an item of an option group unchecks the others of the group under the same parent.</summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }
                _checked = value;
                if (value && !string.IsNullOrEmpty(OptionGroup) && Parent != null)
                {
                    foreach (BaseItem sibling in Parent.SubItems)
                    {
                        ButtonItem other = sibling as ButtonItem;
                        if (other != null && other != this && other.OptionGroup == OptionGroup)
                        {
                            other.Checked = false;
                        }
                    }
                }
                SyncView();
                if (CheckedChanged != null)
                {
                    CheckedChanged(this, EventArgs.Empty);
                }
            }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; SyncView(); }
        }

        public eImagePosition ImagePosition
        {
            get { return _imagePosition; }
            set { _imagePosition = value; SyncView(); }
        }

        public bool FontItalic
        {
            get { return _fontItalic; }
            set { _fontItalic = value; SyncView(); }
        }

        /// <summary>True while the item's sub-items are dropped down; setting it opens or closes them.</summary>
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                if (value == _expanded)
                {
                    return;
                }
                ToolStripDropDownItem dropDown = LiveDropDown;
                if (value)
                {
                    if (dropDown != null && dropDown.Owner != null && dropDown.Owner.Visible)
                    {
                        dropDown.ShowDropDown();
                    }
                    else
                    {
                        Popup(Control.MousePosition);
                    }
                }
                else
                {
                    ClosePopup();
                }
            }
        }

        /// <summary>The open popup or drop-down of the sub-items, null while none is shown.</summary>
        public Control PopupControl
        {
            get
            {
                if (_popup != null)
                {
                    return _popup;
                }
                ToolStripDropDownItem dropDown = LiveDropDown;
                return dropDown != null && _expanded ? dropDown.DropDown : null;
            }
        }

        public void RaiseClick()
        {
            PerformClick();
        }

        internal override void PerformClick()
        {
            if (AutoCheckOnClick)
            {
                Checked = string.IsNullOrEmpty(OptionGroup) ? !_checked : true;
            }
            base.PerformClick();
            if (Command != null)
            {
                Command.Execute(this);
            }
        }

        /// <summary>Shows the sub-items as a menu at a screen point.</summary>
        public void Popup(Point screenPoint)
        {
            ClosePopup();
            OnDropDownOpening();
            _popup = ShowMenu(SubItems, screenPoint, delegate(object sender, EventArgs e)
            {
                if (_popup == sender)
                {
                    _popup = null;
                }
                OnDropDownClosed();
            });
        }

        public void ClosePopup()
        {
            if (_popup != null)
            {
                _popup.Close();
            }
            ToolStripDropDownItem dropDown = LiveDropDown;
            if (dropDown != null && dropDown.DropDown.Visible)
            {
                dropDown.HideDropDown();
            }
        }

        private ToolStripDropDownItem LiveDropDown
        {
            get { return View != null && !View.IsDisposed ? View as ToolStripDropDownItem : null; }
        }

        internal void OnDropDownOpening()
        {
            if (PopupOpen != null)
            {
                PopupOpen(this, new PopupOpenEventArgs());
            }
            _expanded = true;
            if (ExpandChange != null)
            {
                ExpandChange(this, EventArgs.Empty);
            }
        }

        internal void OnDropDownClosed()
        {
            _expanded = false;
            if (PopupClose != null)
            {
                PopupClose(this, EventArgs.Empty);
            }
            if (ExpandChange != null)
            {
                ExpandChange(this, EventArgs.Empty);
            }
        }

        internal override ToolStripItem CreateView(bool menu)
        {
            ToolStripItem view;
            if (menu)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.Click += delegate { ViewClicked(); };
                view = menuItem;
            }
            else if (SubItems.Count > 0 && !AutoExpandOnClick)
            {
                ToolStripSplitButton split = new ToolStripSplitButton();
                split.ButtonClick += delegate { ViewClicked(); };
                view = split;
            }
            else if (SubItems.Count > 0)
            {
                ToolStripDropDownButton button = new ToolStripDropDownButton();
                button.Click += delegate { ViewClicked(); };
                view = button;
            }
            else
            {
                ToolStripButton button = new ToolStripButton();
                button.Click += delegate { ViewClicked(); };
                view = button;
            }
            ToolStripDropDownItem dropDown = view as ToolStripDropDownItem;
            if (dropDown != null)
            {
                dropDown.DropDown = new ItemDropDown();
                BuildViews(dropDown.DropDownItems, SubItems, true);
                dropDown.DropDownOpening += delegate { OnDropDownOpening(); };
                dropDown.DropDownClosed += delegate { OnDropDownClosed(); };
            }
            return view;
        }

        internal override void ApplyView(ToolStripItem view)
        {
            base.ApplyView(view);
            ApplyImage(view, _image, _imagePosition, view.Text);
            ToolStripButton button = view as ToolStripButton;
            if (button != null)
            {
                button.Checked = _checked;
            }
            ToolStripMenuItem menuItem = view as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = _checked;
                if (Shortcuts.Count > 0)
                {
                    menuItem.ShortcutKeyDisplayString = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)Shortcuts[0]);
                }
            }
            if (_fontItalic)
            {
                view.Font = new Font(view.Font, FontStyle.Italic);
            }
        }
    }

    /// <summary>A tab of the ribbon; the checked tab is the selected one and its panel shows.</summary>
    public class RibbonTabItem : ButtonItem
    {
        public RibbonTabItem()
        {
            OptionGroup = "RibbonTabs";
            CheckedChanged += delegate
            {
                RibbonControl ribbon = FindHost() as RibbonControl;
                if (ribbon != null)
                {
                    ribbon.PerformLayout();
                }
            };
        }

        public RibbonPanel Panel { get; set; }
        public int PaddingHorizontal { get; set; }
    }

    public class Office2007StartButton : ButtonItem
    {
    }

    public class LabelItem : BaseItem
    {
        private Image _image;
        private Color _foreColor = Color.Empty;
        private Color _backColor = Color.Empty;
        private Font _font;
        private bool _stretch;
        private int _paddingLeft, _paddingRight, _paddingTop, _paddingBottom;

        public LabelItem()
        {
        }

        public LabelItem(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public eBorderSide BorderSide { get; set; }
        public eBorderType BorderType { get; set; }
        public Color SingleLineColor { get; set; }
        public eImagePosition ImagePosition { get; set; }
        public StringAlignment TextAlignment { get; set; }

        public Image Image
        {
            get { return _image; }
            set { _image = value; SyncView(); }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; SyncView(); }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; SyncView(); }
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; SyncView(); }
        }

        public bool Stretch
        {
            get { return _stretch; }
            set { _stretch = value; SyncView(); }
        }

        public int PaddingLeft { get { return _paddingLeft; } set { _paddingLeft = value; SyncView(); } }
        public int PaddingRight { get { return _paddingRight; } set { _paddingRight = value; SyncView(); } }
        public int PaddingTop { get { return _paddingTop; } set { _paddingTop = value; SyncView(); } }
        public int PaddingBottom { get { return _paddingBottom; } set { _paddingBottom = value; SyncView(); } }

        public void Refresh()
        {
            SyncView();
            if (View != null && !View.IsDisposed)
            {
                View.Invalidate();
            }
        }

        internal override ToolStripItem CreateView(bool menu)
        {
            ToolStripStatusLabel label = new ToolStripStatusLabel();
            label.Click += delegate { ViewClicked(); };
            return label;
        }

        internal override void ApplyView(ToolStripItem view)
        {
            base.ApplyView(view);
            ApplyImage(view, _image, ImagePosition, view.Text);
            view.Padding = new Padding(_paddingLeft, _paddingTop, _paddingRight, _paddingBottom);
            if (!_foreColor.IsEmpty)
            {
                view.ForeColor = _foreColor;
            }
            if (!_backColor.IsEmpty)
            {
                view.BackColor = _backColor;
            }
            if (_font != null)
            {
                view.Font = _font;
            }
            view.TextAlign = TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight
                : TextAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            ToolStripStatusLabel label = (ToolStripStatusLabel)view;
            label.Spring = _stretch;
            label.BorderSides = (ToolStripStatusLabelBorderSides)(int)BorderSide;
            label.BorderStyle = BorderType == eBorderType.Etched ? Border3DStyle.Etched : Border3DStyle.Flat;
        }
    }

    public class TextBoxItem : BaseItem
    {
        public delegate void TextChangedEventHandler(object sender);

        private string _controlText = "";
        private int _textBoxWidth = 64;
        private bool _settingText;
        private TextBox _box;

        public string Caption { get; set; }
        public string WatermarkText { get; set; }
        public Color WatermarkColor { get; set; }
        public int MaxLength { get; set; }
        public bool AlwaysShowCaption { get; set; }
        public bool FocusHighlightEnabled { get; set; }

        public event TextChangedEventHandler InputTextChanged;
        public event KeyEventHandler KeyDown;
        public event EventHandler LostFocus;

        public string ControlText
        {
            get { return _controlText; }
            set
            {
                _controlText = value ?? "";
                if (_box != null && !_box.IsDisposed)
                {
                    _settingText = true;
                    _box.Text = _controlText;
                    _settingText = false;
                }
            }
        }

        public int TextBoxWidth
        {
            get { return _textBoxWidth; }
            set { _textBoxWidth = value; SyncView(); }
        }

        internal override void AddViews(ToolStripItemCollection target, bool menu)
        {
            if (!string.IsNullOrEmpty(Caption))
            {
                target.Add(new ToolStripLabel(Caption));
            }
            base.AddViews(target, menu);
        }

        internal override ToolStripItem CreateView(bool menu)
        {
            InputBox box = new InputBox();
            _box = box;
            box.BorderStyle = BorderStyle.FixedSingle;
            box.Text = _controlText;
            if (MaxLength > 0)
            {
                box.MaxLength = MaxLength;
            }
            box.TextChanged += delegate
            {
                _controlText = box.Text;
                if (!_settingText && InputTextChanged != null)
                {
                    InputTextChanged(this);
                }
            };
            box.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (KeyDown != null)
                {
                    KeyDown(this, e);
                }
            };
            box.LostFocus += delegate(object sender, EventArgs e)
            {
                if (LostFocus != null)
                {
                    LostFocus(this, e);
                }
            };
            ToolStripControlHost host = new ToolStripControlHost(box);
            host.AutoSize = false;
            return host;
        }

        internal override void ApplyView(ToolStripItem view)
        {
            base.ApplyView(view);
            view.ToolTipText = SuperTooltipText ?? Tooltip ?? WatermarkText;
            view.Size = new Size(_textBoxWidth, _box.PreferredHeight);
        }

        /// <summary>A text box that hands Return to the item's KeyDown instead of the menu around it.</summary>
        internal class InputBox : TextBox
        {
            protected override bool IsInputKey(Keys keyData)
            {
                return keyData == Keys.Return || base.IsInputKey(keyData);
            }

            internal void RaiseKeyDown(Keys keyData)
            {
                OnKeyDown(new KeyEventArgs(keyData));
            }
        }
    }

    public class SliderItem : BaseItem
    {
        private int _value;
        private int _width = 100;
        private TrackBar _track;
        private ToolStripLabel _label;

        public int Step { get; set; }
        public int LabelWidth { get; set; }
        public Color TextColor { get; set; }
        public bool AutoCollapseOnClick { get; set; }

        public event EventHandler ValueChanged;

        public int Value
        {
            get { return _value; }
            set
            {
                value = Math.Max(0, Math.Min(100, value));
                if (value == _value)
                {
                    return;
                }
                _value = value;
                if (_track != null && !_track.IsDisposed)
                {
                    _track.Value = value;
                }
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; SyncView(); }
        }

        internal override void AddViews(ToolStripItemCollection target, bool menu)
        {
            _label = new ToolStripLabel(Text);
            target.Add(_label);
            base.AddViews(target, menu);
        }

        internal override ToolStripItem CreateView(bool menu)
        {
            TrackBar track = new TrackBar();
            track.AutoSize = false;
            track.Minimum = 0;
            track.Maximum = 100;
            track.TickStyle = TickStyle.None;
            track.SmallChange = Math.Max(1, Step);
            track.Value = _value;
            track.ValueChanged += delegate { Value = track.Value; };
            _track = track;
            ToolStripControlHost host = new ToolStripControlHost(track);
            host.AutoSize = false;
            return host;
        }

        internal override void ApplyView(ToolStripItem view)
        {
            base.ApplyView(view);
            view.Size = new Size(_width, 24);
            if (_label != null && !_label.IsDisposed)
            {
                _label.Text = Text;
                _label.Available = Visible;
            }
        }
    }

    public class ProgressBarItem : BaseItem
    {
        private int _value;

        public float ChunkGradientAngle { get; set; }
        public eMenuVisibility MenuVisibility { get; set; }
        public bool RecentlyUsed { get; set; }

        public int Value
        {
            get { return _value; }
            set
            {
                _value = Math.Max(0, Math.Min(100, value));
                ToolStripProgressBar bar = View as ToolStripProgressBar;
                if (bar != null && !bar.IsDisposed)
                {
                    bar.Value = _value;
                }
            }
        }

        internal override ToolStripItem CreateView(bool menu)
        {
            ToolStripProgressBar bar = new ToolStripProgressBar();
            bar.Value = _value;
            return bar;
        }
    }

    /// <summary>Groups items; on a tool strip or menu its items stand in its place.</summary>
    public class ItemContainer : BaseItem
    {
        public ItemContainer()
        {
            BackgroundStyle = new ElementStyle();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public eOrientation LayoutOrientation { get; set; }
        public int ItemSpacing { get; set; }
        public Size MinimumSize { get; set; }
        public bool ResizeItemsToFit { get; set; }
        public eHorizontalItemsAlignment HorizontalItemAlignment { get; set; }

        internal override void AddViews(ToolStripItemCollection target, bool menu)
        {
            BuildViews(target, SubItems, menu);
        }
    }

    public class GalleryContainer : ItemContainer
    {
        public Size DefaultSize { get; set; }
        public bool EnableGalleryPopup { get; set; }

        /// <summary>Every item of the gallery is always on screen, so there is nothing to scroll to.</summary>
        public void EnsureVisible(BaseItem item)
        {
        }
    }

    public class DockContainerItem : BaseItem
    {
        private Control _control;

        public Control Control
        {
            get { return _control; }
            set { _control = value; StructureChanged(); }
        }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; StructureChanged(); }
        }
    }

    public class ColorPickerDropDown : ButtonItem
    {
        private Color _selectedColor = Color.Black;

        public event EventHandler SelectedColorChanged;
        public event ColorPreviewEventHandler ColorPreview;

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
                if (SelectedColorChanged != null)
                {
                    SelectedColorChanged(this, EventArgs.Empty);
                }
            }
        }

        internal override ToolStripItem CreateView(bool menu)
        {
            ToolStripDropDownItem view = menu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            view.Click += delegate { ViewClicked(); };
            ColorPalette palette = new ColorPalette();
            palette.Preview += delegate(Color color)
            {
                if (ColorPreview != null)
                {
                    ColorPreview(this, new ColorPreviewEventArgs(color));
                }
            };
            palette.Picked += delegate(Color color) { SelectedColor = color; };
            view.DropDown = palette;
            view.DropDownOpening += delegate { OnDropDownOpening(); };
            view.DropDownClosed += delegate { OnDropDownClosed(); };
            return view;
        }
    }

    public delegate void ColorPreviewEventHandler(object sender, ColorPreviewEventArgs e);

    public class ColorPreviewEventArgs : EventArgs
    {
        public ColorPreviewEventArgs(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }

    public class PopupOpenEventArgs : EventArgs
    {
    }

    public class CheckBoxChangeEventArgs : EventArgs
    {
    }
}
