/*
 * Draws one map layer as a button in a layer panel and keeps what it shows in step with the layer
 * and with download activity. Download-manager events and the layer's own processing events are
 * moved onto the UI thread and filtered by resource or layer name. They then become the _status,
 * _progress, _processProgress and _errorMsg fields, which DrawButton paints as text, two kinds of
 * progress bar and alert icons. A press on the button does one of three things: toggles the
 * layer's Active flag, opens the layer menu from the arrow strip on the right, or starts a drag to
 * reorder layers. For a drag, PerformHitTest records the target and OnMouseUp raises
 * LayerOrderChanged. Download-manager subscriptions are made on Load and removed on Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BrameRo.Net;
using BrameRo.Properties;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes.Layers;
using BrameRo.Controls.Dialog;
using BrameRo.Forms;
namespace BrameRo.Controls
{
	public class LayerButton : DialogButton
	{
		/// <summary>
		/// Raised from OnMouseClick when the user chooses Remove in the load-error prompt.
		/// </summary>
		public event LayerEventHandler LayerDeleted;
		/// <summary>
		/// Raised on mouse-down over the arrow strip, passing this button, before the button is
		/// released.
		/// </summary>
		public event LayerButtonEventHandler LayerMenu;
		/// <summary>
		/// Raised after a click flips the layer's Active flag, including the Download resolution of
		/// a load error.
		/// </summary>
		public event LayerEventHandler LayerStateChanged;
		/// <summary>
		/// Raised when a drag ends on an accepted target, with the moved layer, the before-layer,
		/// the after-layer and the target group.
		/// </summary>
		public event LayerOrderEventHandler LayerOrderChanged;

		private LayerBase _layer;
		private bool _layerMenuIconHover;
		private bool _layerMenuIconClick;
		/// <summary>
		/// The menu-strip and alert-icon rectangles are recomputed on every DrawButton call, so the
		/// mouse handlers hit-test against the geometry of the last paint.
		/// </summary>
		private Rectangle _layerMenuIconRect;
		private bool _layerAlertIconHover;
		private bool _layerAlertIconClick;
		private Rectangle _layerAlertIconRect;
		/// <summary>
		/// Taken on Load from the Map or DialogForm that is the parent of _Parent.
		/// </summary>
		private DownloadManager DLM;
		/// <summary>
		/// Download fraction from 0 to 1, drawn as the green bar.
		/// </summary>
		private float _progress;
		/// <summary>
		/// Processing fraction from 0 to 1, drawn as the blue bar; whenever it is above zero it is
		/// drawn in place of the green bar.
		/// </summary>
		private float _processProgress;
		/// <summary>
		/// Shown only when neither bar is drawn; text set by ReportStatus is cleared 2000 ms later
		/// by timerStatusEvent.
		/// </summary>
		private string _status;
		/// <summary>
		/// When not empty, the attention icon is drawn and a click on that icon shows this text;
		/// only BeginUpdate clears it again.
		/// </summary>
		private string _errorMsg;
		private bool _bMouseDown;
		private bool _bDrag;
		/// <summary>
		/// Mouse-down point in this control's coordinates, compared against later e.Y values to
		/// detect and follow a vertical drag.
		/// </summary>
		private Point _ptgDragStart;
		/// <summary>
		/// Location the button returns to when a drop is rejected.
		/// </summary>
		private Point _ptgOriginalLocation;
		/// <summary>
		/// Drop targets written by PerformHitTest; a hit on a button half sets only one of
		/// before/after.
		/// </summary>
		private LayerBase _dragBeforeLayer;
		private LayerBase _dragAfterLayer;
		private Rectangle _dragDropRect;
		private Rectangle _dragSourceRect;
		/// <summary>
		/// Set only when the drop lands on a panel with no buttons.
		/// </summary>
		private LayerGroup _dragIntoGroup;
		/// <summary>
		/// Set when a drag is attempted on a locked parent; OnMouseUp consumes it to show the
		/// locked message.
		/// </summary>
		private bool _bDragLocked;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerStatusEvent;

		public LayerButton()
		{
			this._processProgress = 0f;
			this._progress = 0f;
			this.InitializeComponent();
		}

		/// <summary>
		/// Builds the tooltip suffix for dynamic layers and returns an empty string for any other
		/// layer. Elapsed time is checked longest first: over 23 hours gives a date, over 59
		/// minutes gives a clock time, otherwise a relative count. For example, 5 min 30 s ago
		/// gives totalMinutes 5.5, so the text reads "5 minutes ago". Under one second, nothing
		/// follows "Last updated: ".
		/// </summary>
		private string GetLastUpdateNextUpdate()
		{
			if (!(this._layer is LayerDynamic))
			{
				return "";
			}
			string text = string.Concat(new object[]
			{
				"\n\nUpdates every ",
				(this._layer as LayerDynamic).UpdateInterval,
				" minutes.\nLast updated: "
			});
			DateTime lastUpdate = (this._layer as LayerDynamic).LastUpdate;
			// A LastUpdate later than now gives a negative span that passes none of the branches,
			// so only the prefix is returned.
			TimeSpan timeSpan = new TimeSpan(System.DateTime.Now.Ticks - lastUpdate.Ticks);
			double totalHours = timeSpan.TotalHours;
			double totalMinutes = timeSpan.TotalMinutes;
			double totalSeconds = timeSpan.TotalSeconds;
			if (totalHours > 23.0)
			{
				text += lastUpdate.ToString("MMM d");
			}
			else if (totalMinutes > 59.0)
			{
				text += lastUpdate.ToString("H:mm tt");
			}
			else if (totalMinutes > 1.0)
			{
				// timeSpan.Minutes is the minutes component, which matches the total here because
				// this branch only runs below 59 total minutes.
				text = string.Concat(new object[]
				{
					text,
					timeSpan.Minutes,
					" minutes ago"
				});
			}
			else if (totalSeconds > 1.0)
			{
				text = string.Concat(new object[]
				{
					text,
					timeSpan.Seconds,
					" seconds ago"
				});
			}
			return text;
		}

		/// <summary>
		/// Subscribes to the layer's ProcessProgress at once, while download-manager subscriptions
		/// wait for Load because the manager is found through the parent chain.
		/// </summary>
		public LayerButton(LayerBase layer)
		{
			this.InitializeComponent();
			this._layer = layer;
			this._layer.ProcessProgress += this.Layer_ProcessProgress;
			this.ToolTipTitle = layer.Caption;
			this.ToolTipText = layer.Comments;
			if (this._layer is LayerDynamic)
			{
				this.ToolTipText += this.GetLastUpdateNextUpdate();
			}
			this._status = "";
			this._errorMsg = "";
			this._bMouseDown = false;
			this._bDrag = false;
			// DrawButton and OnMouseUp treat a before-layer equal to this layer as "no move", so a
			// drag changes nothing until a hit test finds another target.
			this._dragBeforeLayer = this.Layer;
			this._dragDropRect = new Rectangle(0, 0, 25, 25);
			this._dragSourceRect = this.ControlRect;
		}

		/// <summary>
		/// Needs _Parent.Parent to be a Map or DialogForm so that DLM is assigned before the five
		/// handlers are attached.
		/// </summary>
		private void LayerButton_Load(object sender, EventArgs e)
		{
			if (_Parent.Parent is Map)
			{
				this.DLM = ((Map)_Parent.Parent).DLM;
			}
			else if (_Parent.Parent is DialogForm)
			{
				this.DLM = ((DialogForm)_Parent.Parent).DLM;
			}
			this.DLM.BeginUpdate += this.DLM_BeginUpdate;
			this.DLM.UpdateProgress += this.DLM_UpdateProgress;
			this.DLM.UpdateComplete += this.DLM_UpdateComplete;
			this.DLM.UpdateError += this.DLM_UpdateError;
			this.DLM.ReportStatus += this.DLM_ReportStatus;
		}

		public LayerBase Layer
		{
			get
			{
				return this._layer;
			}
			set
			{
				this._layer = value;
			}
		}

		/// <summary>
		/// Called by the parent with the paint origin p. Nothing is drawn while the dialog or the
		/// owning LayerPanel is collapsed or collapsing. Opacity starts at CheckedOpacity or
		/// DefaultOpacity (100 from InitializeComponent) and becomes 255 on hover. While pressed,
		/// everything shifts 1 px right and down.
		/// </summary>
		public void DrawButton(Graphics g, Point p)
		{
			if (this.IsDialogCollapsing)
			{
				return;
			}
			if ((this.Parent as LayerPanel).PanelState == BaseState.Collapsed)
			{
				return;
			}
			if ((this.Parent as LayerPanel).IsCollapsing)
			{
				return;
			}
			base.Draw(g);
			int num;
			if (base.Checked)
			{
				num = base.CheckedOpacity;
			}
			else
			{
				num = base.DefaultOpacity;
			}
			if (base.IsHovering)
			{
				num = 255;
			}
			Rectangle rectangle;
			if (base.IsMouseDown)
			{
				rectangle = new Rectangle(p.X + 1, p.Y + base.ButtonAnimationOffset + 1, base.Width, base.Height);
			}
			else
			{
				rectangle = new Rectangle(p.X, p.Y + base.ButtonAnimationOffset, base.Width, base.Height);
			}
			// Icon is 32x32 at (5,5). The caption starts 40 px in and leaves 20 px for the arrow
			// strip, so a 200 px button gets a 140 px caption and a 130 px bar 11 px above the
			// bottom.
			Rectangle rect = new Rectangle(rectangle.X + 5, rectangle.Y + 5, 32, 32);
			Rectangle rect2 = new Rectangle(rectangle.X + 40, rectangle.Y + 8, rectangle.Width - 40 - 20, Settings.Default.LayerButtonFont.Height);
			Rectangle rect3 = new Rectangle(rectangle.X + 42, rectangle.Bottom - 11, rectangle.Width - 40 - 30, 5);
			Rectangle rect4 = new Rectangle(rectangle.X + 42, rectangle.Bottom - 17, rectangle.Width - 40 - 30, Settings.Default.LayerButtonStatusFont.Height + 1);
			// The alert icon overlaps the bottom-right quarter of the layer icon, 12 px in from
			// its top-left corner.
			this._layerAlertIconRect = new Rectangle(rect.Left + 12, rect.Top + 12, 24, 24);
			this._layerMenuIconRect = new Rectangle(rectangle.Right - 20, rectangle.Top, 19, rectangle.Height - 1);
			GraphicsUtility.DrawTransparentImage(g, this._layer.Icon, rect, num);
			// The load-error text uses the same rectangle as the status text, so a status drawn
			// later in this method paints over it.
			if (this.Layer.LoadError)
			{
				GraphicsUtility.DrawTransparentImage(g, Resources.LayerButton_BlockedIcon, this._layerAlertIconRect, 255);
				GraphicsUtility.DrawOutlinedString(g, Settings.Default.LayerButtonStatusFont, rect4, "Error! Click to resolve", Color.FromArgb(255, Color.Black), Color.FromArgb(255, Settings.Default.LayerButtonStatusFontColor));
			}
			if (this._errorMsg.Length > 0)
			{
				GraphicsUtility.DrawTransparentImage(g, Resources.LayerButton_AttentionIcon, this._layerAlertIconRect, num);
			}
			// The caption is drawn only when expanded; its shadow colour is used only when hovered
			// or checked.
			if (base.DialogState == BaseState.Expanded)
			{
				if (base.IsHovering || base.Checked)
				{
					GraphicsUtility.DrawShadowedString(g, Settings.Default.LayerButtonFont, rect2, this._layer.Caption, Color.FromArgb(num, Color.Black), Color.FromArgb(num, Settings.Default.LayerButtonFontColor));
				}
				else
				{
					GraphicsUtility.DrawShadowedString(g, Settings.Default.LayerButtonFont, rect2, this._layer.Caption, Color.Transparent, Color.FromArgb(num, Settings.Default.LayerButtonFontColor));
				}
			}
			if (base.IsHovering)
			{
				// Fixed opacity 220 for the arrow strip, drawn only while hovered.
				this.DrawControlBox(g, 220);
			}
			// The processing bar takes precedence over the download bar; with a 130 px bar and
			// _processProgress 0.4, the fill is 52 px wide.
			if (this._processProgress > 0f)
			{
				LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect3, Color.LightBlue, Color.Navy, 90f);
				Pen pen = new Pen(Color.Blue);
				g.DrawRectangle(pen, rect3);
				int width = (int)((float)rect3.Width * this._processProgress);
				Rectangle rect5 = new Rectangle(rect3.Left, rect3.Top, width, rect3.Height);
				g.FillRectangle(linearGradientBrush, rect5);
				linearGradientBrush.Dispose();
				pen.Dispose();
			}
			else if (this._progress > 0f)
			{
				LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rect3, Color.LightGreen, Color.Green, 90f);
				Pen pen2 = new Pen(Color.Green);
				g.DrawRectangle(pen2, rect3);
				int width2 = (int)((float)rect3.Width * this._progress);
				Rectangle rect6 = new Rectangle(rect3.Left, rect3.Top, width2, rect3.Height);
				g.FillRectangle(linearGradientBrush2, rect6);
				linearGradientBrush2.Dispose();
				pen2.Dispose();
			}
			else if (this._status.Length > 0)
			{
				GraphicsUtility.DrawOutlinedString(g, Settings.Default.LayerButtonStatusFont, rect4, this._status, Color.FromArgb(num, Color.Black), Color.FromArgb(num, Settings.Default.LayerButtonStatusFontColor));
			}
			// The drop marker is drawn only during a drag, and only when the target is an
			// after-layer, a group, or a before-layer other than this one.
			if (this._bDrag && (this._dragBeforeLayer == null || this._dragBeforeLayer.Name != this.Layer.Name))
			{
				this.DrawDropTarget(g);
			}
		}

		/// <summary>
		/// Draws two triangles with a 10 px half-height at the drop line: one pointing right at
		/// x=3, one pointing left at Width+14. The line sits 2 px above the top of _dragDropRect,
		/// or 1 px below its bottom when the drop goes after a layer.
		/// </summary>
		private void DrawDropTarget(Graphics g)
		{
			int num = 3;
			int num2 = this._dragDropRect.Top - 2;
			int num3 = this.Width + 14;
			int num4 = 10;
			if (this._dragAfterLayer != null)
			{
				num2 = this._dragDropRect.Bottom + 1;
			}
			SolidBrush solidBrush = new SolidBrush(Settings.Default.DialogDropColor);
			Pen pen = new Pen(Color.Black);
			Point[] points = new Point[]
			{
				new Point(num, num2 - num4),
				new Point(num, num2 + num4),
				new Point(num + num4, num2)
			};
			Point[] points2 = new Point[]
			{
				new Point(num3, num2 + num4),
				new Point(num3, num2 - num4),
				new Point(num3 - num4, num2)
			};
			g.FillPolygon(solidBrush, points);
			g.DrawPolygon(pen, points);
			g.FillPolygon(solidBrush, points2);
			g.DrawPolygon(pen, points2);
			solidBrush.Dispose();
			pen.Dispose();
		}

		/// <summary>
		/// Draws the arrow strip: a dark and a light separator line, then a small down triangle (6
		/// px wide) at the strip's centre. Pressing fills the strip with the fill colour. Hovering
		/// fills it with the border colour and adds a larger outlined triangle. With the 220 passed
		/// by DrawButton, each Math.Min gives its cap: alpha 50, 128, 100 and 255.
		/// </summary>
		private void DrawControlBox(Graphics g, int opacity)
		{
			Pen pen = new Pen(Color.FromArgb(Math.Min(50, opacity + 50), Color.Black));
			Pen pen2 = new Pen(Color.FromArgb(Math.Min(128, opacity + 128), Color.White));
			Point[] array = new Point[]
			{
				new Point(this._layerMenuIconRect.Left + this._layerMenuIconRect.Width / 2 - 3, this._layerMenuIconRect.Top + this._layerMenuIconRect.Height / 2 - 3),
				new Point(this._layerMenuIconRect.Left + this._layerMenuIconRect.Width / 2 + 3, this._layerMenuIconRect.Top + this._layerMenuIconRect.Height / 2 - 3),
				new Point(this._layerMenuIconRect.Left + this._layerMenuIconRect.Width / 2, this._layerMenuIconRect.Top + this._layerMenuIconRect.Height / 2 + 3)
			};
			SolidBrush solidBrush;
			Pen pen3;
			if (this._layerMenuIconClick)
			{
				solidBrush = new SolidBrush(Settings.Default.DialogButtonFillColor);
				pen3 = new Pen(Settings.Default.DialogButtonFillColor);
				GraphicsUtility.DrawFilledRoundedRectangle(g, this._layerMenuIconRect, Color.Transparent, Color.Transparent, 0f, 0, Color.FromArgb(Math.Min(100, opacity + 100), Settings.Default.DialogButtonFillColor), Color.FromArgb(Math.Min(100, opacity + 100), Settings.Default.DialogButtonFillColor), 0f, base.CornerSize, CornerAdjust.BottomRight);
			}
			else if (this._layerMenuIconHover)
			{
				solidBrush = new SolidBrush(Settings.Default.DialogButtonBorderColor);
				pen3 = new Pen(Settings.Default.DialogButtonBorderColor);
				GraphicsUtility.DrawFilledRoundedRectangle(g, this._layerMenuIconRect, Color.Transparent, Color.Transparent, 0f, 0, Color.FromArgb(Math.Min(100, opacity + 100), Settings.Default.DialogButtonBorderColor), Color.FromArgb(Math.Min(100, opacity + 100), Settings.Default.DialogButtonBorderColor), 0f, base.CornerSize, CornerAdjust.BottomRight);
				PointF[] points = new PointF[]
				{
					new PointF((float)(this._layerMenuIconRect.Left + this._layerMenuIconRect.Width / 2 - 4), (float)this._layerMenuIconRect.Top + (float)this._layerMenuIconRect.Height / 2f - 3.5f),
					new PointF((float)(this._layerMenuIconRect.Left + this._layerMenuIconRect.Width / 2 + 4), (float)this._layerMenuIconRect.Top + (float)this._layerMenuIconRect.Height / 2f - 3.5f),
					new PointF((float)(this._layerMenuIconRect.Left + this._layerMenuIconRect.Width / 2), (float)(this._layerMenuIconRect.Top + this._layerMenuIconRect.Height / 2 + 4))
				};
				Pen pen4 = new Pen(Color.FromArgb(Math.Min(255, opacity + 255), Settings.Default.DialogButtonFillColor));
				g.DrawPolygon(pen4, points);
				pen4.Dispose();
			}
			else
			{
				solidBrush = new SolidBrush(Settings.Default.DialogButtonBorderColor);
				pen3 = new Pen(Settings.Default.DialogButtonBorderColor);
			}
			g.DrawLine(pen, new Point(this._layerMenuIconRect.Left - 1, this._layerMenuIconRect.Top + 2), new Point(this._layerMenuIconRect.Left - 1, this._layerMenuIconRect.Bottom - 2));
			g.DrawLine(pen2, new Point(this._layerMenuIconRect.Left, this._layerMenuIconRect.Top + 2), new Point(this._layerMenuIconRect.Left, this._layerMenuIconRect.Bottom - 2));
			g.FillPolygon(solidBrush, array);
			g.DrawPolygon(pen3, array);
			solidBrush.Dispose();
			pen.Dispose();
			pen2.Dispose();
			pen3.Dispose();
		}

		/// <summary>
		/// All download-manager handlers run on the UI thread through SyncBeginInvoke, and each
		/// acts only on the resource whose name matches this layer. Clearing both bars here lets
		/// the status text show; the timer then removes it after 2000 ms.
		/// </summary>
		private void DLM_ReportStatus(Resource resource, string status)
		{
			ThreadUtility.SyncBeginInvoke(this, delegate
			{
				if (resource.Name == this._layer.Name)
				{
					this._progress = 0f;
					this._processProgress = 0f;
					this._status = status;
					base._Parent.Invalidate(true);					
					this.timerStatusEvent.Start();
					ErrorUtility.LogStatus(this._layer.Caption + " - " + this._status);
				}
			});
		}

		/// <summary>
		/// Builds the alert text. The retry estimate is LastTry plus RetryTime minutes minus now,
		/// read by its minutes component. For example, 7 min 30 s left gives "7 minutes", while 40
		/// s, or a time already past, gives "a few seconds".
		/// </summary>
		private void DLM_UpdateError(Resource resource, Exception error)
		{
			ThreadUtility.SyncBeginInvoke(this, delegate
			{
				if (resource.Name == this._layer.Name)
				{
					this._errorMsg = "Error while updating:\n\"" + error.Message + "\"";
					this._errorMsg += "\n\nEnsure that you are connected to the Internet.";
					TimeSpan timeSpan = resource.LastTry.AddMinutes((double)resource.RetryTime) - System.DateTime.Now;
					if (timeSpan.Minutes > 0)
					{
						this._errorMsg = string.Concat(new object[]
						{
							this._errorMsg,
							"\n\nWeather Defender will try again in ",
							timeSpan.Minutes,
							" minutes."
						});
					}
					else
					{
						this._errorMsg += "\n\nWeather Defender will try again in a few seconds.";
					}
					this._progress = 0f;
					this._processProgress = 0f;
					this._status = "";
					base._Parent.Invalidate(true);
					ErrorUtility.LogStatus(resource.Name + " - Error while updating (" + error.Message + ").");
				}
			});
		}

		/// <summary>
		/// Clears bars and status but keeps _errorMsg; only the next BeginUpdate clears that.
		/// </summary>
		private void DLM_UpdateComplete(Resource resource)
		{
			ThreadUtility.SyncBeginInvoke(this, delegate
			{
				if (resource.Name == this._layer.Name)
				{
					this._progress = 0f;
					this._processProgress = 0f;
					this._status = "";
					base._Parent.Invalidate(true);
					ErrorUtility.LogStatus(this._layer.Caption + " - Update Complete.");
				}
			});
		}

		/// <summary>
		/// percentComplete is a fraction, as the ×100 in the log shows. _processProgress is left as
		/// it is, so a running processing bar still hides the download bar.
		/// </summary>
		private void DLM_UpdateProgress(Resource resource, float percentComplete)
		{
			ThreadUtility.SyncBeginInvoke(this, delegate
			{
				if (resource.Name == this._layer.Name)
				{
					this._status = "";
					this._progress = percentComplete;
					base._Parent.Invalidate(true);
					ErrorUtility.LogStatus(string.Format("{0} - Updating... {1}%", this._layer.Caption, percentComplete * 100f));
				}
			});
		}

		/// <summary>
		/// Ignored while any open form is named "LayerSettingsForm". A value of exactly 1 ends
		/// processing and clears both bars; any other value sets the blue bar. Exceptions inside
		/// the UI-thread callback are logged, not rethrown.
		/// </summary>
		private void Layer_ProcessProgress(LayerBase layer, float percentComplete)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.Name == "LayerSettingsForm")
				{
					return;
				}
			}
			ThreadUtility.SyncBeginInvoke(this, delegate
			{
				try
				{
					if (layer.Name == this._layer.Name)
					{
						this._status = "";
						if (percentComplete == 1f)
						{
							this._progress = 0f;
							this._processProgress = 0f;
							this._status = "";
						}
						else
						{
							this._processProgress = percentComplete;
						}
						ErrorUtility.LogStatus(string.Format("{0} - Processing... {1}%", this._layer.Caption, percentComplete * 100f));						
						base._Parent.Invalidate(true);
					}
				}
				catch (Exception ex)
				{
					ErrorUtility.LogError(new Exception("Error updating process progress: " + ex.Message));
				}
			});
		}

		/// <summary>
		/// Clears any previous error, which hides the attention icon. "Connecting..." is not timed,
		/// so it stays until progress, completion, an error or a new status replaces it.
		/// </summary>
		private void DLM_BeginUpdate(Resource resource)
		{
			ThreadUtility.SyncBeginInvoke(this, delegate
			{
				if (resource.Name == this._layer.Name)
				{
					this._errorMsg = "";
					this._status = "Connecting...";
					base._Parent.Invalidate(true);					
					ErrorUtility.LogStatus(this._layer.Caption + " - " + this._status);
				}
			});			
		}

		/// <summary>
		/// Sets the layer flag and the checked look together without raising LayerStateChanged or
		/// playing sounds, unlike a click.
		/// </summary>
		public void SetActive(bool selectedValue)
		{
			this._layer.Active = selectedValue;
			base.Checked = selectedValue;
		}

		/// <summary>
		/// Does nothing while the layer has a load error. The arrow strip is tested first, and
		/// hovering the alert icon (only when an error message exists) returns early, so no drag
		/// moves over it.
		/// </summary>
		private void LayerButton_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.Layer.LoadError)
			{
				return;
			}
			Rectangle controlRect = this.ControlRect;
			// Moves the pointer from control coordinates into the space of the icon rectangles
			// stored by DrawButton, using the ControlRect origin.
			Point point = new Point(controlRect.Left + e.X, base.ControlRect.Top + e.Y);
			if (this._layerMenuIconRect.Contains(point))
			{
				this._layerMenuIconHover = true;
				base._Parent.Invalidate(this._layerMenuIconRect);
			}
			else
			{
				if (this._layerMenuIconHover)
				{
					this._layerMenuIconHover = false;
					base._Parent.Invalidate(this._layerMenuIconRect);
				}
				if (this._layerAlertIconRect.Contains(point) && this._errorMsg.Length > 0)
				{
					this._layerAlertIconHover = true;
					return;
				}
				else if (this._layerAlertIconHover)
				{
					this._layerAlertIconHover = false;
				}
				if (this._bDrag)
				{
					// The control moves with the mouse, so e.Y stays relative to the moved button
					// and adding the delta keeps the grab point under the cursor.
					base.Top += e.Y - this._ptgDragStart.Y;
					Rectangle controlRect2 = base.ControlRect;
					// Same limits as in OnMouseUp: more than 8 px past the hover border's bottom,
					// or more than 16 px above the child area, shows the No cursor and skips the
					// hit test.
					if (controlRect2.Bottom > base._Parent.HoverBorderRect.Bottom - 8)
					{
						this.Cursor = Cursors.No;
					}
					else
					{
						Rectangle controlRect3 = base.ControlRect;
						if (controlRect3.Top < base._Parent.ChildControlsRect.Top - 16)
						{
							this.Cursor = Cursors.No;
						}
						else
						{
							this.Cursor = Cursors.SizeAll;
							base.SetRectangles();
							this.PerformHitTest(base.Location);
						}
					}
					base._Parent.Invalidate(true);
				}
				// A drag starts only after more than 5 px of vertical movement while pressed; on a
				// locked parent it only records _bDragLocked.
				if (this._bMouseDown && !this._bDrag && (e.Y - this._ptgDragStart.Y > 5 || e.Y - this._ptgDragStart.Y < -5))
				{
					if (base._Parent.Locked)
					{
						this._bDragLocked = true;
						this.Cursor = Cursors.No;
					}
					else
					{
						this._bDrag = true;
						this.Parent.SendToBack();
						base.SendToBack();
					}
				}
			}
		}

		/// <summary>
		/// p is the button's Location. The source is an 8 px strip across the button's middle, in
		/// the parent's coordinates. Panels are scanned in control order and the first hit wins.
		/// The dragged button is among the buttons scanned, so over its own slot the before-layer
		/// becomes its own layer, the "no move" case. With no hit, before/after keep earlier values
		/// while _dragIntoGroup is cleared. _dragDropRect is left at the last rectangle examined,
		/// which DrawDropTarget uses.
		/// </summary>
		private void PerformHitTest(Point p)
		{
			this._dragSourceRect = new Rectangle(base.Parent.Left + p.X, base.Parent.Top + p.Y + base.ControlRect.Height / 2 - 4, base.ControlRect.Width, 8);
			this._dragIntoGroup = null;
			foreach (Control control in base._Parent.Controls)
			{
				if (control is LayerPanel)
				{
					LayerPanel layerPanel = control as LayerPanel;
					if (layerPanel.PanelState == BaseState.Expanded && layerPanel.Controls.Count > 0)
					{
						foreach (LayerButton layerButton in layerPanel.Controls)
						{
							this._dragDropRect = new Rectangle(layerPanel.Left + layerButton.Left, layerPanel.Top + layerButton.Top, layerButton.Width, layerButton.Height);
							Rectangle rectangle = new Rectangle(layerPanel.Left + layerButton.Left, layerPanel.Top + layerButton.Top, layerButton.Width, layerButton.Height / 2);
							Rectangle rectangle2 = new Rectangle(layerPanel.Left + layerButton.Left, layerPanel.Top + layerButton.Top + layerButton.Height / 2, layerButton.Width, layerButton.Height / 2);
							if (rectangle.IntersectsWith(this._dragSourceRect))
							{
								this._dragBeforeLayer = layerButton.Layer;
								this._dragAfterLayer = null;
								return;
							}
							// A lower-half hit sets _dragAfterLayer and clears _dragBeforeLayer.
							if (rectangle2.IntersectsWith(this._dragSourceRect))
							{
								this._dragBeforeLayer = null;
								this._dragAfterLayer = layerButton.Layer;
								return;
							}
						}
						// Buttons in an expanded, non-empty panel take only per-button hits; the
						// whole-panel test below is for collapsed or empty panels.
						continue;
					}
					this._dragDropRect = new Rectangle(layerPanel.Left, layerPanel.Top + layerPanel.Height / 2 + 2, layerPanel.Width, layerPanel.Height);
					Rectangle rectangle3 = new Rectangle(layerPanel.Left, layerPanel.Top, layerPanel.Width, layerPanel.Height / 2);
					Rectangle rectangle4 = new Rectangle(layerPanel.Left, layerPanel.Top + layerPanel.Height / 2, layerPanel.Width, layerPanel.Height / 2);
					// A hit anywhere on such a panel inserts before its first button, or into its
					// group when it has no buttons.
					if (rectangle3.IntersectsWith(this._dragSourceRect) || rectangle4.IntersectsWith(this._dragSourceRect))
					{
						this._dragAfterLayer = null;
						if (layerPanel.Controls.Count > 0)
						{
							this._dragBeforeLayer = ((LayerButton)layerPanel.Controls[0]).Layer;
						}
						else
						{
							this._dragIntoGroup = layerPanel.Group;
							this._dragBeforeLayer = null;
						}
						return;
					}
				}
			}
		}

		/// <summary>
		/// With a load error, every click opens the resolution prompt. SearchDisk replaces the file
		/// path and clears the error but neither toggles the layer nor raises LayerStateChanged;
		/// Download clears the error, requests the source and then toggles like a normal click.
		/// Without an error, clicks over the arrow strip or alert icon, or while _bDrag is set, are
		/// ignored.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (this.Layer.LoadError)
			{
				LayerLoadErrorPrompt layerLoadErrorPrompt = new LayerLoadErrorPrompt(this.Layer);
				if (layerLoadErrorPrompt.ShowDialog() == DialogResult.OK)
				{
					switch (layerLoadErrorPrompt.Resolution)
					{
					case ErrorResolution.Remove:
						this.LayerDeleted(this._layer);
						break;
					case ErrorResolution.SearchDisk:
					{
						OpenFileDialog fileDialog = new OpenFileDialog();
						fileDialog.Title = "Please select a layer for '" + this.Layer.Caption + "'";
						fileDialog.Filter = FormatUtility.GetSupportedGISFormatsAsDialogFilter();
						if (fileDialog.ShowDialog() == DialogResult.OK)
						{
							this.Layer.FilePath = fileDialog.FileName;
							this.Layer.LoadError = false;
							this.Layer.ErrorMessage = "";							
						}
						fileDialog.Dispose();
						fileDialog = null;						
						break;
					}
					case ErrorResolution.Download:
						this.Layer.LoadError = false;
						this.Layer.ErrorMessage = "";
						this.Layer.SourceDownloadRequested = true;
						base.OnMouseClick(e);
						this._layer.Active = !this._layer.Active;
						this.LayerStateChanged(this.Layer);
						break;
					}
				}
				layerLoadErrorPrompt.Dispose();
				layerLoadErrorPrompt = null;
			}
			else if (!this._layerMenuIconHover && !this._layerAlertIconHover && !this._bDrag)
			{
				base.OnMouseClick(e);
				this._layer.Active = !this._layer.Active;
				if (this._layer.Active)
				{
					if (Settings.Default.SoundEffects)
					{
						SoundUtility.ButtonChecked();
					}
				}
				else if (Settings.Default.SoundEffects)
				{
					SoundUtility.ButtonUnchecked();
				}
				this.LayerStateChanged(this.Layer);
			}
		}

		/// <summary>
		/// Only toggles when the layer is inactive, so it can turn a layer on but never off. It
		/// then forces the hover and click look at full opacity and repaints the grandparent before
		/// ButtonClick.
		/// </summary>
		public void RaiseButtonClick()
		{
			if (!this.Layer.Active)
			{
				// A one-click left-button event at (0,0), which lies outside the arrow strip.
				this.OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			}
			base.IsHovering = true;
			base.IsClicking = true;
			base.HoverOpacity = 255;
			this.Parent.Parent.Invalidate(true);
			base.ButtonClick();
		}

		/// <summary>
		/// The arrow strip reacts on press: it raises LayerMenu right away and skips the base press
		/// handling. An alert-icon press only sets a flag; its message box waits for mouse-up.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (this._layerMenuIconHover || this._layerAlertIconHover)
			{
				if (this._layerMenuIconHover)
				{
					this._layerMenuIconClick = true;
					base._Parent.Invalidate(this._layerMenuIconRect);
					this.LayerMenu(this);
					return;
				}
				if (this._layerAlertIconHover)
				{
					this._layerAlertIconClick = true;
				}
			}
			else
			{
				base.OnMouseDown(e);
			}
		}

		/// <summary>
		/// Order matters: icon clicks are handled first, then the end of a drag, then a refused
		/// drag on a locked map, then the normal release. A drop is undone when it ends in either
		/// out-of-bounds zone used by MouseMove, or on this layer's own slot. Otherwise
		/// LayerOrderChanged gets the targets and the handler is left to reposition.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			this._bMouseDown = false;
			if (this._layerMenuIconClick || this._layerAlertIconClick)
			{
				if (this._layerMenuIconClick)
				{
					this._layerMenuIconClick = false;
					if (Settings.Default.SoundEffects)
					{
						SoundUtility.ButtonDropDown();
					}
				}
				// The alert box appears only while an error message exists.
				if (this._layerAlertIconClick && this._errorMsg.Length > 0)
				{
					this._layerAlertIconClick = false;
					MessageBox.Show(this._errorMsg, "Layer Alert", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				return;
			}
			if (this._bDrag)
			{
				this._bDrag = false;
				this.Cursor = Cursors.Hand;
				Rectangle controlRect = base.ControlRect;
				if (controlRect.Bottom > base._Parent.HoverBorderRect.Bottom - 8)
				{
					this.Location = this._ptgOriginalLocation;
					base.IsMouseDown = false;
					return;
				}
				Rectangle controlRect2 = base.ControlRect;
				if (controlRect2.Top < base._Parent.ChildControlsRect.Top - 16)
				{
					this.Location = this._ptgOriginalLocation;
					base.IsMouseDown = false;
					return;
				}
				if (this._dragBeforeLayer != null && this._dragBeforeLayer.Name == this.Layer.Name)
				{
					this.Location = this._ptgOriginalLocation;
					base.IsMouseDown = false;
					return;
				}
				this.LayerOrderChanged(this.Layer, this._dragBeforeLayer, this._dragAfterLayer, this._dragIntoGroup);
				return;
			}
			else
			{
				if (this._bDragLocked)
				{
					this._bDragLocked = false;
					this.Cursor = Cursors.Hand;
					MessageBox.Show("This map is locked and cannot be customized.\nPlease unlock before attempting to re-arrange layers.", "Map Locked");
					return;
				}
				if (!this.Layer.LoadError)
				{
					base.OnMouseUp(e);
					return;
				}
				// With a load error, base.OnMouseUp is skipped; only the pressed look is cleared
				// and the parent repainted.
				base.IsMouseDown = false;
				base._Parent.Invalidate(true);
			}
		}

		/// <summary>
		/// Records the drag origin in control coordinates and the button's location for snapping
		/// back.
		/// </summary>
		private void LayerButton_MouseDown(object sender, MouseEventArgs e)
		{
			this._bMouseDown = true;
			this._ptgDragStart = e.Location;
			this._ptgOriginalLocation = base.Location;
		}

		/// <summary>
		/// Rebuilt on each hover so the relative "minutes ago" text is current.
		/// </summary>
		private void LayerButton_MouseHover(object sender, EventArgs e)
		{
			base.ToolTipText = this._layer.Comments + this.GetLastUpdateNextUpdate();
		}

		/// <summary>
		/// Runs once: it stops itself and clears the status 2000 ms after ReportStatus started it.
		/// </summary>
		private void timerStatusEvent_Tick(object sender, EventArgs e)
		{
			this.timerStatusEvent.Stop();
			this._status = "";
			base._Parent.Invalidate(true);
		}

		private void LayerButton_MouseEnter(object sender, EventArgs e)
		{
			if (Settings.Default.SoundEffects)
			{
				SoundUtility.ButtonRollover();
			}
		}

		/// <summary>
		/// Detaching from DLM stops the download manager from calling handlers on a control that
		/// has been disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
			if (this.DLM != null)
			{
				this.DLM.BeginUpdate -= this.DLM_BeginUpdate;
				this.DLM.UpdateProgress -= this.DLM_UpdateProgress;
				this.DLM.UpdateComplete -= this.DLM_UpdateComplete;
				this.DLM.UpdateError -= this.DLM_UpdateError;
				this.DLM.ReportStatus -= this.DLM_ReportStatus;
				this.DLM = null;
			}
		}

		/// <summary>
		/// Sets the 2000 ms status timer and the opacities used by DrawButton; DefaultOpacity 100
		/// is the alpha of an unchecked, unhovered button.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerStatusEvent = new System.Windows.Forms.Timer(this.components);
			base.SuspendLayout();
			this.timerStatusEvent.Interval = 2000;
			this.timerStatusEvent.Tick += new System.EventHandler(this.timerStatusEvent_Tick);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.ClickOpacityMax = 255;
			base.ClickOpacityStep = 25;
			base.DefaultOpacity = 100;
			base.HoverOpacityMax = 255;
			base.HoverOpacityStep = 75;
			base.Name = "LayerButton";
			base.Load += new System.EventHandler(this.LayerButton_Load);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LayerButton_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LayerButton_MouseDown);
			this.MouseHover += new System.EventHandler(this.LayerButton_MouseHover);
			this.MouseEnter += new System.EventHandler(this.LayerButton_MouseEnter);
			base.ResumeLayout(false);
		}
	}
}
