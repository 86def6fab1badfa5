/*
 * Draws a list of SmartIcons and turns pointer positions and clicks passed in from outside into
 * hover, tooltip and click events. OnPaint first draws every background and then every icon into
 * an off-screen bitmap, and copies it to the screen clipped to the bounds of icons that have an
 * Icon. SetMousePosition gives perimeter icons priority: they open a popup menu, not a tooltip.
 * timerHideMenu closes that menu one second after the pointer leaves every icon, unless the
 * pointer enters a part of the menu first. The Settings and Delete items raise events with the
 * layer and shape uid recorded when the menu opened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Properties;

namespace BrameRo.Controls
{
    public partial class SmartIconsContainer : BrameRo.Utilities.Controls.TransparentControl
    {
        public event SmartIconEventHandler SmartIcon_OnClick;
        public event SmartIconEventHandler SmartIcon_HoverIn;
        public event SmartIconEventHandler SmartIcon_HoverOut;
        /// <summary>
        /// Both are raised with _perimeterLayer and _perimeterShapeUid as they stood when the
        /// perimeter menu last popped up.
        /// </summary>
        public event stringIntEventHandler PerimeterSettings;
        public event stringIntEventHandler PerimeterDelete;

        private List<SmartIcon> _icons;
        private SmartIcon _hoveringIcon;
        private ToolTip _toolTip = new System.Windows.Forms.ToolTip();
        /// <summary>
        /// Set from the perimeter icon whose menu popped up; the layer's initial value is only used
        /// if Settings or Delete fire before any popup.
        /// </summary>
        private int _perimeterShapeUid;
        private string _perimeterLayer = "_AlertPerimeters";
        /// <summary>
        /// When not null, OnPaint draws this path on top of the icons, with clipping reset so it
        /// can cover the whole control.
        /// </summary>
        private PathGeometry _selectedPath;



        public SmartIconsContainer()
        {
            InitializeComponent();
            _icons = new List<SmartIcon>();
            _toolTip.UseAnimation = false;
            _toolTip.UseFading = false;
        }

        public SmartIcon HoveringIcon
        {
            get
            {
                return _hoveringIcon;
            }
            set
            {
                _hoveringIcon = value;
            }
        }

        public PathGeometry SelectedPath
        {
            get
            {
                return _selectedPath;
            }
            set
            {
                _selectedPath = value;
            }
        }

        /// <summary>
        /// The setter swaps the list reference that OnPaint, the animation tick and
        /// SetMousePosition iterate, so later edits to the old list no longer show.
        /// </summary>
        public List<SmartIcon> Icons
        {
            get
            {
                return _icons;
            }
            set
            {
                _icons = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap LabelBitmap = null;
            Graphics LabelGraphics = null;

            try
            {
                // One pixel larger than the control in each direction; if the bitmap or its
                // Graphics cannot be created, the error is logged and nothing is painted this
                // time.
                LabelBitmap = new Bitmap(Width + 1, Height + 1);
                LabelGraphics = System.Drawing.Graphics.FromImage(LabelBitmap);
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Unable to load background image for icon painting.", ex));
                ErrorUtility.LogStatus("Error rendering icons. Your system may not have enough memory.");
                if (LabelGraphics != null)
                {
                    LabelGraphics.Dispose();
                }
                if (LabelBitmap != null)
                {
                    LabelBitmap.Dispose();
                }
                return;
            }
            //Draw background of labels
            foreach (SmartIcon l in _icons)
            {
                if (l.BackgroundImage != null)
                {
                    LabelGraphics.DrawImage(l.BackgroundImage, l.Bounds);
                }
            }
            //Draw icons
            e.Graphics.SetClip(new Rectangle());
            // The screen clip starts as an empty rectangle and grows by each drawn icon's bounds,
            // so a background belonging to an entry with no Icon is drawn into the bitmap but
            // never reaches the screen.
            foreach (SmartIcon l in _icons)
            {
                if (l.Icon != null)
                {
                    LabelGraphics.DrawImage(l.Icon, l.Bounds);
                    e.Graphics.SetClip(l.Bounds, System.Drawing.Drawing2D.CombineMode.Union);
                }
            }
            //Draw to screen
            e.Graphics.DrawImage(LabelBitmap, 0, 0, Bounds, System.Drawing.GraphicsUnit.Pixel);

            if (_selectedPath != null)
            {
                e.Graphics.ResetClip();
                GraphicsUtility.DrawPathGeometry(e.Graphics, _selectedPath.CenterPtg, _selectedPath.EndPtg,
                    _selectedPath.StartColor, _selectedPath.EndColor);
            }
            // Both objects are created per paint and are released here once the bitmap has been
            // copied.
            LabelGraphics.Dispose();
            LabelBitmap.Dispose();
        }

        /// <summary>
        /// Frames advance only while the parent is a Map that is neither dragging nor zooming; each
        /// advance repaints just that icon's bounds.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (Parent == null || !(Parent is Map) ||
                (Parent as Map).IsDragging || (Parent as Map).IsZooming)
            {
                return;
            }
            foreach (SmartIcon l in _icons)
            {
                if (l.AnimatedIcon != null)
                {
                    l.Icon = l.AnimatedIcon.GetNextFrame();
                    Invalidate(l.Bounds);
                }
            }
        }

        /// <summary>
        /// Attached to the popup each time SetMousePosition opens the perimeter menu.
        /// </summary>
        private void menuPerimeter_PopupControl_MouseEnter(object sender, EventArgs e)
        {
            _toolTip.RemoveAll();
        }

        /// <summary>
        /// Expects screen coordinates. Perimeter icons are tested first, so one that overlaps a
        /// normal icon wins, and that branch returns before the hover-out logic. Its menu opens
        /// only when no popup is already shown and the icon differs from the current hover. The
        /// menu opens at the icon's bottom-right corner: for Left 100, Top 50, Width 16, Height 16
        /// that is client point (116, 66), converted to screen.
        /// </summary>
        public void SetMousePosition(System.Drawing.Point ptg)
        {

            Point mouse = PointToClient(ptg);
            bool found = false;

            foreach (SmartIcon l in _icons)
            {
                if (l.IsPerimeter)
                {
                    Rectangle b = l.Bounds;
                    if (b.Contains(mouse))
                    {
                        found = true;
                        if (_hoveringIcon != l && menuPerimeter.PopupControl == null)
                        {
                            _hoveringIcon = l;
                            if (!Parent.Focused)
                            {
                                Parent.Focus();
                            }
                            perimeterLabel.Text = " " + l.Tooltip;
                            Point screenPoint = PointToScreen(new Point(l.Left + l.Width, l.Top + l.Height));
                            _perimeterShapeUid = l.ShapeUid;
                            _perimeterLayer = l.Source;
                            menuPerimeter.Popup(screenPoint);
                            menuPerimeter.PopupControl.MouseEnter += new EventHandler(menuPerimeter_PopupControl_MouseEnter);
                        }
                        return;
                    }
                }
            }

            // Only the first icon in list order that contains the point is handled.
            foreach (SmartIcon l in _icons)
            {
                Rectangle rect = l.Bounds;
                if (rect.Contains(mouse))
                {
                    found = true;
                    if (_hoveringIcon != l)
                    {
                        _hoveringIcon = l;
                        if (!Parent.Focused)
                        {
                            Parent.Focus();
                        }
                        if (l.Selectable)
                        {
                            this.Cursor = System.Windows.Forms.Cursors.Hand;
                        }
                        if (l.Tooltip != "")
                        {
                            _toolTip.ToolTipTitle = l.Title;
                            // Shown relative to Parent at the icon's right edge, 30 pixels above
                            // its top, for 10000 ms; "<br>" becomes a line break.
                            _toolTip.Show(l.Tooltip.Replace("<br>", "\r\n"), Parent, l.Bounds.Right, (l.Bounds.Top - 30), 10000);
                            // HoverIn is raised only for icons with a non-empty tooltip.
                            if (SmartIcon_HoverIn != null)
                            {
                                SmartIcon_HoverIn(l);
                            }
                        }
                    }
                    break;
                }
            }
            // HoverOut fires once for the icon that was hovered, since _hoveringIcon is cleared
            // right after; the hide timer then starts its one-second countdown.
            if (found == false)
            {
                if (SmartIcon_HoverOut != null && _hoveringIcon != null)
                {
                    SmartIcon_HoverOut(_hoveringIcon);
                } 
                _hoveringIcon = null;
                _toolTip.Hide(Parent);
                timerHideMenu.Start();
            }
        }

        /// <summary>
        /// Reports the icon found by the last SetMousePosition call; does nothing while no icon is
        /// hovered.
        /// </summary>
        public void SetMouseClick()
        {
            if (_hoveringIcon != null && SmartIcon_OnClick != null)
            {
                SmartIcon_OnClick(_hoveringIcon);
            }
        }

        /// <summary>
        /// Works as a one-shot timer: it stops itself before closing the menu.
        /// </summary>
        private void timerHideMenu_Tick(object sender, EventArgs e)
        {
            timerHideMenu.Stop();
            menuPerimeter.ClosePopup();
        }

        /// <summary>
        /// The same stop is wired to the bar, the menu, the label and both buttons, so the menu
        /// stays open while the pointer is over any of them.
        /// </summary>
        private void menuPerimeter_MouseEnter(object sender, EventArgs e)
        {
            timerHideMenu.Stop();
        }

        private void contextMenuBar_MouseEnter(object sender, EventArgs e)
        {
            timerHideMenu.Stop();
        }

        private void perimeterLabel_MouseEnter(object sender, EventArgs e)
        {
            timerHideMenu.Stop();
        }

        private void perimeterSettingsButton_MouseEnter(object sender, EventArgs e)
        {
            timerHideMenu.Stop();
        }

        private void perimeterDeleteButton_MouseEnter(object sender, EventArgs e)
        {
            timerHideMenu.Stop();
        }

        /// <summary>
        /// Settings and Delete both pass the stored layer and shape uid; neither checks that a
        /// popup was ever opened.
        /// </summary>
        private void perimeterSettingsButton_Click(object sender, EventArgs e)
        {
            if (PerimeterSettings != null)
            {
                PerimeterSettings(_perimeterLayer, _perimeterShapeUid);
            }
        }

        private void perimeterDeleteButton_Click(object sender, EventArgs e)
        {
            if (PerimeterDelete != null)
            {
                PerimeterDelete(_perimeterLayer, _perimeterShapeUid);
            }
        }
    }
}
