/*
 * A borderless floating panel, owned by a Main window, that hosts DialogBase children. The user
 * can drag it, resize it from its edges, snap it to the owner's client area and keep it docked
 * there. Mouse events from the form, and from children wired by SetChildControlEvents, drive one
 * state machine: a press records the starting geometry, a move either picks a resize mode from the
 * pointer's nearness to an edge or applies a move or resize with 20-pixel snapping, and a release
 * recomputes the dock flags. SetOwner must run before docking, dragging or releasing, because
 * those paths cast Owner to Main. Owner move and resize events then keep docked edges in place,
 * and user close requests only hide the form.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AxTatukGIS_DK;
using BrameRo.Controls;
using BrameRo.Controls.Dialog;
using BrameRo.Net;
using BrameRo.Properties;
using BrameRo.Utilities;

#endregion

namespace BrameRo.Forms
{
	public class DialogForm : Form
	{
		#region Properties

		/// <summary>
		/// Flags for the owner client edges the form is held against. The Dock setter sets them,
		/// and every mouse release recomputes them. ReshapeDialogForm and Owner_LocationChanged
		/// move the form only when this is not None.
		/// </summary>
		private DockPosition _dock;
		/// <summary>
		/// Gap in pixels kept between a docked edge and the matching owner client edge.
		/// </summary>
		private int _dockInset;
		/// <summary>
		/// The form only stores these references; setting one raises the matching ReferenceChanged
		/// event.
		/// </summary>
		private AxXGIS_ViewerWnd _gis;
		private Map _map;
		private DownloadManager _dlm;
		/// <summary>
		/// Opacity bounds on the 0 to 1 scale used by Form.Opacity; DialogForm_SetFormOpacity
		/// clamps child requests into this range.
		/// </summary>
		private double _minOpacity;
		private double _maxOpacity;

		#endregion

		#region Windows.Forms

		private IContainer components;

		/// <summary>
		/// Corner radius passed to the rounded background fill; the 5-pixel resize hit zone in
		/// MouseMove is a separate literal.
		/// </summary>
		private int _cornerWidth;
		/// <summary>
		/// Last known owner client edges. ReshapeDialogForm and Owner_LocationChanged subtract
		/// these from the current values to learn how far the owner's client area moved, then
		/// refresh them.
		/// </summary>
		private int mainOrigLeft;
		private int mainOrigTop;
		private int mainOrigRight;
		private int mainOrigBottom;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);

			// Removes the handlers SetOwner attached, so the owner no longer refers to this form
			// after disposal.
			if (Owner != null)
			{
				Owner.LocationChanged -= Owner_LocationChanged;
				Owner.SizeChanged -= Owner_SizeChanged;
				if (Owner is Main)
					(Owner as Main).ClientAreaSizeChanged -=
						new EmptyEventHandler(DialogForm_ClientAreaSizeChanged);
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// DialogForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoValidate = AutoValidate.EnablePreventFocusChange;
			BackColor = Color.Fuchsia;
			ClientSize = new Size(211, 297);
			DoubleBuffered = true;
			FormBorderStyle = FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "DialogForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			TransparencyKey = Color.Fuchsia;
			MouseUp += new MouseEventHandler(DialogForm_MouseUp);
			MouseDown += new MouseEventHandler(DialogForm_MouseDown);
			FormClosing += new FormClosingEventHandler(DialogForm_FormClosing);
			MouseMove += new MouseEventHandler(DialogForm_MouseMove);
			ResumeLayout(false);
		}

		#endregion

		#region Constructor

		public DialogForm()
		{
			_cornerWidth = 5;
			_dock = DockPosition.None;
			_dockInset = 4;
			// None makes a press-and-drag in the middle of the form move it rather than resize it.
			sizeDialog = SizeDirection.None;

			InitializeComponent();
		}

		/// <summary>
		/// The owner must be a Main, because the (owner as Main) casts here and in later handlers
		/// are not null-checked. The client left and top are recorded as the baseline for later
		/// displacement deltas.
		/// </summary>
		public void SetOwner(Form owner)
		{
			Owner = owner;
			Owner.LocationChanged += new EventHandler(Owner_LocationChanged);
			Owner.SizeChanged += new EventHandler(Owner_SizeChanged);
			(owner as Main).ClientAreaSizeChanged +=
				new EmptyEventHandler(DialogForm_ClientAreaSizeChanged);
			mainOrigLeft = (owner as Main).ClientLeft;
			mainOrigTop = (owner as Main).ClientTop;
		}

		/// <summary>
		/// Changes in the owner's client area and in the owner's size both re-fit a docked form in
		/// the same way.
		/// </summary>
		private void DialogForm_ClientAreaSizeChanged()
		{
			ReshapeDialogForm();
		}

		private void Owner_SizeChanged(object sender, EventArgs e)
		{
			ReshapeDialogForm();
		}

		/// <summary>
		/// For each axis, a form docked to both opposite edges is stretched between them. One
		/// docked to the far edge (bottom or right) is re-anchored to it. One docked to the near
		/// edge only follows that edge's displacement since the last baseline. Example: ClientTop
		/// 30, ClientBottom 630 and inset 4 with Top|Bottom give Height 592 and Top 34.
		/// </summary>
		private void ReshapeDialogForm()
		{
			if (_dock != DockPosition.None)
			{
				// Handle sizing and position
				if ((_dock & DockPosition.Top) == DockPosition.Top &&
				    (_dock & DockPosition.Bottom) == DockPosition.Bottom)
				{
					Height = (Owner as Main).ClientBottom -
					         (Owner as Main).ClientTop - 2 * _dockInset;
					Top = (Owner as Main).ClientTop + _dockInset;
				}
				else if ((_dock & DockPosition.Top) == DockPosition.Top)
				{
					Top += (Owner as Main).ClientTop - mainOrigTop;
				}
				else if ((_dock & DockPosition.Bottom) == DockPosition.Bottom)
				{
					Top = (Owner as Main).ClientBottom - Height - _dockInset;
				}

				if ((_dock & DockPosition.Left) == DockPosition.Left &&
				    (_dock & DockPosition.Right) == DockPosition.Right)
				{
					Width = (Owner as Main).ClientRight -
					        (Owner as Main).ClientLeft - 2 * _dockInset;
					Left = (Owner as Main).ClientLeft + _dockInset;
				}
				else if ((_dock & DockPosition.Left) == DockPosition.Left)
				{
					Left += (Owner as Main).ClientLeft - mainOrigLeft;
				}
				else if ((_dock & DockPosition.Right) == DockPosition.Right)
				{
					Left = (Owner as Main).ClientRight - Width - _dockInset;
				}
			}

			// Baselines are refreshed even when undocked, so the next delta measures only movement
			// after this point.
			mainOrigBottom = (Owner as Main).ClientBottom;
			mainOrigRight = (Owner as Main).ClientRight;
			mainOrigLeft = (Owner as Main).ClientLeft;
			mainOrigTop = (Owner as Main).ClientTop;
		}

		/// <summary>
		/// Shifts a docked form by the owner's client-area displacement. For example, ClientLeft
		/// going from 100 to 150 adds 50 to Left. An undocked form stays where it is on screen.
		/// </summary>
		private void Owner_LocationChanged(object sender, EventArgs e)
		{
			if (_dock != DockPosition.None)
			{
				Left += (Owner as Main).ClientLeft - mainOrigLeft;
				Top += (Owner as Main).ClientTop - mainOrigTop;
			}

			mainOrigLeft = (Owner as Main).ClientLeft;
			mainOrigTop = (Owner as Main).ClientTop;
		}

		/// <summary>
		/// Derived forms call this after adding their DialogBase children. Drags on those children
		/// then feed the same move and resize logic, their opacity requests are clamped, and their
		/// close buttons hide the form. Only direct children are wired, and each call adds another
		/// set of handlers.
		/// </summary>
		protected void SetChildControlEvents()
		{
			foreach (Control c in Controls)
			{
				if (c is DialogBase)
				{
					c.MouseDown += new MouseEventHandler(DialogForm_MouseDown);
					c.MouseMove += new MouseEventHandler(DialogForm_MouseMove);
					c.MouseUp += new MouseEventHandler(DialogForm_MouseUp);

					(c as DialogBase).SetFormOpacity +=
						new DialogBase.OpacityEventHandler(DialogForm_SetFormOpacity);
					(c as DialogBase).CloseButtonClicked +=
						new EmptyEventHandler(DialogForm_CloseButtonClicked);
				}
			}
		}

		/// <summary>
		/// Hides rather than closes, so the form and its event wiring survive for the next
		/// ShowFade.
		/// </summary>
		private void DialogForm_CloseButtonClicked()
		{
			Hide();
		}

		#region Change Opacity events

		/// <summary>
		/// Converts the child's 0-255 value to 0-1 and clamps it. Example with MinOpacity 0.3 and
		/// MaxOpacity 0.9: 200 gives 200/255 ≈ 0.784, which is kept, while 250 gives 0.98, which is
		/// lowered to 0.9.
		/// </summary>
		protected virtual void DialogForm_SetFormOpacity(int opacity)
		{
			//desired opacity
			if (opacity / 255.0 < _minOpacity)
			{
				Opacity = _minOpacity;
			}
			else if (opacity / 255.0 > _maxOpacity)
			{
				Opacity = _maxOpacity;
			}
			else
			{
				Opacity = opacity / 255.0;
			}
		}

		#endregion

		#endregion

		#region Properties

		#region Animate Dialog

		/// <summary>
		/// Visibility is set first so the children's fade-in is shown. CloseFade does not change
		/// Visible itself; it only asks each child to fade out.
		/// </summary>
		public void ShowFade()
		{
			Visible = true;

			foreach (Control c in Controls)
			{
				if (c is DialogBase) (c as DialogBase).FadeIn();
			}
		}

		public void CloseFade()
		{
			foreach (Control c in Controls)
			{
				if (c is DialogBase) (c as DialogBase).FadeOut();
			}
		}

		#endregion

		#region Dialog Properties

		public DockPosition Dock
		{
			get { return _dock; }
			// Positions the form at once for the chosen combination, using the owner's client
			// edges and the inset; Width is never changed here. The three-edge cases also stretch
			// Height: Top becomes ClientTop + inset, so Height equals the client height minus
			// twice the inset. Left|Right moves nothing, and unlisted values such as Top|Bottom
			// are only stored.
			set
			{
				_dock = value;

				switch (_dock)
				{
					case DockPosition.Left | DockPosition.Top | DockPosition.Bottom:
						Left = (Owner as Main).ClientLeft + _dockInset;
						Top = (Owner as Main).ClientTop + _dockInset;
						Height = (Owner as Main).ClientBottom - Top - _dockInset;
						break;
					case DockPosition.Top | DockPosition.Right | DockPosition.Bottom:
						Left = (Owner as Main).ClientRight - Width - _dockInset;
						Top = (Owner as Main).ClientTop + _dockInset;
						Height = (Owner as Main).ClientBottom - Top - _dockInset;
						break;
					case DockPosition.Left | DockPosition.Top:
						Left = (Owner as Main).ClientLeft + _dockInset;
						Top = (Owner as Main).ClientTop + _dockInset;
						break;
					case DockPosition.Top | DockPosition.Right:
						Left = (Owner as Main).ClientRight - Width - _dockInset;
						Top = (Owner as Main).ClientTop + _dockInset;
						break;
					case DockPosition.Left | DockPosition.Bottom:
						Left = (Owner as Main).ClientLeft + _dockInset;
						Top = (Owner as Main).ClientBottom - Height - _dockInset;
						break;
					case DockPosition.Right | DockPosition.Bottom:
						Left = (Owner as Main).ClientRight - Width - _dockInset;
						Top = (Owner as Main).ClientBottom - Height - _dockInset;
						break;
					case DockPosition.Top:
						Top = (Owner as Main).ClientTop + _dockInset;
						break;
					case DockPosition.Bottom:
						Top = (Owner as Main).ClientBottom - Height - _dockInset;
						break;
					case DockPosition.Left:
						Left = (Owner as Main).ClientLeft + _dockInset;
						break;
					case DockPosition.Right:
						Left = (Owner as Main).ClientRight - Width - _dockInset;
						break;
					case DockPosition.Left | DockPosition.Right:
						break;
				}
			}
		}

		public int CornerWidth
		{
			get { return _cornerWidth; }
			set { _cornerWidth = value; }
		}

		#endregion

		#region GIS and Map Properties

		/// <summary>
		/// Raised synchronously after the field is assigned, on every assignment, including one
		/// that repeats the same reference.
		/// </summary>
		public event EmptyEventHandler GIS_ReferenceChanged;

		public AxXGIS_ViewerWnd GIS
		{
			get { return _gis; }
			set
			{
				_gis = value;
				if (GIS_ReferenceChanged != null)
					GIS_ReferenceChanged();
			}
		}

		public event EmptyEventHandler Map_ReferenceChanged;

		public Map Map
		{
			get { return _map; }
			set
			{
				_map = value;
				if (Map_ReferenceChanged != null)
					Map_ReferenceChanged();
			}
		}

		public event EmptyEventHandler DLM_ReferenceChanged;

		public DownloadManager DLM
		{
			get { return _dlm; }
			set
			{
				_dlm = value;
				if (DLM_ReferenceChanged != null)
					DLM_ReferenceChanged();
			}
		}

		#endregion

		#region Opacity Limits

		public double MinOpacity
		{
			get { return _minOpacity; }
			// Clamped below at 0 and pushed to each current DialogBase child as a 0-255 hover
			// value. For example, 0.5 gives Math.Round(127.5) = 128. Children added afterwards do
			// not receive it.
			set
			{
				_minOpacity = Math.Max(value, 0);
				foreach (Control c in Controls)
				{
					if (c is DialogBase) (c as DialogBase).HoverOpacityMin =
					  (int)Math.Round(_minOpacity * 255.0, 0);
				}
			}
		}

		public double MaxOpacity
		{
			get { return _maxOpacity; }
			// Clamped above at 1 and pushed to children as a 0-255 value, so 1 becomes 255.
			set
			{
				_maxOpacity = Math.Min(value, 1);
				foreach (Control c in Controls)
				{
					if (c is DialogBase) (c as DialogBase).HoverOpacityMax =
					  (int)Math.Round(_maxOpacity * 255.0, 0);
				}
			}
		}

		#endregion

		#endregion

		#region Painting

		/// <summary>
		/// Draws the rounded dialog background
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// The base call paints the fuchsia BackColor, which TransparencyKey renders
			// see-through. Pixels outside the rounded fill therefore stay transparent, and that is
			// what shapes the form.
			base.OnPaintBackground(e);

			//Drawing the background
			Rectangle bgrect = new Rectangle(0, 0, Width - 0, Height - 0);

			GraphicsUtility.FillRoundedRectangle(e.Graphics, bgrect,
			          Settings.Default.DialogContainerColor,
			          Settings.Default.DialogContainerColor, 0,
			          _cornerWidth, CornerAdjust.BottomLeft | CornerAdjust.BottomRight);
		}

		#endregion

		#region Resizing the form

		/// <summary>
		/// True between a press and its release. The orig fields below hold the pointer and form
		/// bounds captured at the press; the pointer position is in the coordinates of whichever
		/// control raised the event.
		/// </summary>
		private bool mouseDown;
		private SizeDirection sizeDialog;
		private int origX;
		private int origY;
		private int origWidth;
		private int origHeight;
		private int origRight;
		private int origBottom;
		private int origTop;
		private int origLeft;

		private void DialogForm_MouseDown(object sender, MouseEventArgs e)
		{
			mouseDown = true;
			origX = e.X;
			origY = e.Y;
			origLeft = Left;
			origTop = Top;
			origRight = Right;
			origBottom = Bottom;
			origWidth = Width;
			origHeight = Height;
		}

		/// <summary>
		/// Right and bottom resizing use the captured size plus the total pointer offset since the
		/// press. Left and top resizing move the edge by the offset and subtract it from the
		/// current size on each event. They can do this because moving the edge also moves the form
		/// under the pointer. Example: pressed at X=2, the pointer reaches X=10, so Left grows by 8
		/// and Width shrinks by 8, putting the pointer back at X=2 relative to the form.
		/// </summary>
		private void DialogForm_MouseMove(object sender, MouseEventArgs e)
		{
			if (mouseDown && sizeDialog == SizeDirection.SizeWE)
			{
				if (!SnapRightWhileSizing(e))
					Width = origWidth + (e.X - origX);
			}
			else if (mouseDown && sizeDialog == SizeDirection.SizeEW)
			{
				if (!SnapLeftWhileSizing(e))
				{
					Left = Left + (e.X - origX);
					Width = Width - (e.X - origX);
				}
			}
			else if (mouseDown && sizeDialog == SizeDirection.SizeNS)
			{
				if (!SnapTopWhileResizing(e))
				{
					Top = Top + (e.Y - origY);
					Height = Height - (e.Y - origY);
				}
			}
			else if (mouseDown && sizeDialog == SizeDirection.SizeSN)
			{
				if (!SnapBottomWhileResizing(e))
				{
					Height = origHeight + (e.Y - origY);
				}
			}
			else if (mouseDown && sizeDialog == SizeDirection.SizeNWSE)
			{
				// The width changes only when the right edge did not snap, and the height only
				// when the bottom edge did not snap.
				if (!SnapRightWhileSizing(e))
					Width = origWidth + (e.X - origX);
				if (!SnapBottomWhileResizing(e))
					Height = origHeight + (e.Y - origY);
			}
			else if (mouseDown && sizeDialog == SizeDirection.SizeSWNE)
			{
				if (!SnapRightWhileSizing(e))
					Width = origWidth + (e.X - origX);
				if (!SnapTopWhileResizing(e))
				{
					Top = Top + (e.Y - origY);
					Height = Height - (e.Y - origY);
				}
			}
			else if (mouseDown && sizeDialog == SizeDirection.SizeNESW)
			{
				if (!SnapLeftWhileSizing(e))
				{
					Left = Left + (e.X - origX);
					Width = Width - (e.X - origX);
				}
				if (!SnapBottomWhileResizing(e))
					Height = origHeight + (e.Y - origY);
			}
			else if (mouseDown && sizeDialog == SizeDirection.SizeSENW)
			{
				if (!SnapLeftWhileSizing(e))
				{
					Left = Left + (e.X - origX);
					Width = Width - (e.X - origX);
				}
				if (!SnapTopWhileResizing(e))
				{
					Top = Top + (e.Y - origY);
					Height = Height - (e.Y - origY);
				}
			}
			else if (mouseDown && sizeDialog == SizeDirection.None)
			{
				// Each axis snaps on its own. The left check runs before the right and the top
				// before the bottom. A snapped axis ignores the drag offset for that event.
				if (!SnapLeft(e) && !SnapRight(e))
				{
					Left += e.X - origX;
				}
				if (!SnapTop(e) && !SnapBottom(e))
				{
					Top += e.Y - origY;
				}
			}
			else
			{
				// With no button held, the pointer position chooses the mode. Corners within 5
				// pixels are tested before single edges, so they take priority. Anywhere else
				// resets the mode to None, which a later press treats as a move.
				if (e.X > Width - 5 && e.Y > Height - 5)
				{
					Cursor = Cursors.SizeNWSE;
					sizeDialog = SizeDirection.SizeNWSE;
				}
				else if (e.X < 5 && e.Y < 5)
				{
					Cursor = Cursors.SizeNWSE;
					sizeDialog = SizeDirection.SizeSENW;
				}
				else if (e.X > Width - 5 && e.Y < 5)
				{
					Cursor = Cursors.SizeNESW;
					sizeDialog = SizeDirection.SizeSWNE;
				}
				else if (e.Y > Height - 5 && e.X < 5)
				{
					Cursor = Cursors.SizeNESW;
					sizeDialog = SizeDirection.SizeNESW;
				}
				else if (e.X < 5)
				{
					Cursor = Cursors.SizeWE;
					sizeDialog = SizeDirection.SizeEW;
				}
				else if (e.X > Width - 5)
				{
					Cursor = Cursors.SizeWE;
					sizeDialog = SizeDirection.SizeWE;
				}
				else if (e.Y < 5)
				{
					Cursor = Cursors.SizeNS;
					sizeDialog = SizeDirection.SizeNS;
				}
				else if (e.Y > Height - 5)
				{
					Cursor = Cursors.SizeNS;
					sizeDialog = SizeDirection.SizeSN;
				}
				else 
					sizeDialog = SizeDirection.None;
			}
		}

		/// <summary>
		/// Used when dragging the left border to the right
		/// </summary>
		private bool SnapLeftWhileSizing(MouseEventArgs e)
		{
			// A projected left edge within 19 pixels either side of the owner's ClientLeft is
			// pinned to ClientLeft + inset. The width is recomputed so the right edge stays at its
			// position from the press. Example: ClientLeft 100 and a projected left of 110 give
			// Left 104 and Width origRight − 104.
			int destLeft = Left + (e.X - origX);

			if ((destLeft - (Owner as Main).ClientLeft < 20) &&
			    (destLeft - (Owner as Main).ClientLeft > -20))
			{
				//left
				Left = (Owner as Main).ClientLeft + _dockInset;

				//right
				int newWidth = origRight - Left;
				if (Width != newWidth)
				{
					Width = newWidth;
					Invalidate(true);
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Used when dragging the right border to the left
		/// </summary>
		private bool SnapRightWhileSizing(MouseEventArgs e)
		{
			// The projection starts from the right edge captured at the press. On a snap the width
			// is set so the right edge lands at ClientRight − inset with the left edge at
			// origLeft; Left itself is not touched.
			int destRight = origRight + (e.X - origX);

			if (((Owner as Main).ClientRight - destRight < 20) &&
			    ((Owner as Main).ClientRight - destRight > -20))
			{
				//right
				int newWidth = (Owner as Main).ClientRight - _dockInset - origLeft;
				if (Width != newWidth)
				{
					Width = newWidth;
					Invalidate(true);
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Same rule as SnapLeftWhileSizing on the vertical axis: the top is pinned at ClientTop +
		/// inset and the bottom stays at origBottom.
		/// </summary>
		private bool SnapTopWhileResizing(MouseEventArgs e)
		{
			int destTop = Top + (e.Y - origY);

			if ((destTop - (Owner as Main).ClientTop < 20) &&
			    (destTop - (Owner as Main).ClientTop > -20))
			{
				//top
				Top = (Owner as Main).ClientTop + _dockInset;

				//bottom
				int newHeight = origBottom - Top;
				if (Height != newHeight)
				{
					Height = newHeight;
					Invalidate(true);
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Height is set so the bottom lands at ClientBottom − inset, measured from the top
		/// captured at the press.
		/// </summary>
		private bool SnapBottomWhileResizing(MouseEventArgs e)
		{
			int destBottom = origBottom + (e.Y - origY);

			if (((Owner as Main).ClientBottom - destBottom < 20) &&
			    ((Owner as Main).ClientBottom - destBottom > -20))
			{
				//bottom
				int newHeight = (Owner as Main).ClientBottom - _dockInset - origTop;
				if (Height != newHeight)
				{
					Height = newHeight;
					Invalidate(true);
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Move-only snaps change position but never size. A true result tells MouseMove to skip
		/// the normal offset for that axis.
		/// </summary>
		private bool SnapLeft(MouseEventArgs e)
		{
			int destLeft = Left + (e.X - origX);

			if ((destLeft - (Owner as Main).ClientLeft < 20) &&
			    (destLeft - (Owner as Main).ClientLeft > -20))
			{
				Left = (Owner as Main).ClientLeft + _dockInset;
				return true;
			}
			return false;
		}

		private bool SnapRight(MouseEventArgs e)
		{
			// Unlike the sizing variant, this projects from the current Right, matching how the
			// move path adds the offset to the current Left.
			int destRight = Right + (e.X - origX);

			if (((Owner as Main).ClientRight - destRight < 20) &&
			    ((Owner as Main).ClientRight - destRight > -20))
			{
				Left = (Owner as Main).ClientRight - Width - _dockInset;
				return true;
			}
			return false;
		}

		private bool SnapTop(MouseEventArgs e)
		{
			int destTop = Top + (e.Y - origY);

			if ((destTop - (Owner as Main).ClientTop < 20) &&
			    (destTop - (Owner as Main).ClientTop > -20))
			{
				Top = (Owner as Main).ClientTop + _dockInset;
				return true;
			}
			return false;
		}

		private bool SnapBottom(MouseEventArgs e)
		{
			int destBottom = Bottom + (e.Y - origY);

			if (((Owner as Main).ClientBottom - destBottom < 20) &&
			    ((Owner as Main).ClientBottom - destBottom > -20))
			{
				Top = (Owner as Main).ClientBottom - Height - _dockInset;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Dock flags are rebuilt purely from exact equality with the inset positions, which
		/// snapping produces. Any release therefore overwrites a value set through Dock, and clears
		/// it when no edge matches.
		/// </summary>
		private void DialogForm_MouseUp(object sender, MouseEventArgs e)
		{
			mouseDown = false;
			Cursor = Cursors.Default;

			_dock = DockPosition.None;
			if (Top == (Owner as Main).ClientTop + _dockInset)
				_dock |= DockPosition.Top;
			if (Left == (Owner as Main).ClientLeft + _dockInset)
				_dock |= DockPosition.Left;
			if (Bottom == (Owner as Main).ClientBottom - _dockInset)
				_dock |= DockPosition.Bottom;
			if (Right == (Owner as Main).ClientRight - _dockInset)
				_dock |= DockPosition.Right;
		}

		#endregion

		#region Wrong close

		/// <summary>
		/// Closes with any other CloseReason still go through.
		/// </summary>
		private void DialogForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			//don't close it, because we don't want it to lose the
			//delegates that we assigned to it
			if (e.CloseReason == CloseReason.UserClosing)
				e.Cancel = true;
		}

		#endregion
	}
}
