/*
 * Draws the custom-painted pieces of a Windows Forms UI with GDI+: rounded and partly rounded
 * outlines, four glossy layer-button states, text with shadows or outlines, tooltips and chat
 * bubbles, faded images, a horizontal color legend and a direction wedge. Most drawing methods
 * build their outline with CreateRoundedRectanglePath, then fill it and stroke it on the caller's
 * Graphics. The Draw* methods create their own pens, brushes and formats and dispose most of them
 * before returning. The calling Graphics is only drawn on, except for SetGraphicsQuality and
 * DrawPathGeometry, which change its smoothing and text settings and leave them changed. Angle
 * gives the degree values DrawPathGeometry passes to the pie calls.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using BrameRo.Utilities.Classes;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

namespace BrameRo.Utilities
{
	/// <summary>
	/// Stateless helpers; every method takes the target Graphics and all of its inputs as
	/// parameters, so calls don't depend on one another.
	/// </summary>
	public static class GraphicsUtility
	{
		/// <summary>
		/// Binds the Unicode export of the Win32 cursor loader; the returned cursor handle is
		/// marshalled as an int, and Win32 returns zero when the file can't be loaded.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "LoadCursorFromFileW", CharSet = CharSet.Unicode)]
		static extern int LoadCursorFromFile(string fileName);

		/// <summary>
		/// Prefixes filename with the cursors folder and returns the raw handle, zero on failure;
		/// the two strings are joined with no separator added, so one of them must supply it.
		/// </summary>
		public static int LoadCursor(string filename)
		{
			return LoadCursorFromFile(IOUtility.GetCursorsFolderRoot() + filename);
		}

		/// <summary>
		/// The lower 20 pixels of controlRect are kept free of the bubble body so the 15-pixel tail
		/// fits below it. The first line of message is drawn bold as a title and the remainder in
		/// the regular font.
		/// </summary>
		public static void DrawChatBubble(Graphics g, string message, Font font, Rectangle controlRect, CornerAdjust carrot)
		{
			// Text is inset 4 pixels on every side and stops above the 20-pixel tail area.
			Rectangle textRect = new Rectangle(controlRect.X + 4, controlRect.Y + 4, controlRect.Width - 8, controlRect.Height - 20);

			// The bubble and its shadow are laid out from the Graphics origin, so only the text
			// rectangle uses controlRect's X and Y. The bubble is 5 pixels narrower than the
			// control to leave room for the shadow's offset.
			Rectangle bubbleRect = new Rectangle(0, 0, controlRect.Width - 5, controlRect.Height - 20);


			// Same size as the bubble, moved 3 right and 4 down, so after the bubble is painted
			// over it only a strip at the right and bottom stays visible.
			Rectangle shadowRect = new Rectangle(3, 4, controlRect.Width - 5, controlRect.Height - 20);

			GraphicsPath bubblePath = new GraphicsPath();

			// Each corner arc lies in a 20 by 20 box (twice the radius). GraphicsPath joins each
			// new segment to the end of the previous one, so small gaps between arc ends and line
			// starts are bridged automatically.
			int radius = 10;
			// GDI+ angles run clockwise from the positive x axis, so starting at 180 and sweeping
			// 90 traces the top-left corner from its left side to its top.
			bubblePath.AddArc(bubbleRect.X, bubbleRect.Y, radius * 2, radius * 2, 180, 90);
			bubblePath.AddLine(bubbleRect.X + radius, bubbleRect.Y, bubbleRect.Right - radius * 2, bubbleRect.Y);
			bubblePath.AddArc(bubbleRect.X + bubbleRect.Width - radius * 2, bubbleRect.Y, radius * 2, radius * 2, 270, 90);
			bubblePath.AddLine(bubbleRect.Right, bubbleRect.Y + radius * 2, bubbleRect.Right, bubbleRect.Y + bubbleRect.Height - radius * 2);
			bubblePath.AddArc(bubbleRect.X + bubbleRect.Width - radius * 2, bubbleRect.Y + bubbleRect.Height - radius * 2, radius * 2, radius * 2, 0, 90);

			int pointX = 0;
			int pointLength = 15;
			int pointHeight = 15;
			// The bottom edge runs right to left and stops 15 pixels before the tail. With a
			// 200-wide control the bubble is 195 wide, so this line goes from x 175 to x 35.
			bubblePath.AddLine(bubbleRect.Right - radius * 2, bubbleRect.Bottom, bubbleRect.X + radius * 2 + pointX + pointLength, bubbleRect.Bottom);
			// Slants down to the tail tip at x 20, 15 pixels below the body, inside the 20-pixel
			// reserve.
			bubblePath.AddLine(bubbleRect.X + radius * 2 + pointX + pointLength, bubbleRect.Bottom, bubbleRect.X + radius * 2 + pointX, bubbleRect.Bottom + pointHeight);
			bubblePath.AddLine(bubbleRect.X + radius * 2 + pointX, bubbleRect.Bottom + pointHeight, bubbleRect.X + radius * 2 + pointX, bubbleRect.Bottom + pointHeight);
			// Returns up to the body's bottom edge at the tip's x, so the tail's left side is
			// vertical.
			bubblePath.AddLine(bubbleRect.X + radius * 2 + pointX, bubbleRect.Bottom, bubbleRect.X + radius * 2, bubbleRect.Bottom);


			// The bottom-left corner arc, then the left side back up; CloseFigure joins this to
			// the starting arc.
			bubblePath.AddArc(bubbleRect.X, bubbleRect.Bottom - radius * 2, radius * 2, radius * 2, 90, 90);
			bubblePath.AddLine(bubbleRect.X, bubbleRect.Bottom - radius * 2, bubbleRect.X, bubbleRect.Y + radius * 2);
			bubblePath.CloseFigure();


			// Traces the same outline as bubblePath at the shadow offset, using the same radius
			// and tail sizes.
			GraphicsPath shadowPath = new GraphicsPath();
			shadowPath.AddArc(shadowRect.X, shadowRect.Y, radius * 2, radius * 2, 180, 90);
			shadowPath.AddLine(shadowRect.X + radius, shadowRect.Y, shadowRect.Right - radius * 2, shadowRect.Y);
			shadowPath.AddArc(shadowRect.X + shadowRect.Width - radius * 2, shadowRect.Y, radius * 2, radius * 2, 270, 90);
			shadowPath.AddLine(shadowRect.Right, shadowRect.Y + radius * 2, shadowRect.Right, shadowRect.Y + shadowRect.Height - radius * 2);
			shadowPath.AddArc(shadowRect.X + shadowRect.Width - radius * 2, shadowRect.Y + shadowRect.Height - radius * 2, radius * 2, radius * 2, 0, 90);

			shadowPath.AddLine(shadowRect.Right - radius * 2, shadowRect.Bottom, shadowRect.X + radius * 2 + pointX + pointLength, shadowRect.Bottom);

			shadowPath.AddLine(shadowRect.X + radius * 2 + pointX + pointLength, shadowRect.Bottom, shadowRect.X + radius * 2 + pointX, shadowRect.Bottom + pointHeight);
			shadowPath.AddLine(shadowRect.X + radius * 2 + pointX, shadowRect.Bottom + pointHeight, shadowRect.X + radius * 2 + pointX, shadowRect.Bottom + pointHeight);
			shadowPath.AddLine(shadowRect.X + radius * 2 + pointX, shadowRect.Bottom, shadowRect.X + radius * 2, shadowRect.Bottom);
			shadowPath.AddArc(shadowRect.X, shadowRect.Bottom - radius * 2, radius * 2, radius * 2, 90, 90);
			shadowPath.AddLine(shadowRect.X, shadowRect.Bottom - radius * 2, shadowRect.X, shadowRect.Y + radius * 2);
			shadowPath.CloseFigure();

			Pen borderPen = new Pen(Color.Black);
			SolidBrush shadow = new SolidBrush(System.Drawing.Color.FromArgb(150, Color.Black));
			SolidBrush brush = new SolidBrush(System.Drawing.Color.WhiteSmoke);
			// Order matters: the translucent shadow goes first so the opaque bubble and its border
			// cover all of it except the offset strip.
			g.FillPath(shadow, shadowPath);
			g.FillPath(brush, bubblePath);
			g.DrawPath(borderPen, bubblePath);


			// The title is everything before the first newline, or the whole message when there is
			// none.
			string strTitle = message.IndexOf('\n') < 0 ? message : message.Substring(0, message.IndexOf('\n'));
			// The body keeps its leading newline, so drawing it in the same textRect as the title
			// places it one line lower. A message without a newline gets an empty body, and only
			// the title shows.
			string strText = message.IndexOf('\n') < 0 ? string.Empty : message.Substring(message.IndexOf('\n'));
			Font titleFont = new Font(font, FontStyle.Bold);
			SolidBrush titleBrush = new SolidBrush(Color.Black);
			g.DrawString(strTitle, titleFont, titleBrush, textRect);
			g.DrawString(strText, font, titleBrush, textRect);
			titleFont.Dispose();
			titleBrush.Dispose();
			borderPen.Dispose();
			shadow.Dispose();
			brush.Dispose();
		}

		/// <summary>
		/// The tooltip has a 3-radius body over a 5-radius shadow that is offset 3 right and 4
		/// down. A bold single-line title goes at the top and wrapped body text goes from 20 pixels
		/// down, both trimmed with an ellipsis.
		/// </summary>
		public static void DrawToolTip(Graphics g, Rectangle rect, string title, string text, Font toolTipTitleFont, Font toolTipTextFont)
		{
			GraphicsPath path = CreateRoundedRectanglePath(rect, 3);

			GraphicsPath shadowPath = CreateRoundedRectanglePath(new Rectangle(rect.Left + 3, rect.Top + 4, rect.Width, rect.Height), 5);

			SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(150, Color.Black));

			// An angle of 90 runs the gradient top to bottom, white at the top edge to light blue
			// at the bottom.
			LinearGradientBrush backgroundBrush = new LinearGradientBrush(rect, Color.White, Color.LightBlue, 90);
			Pen borderPen = new Pen(Color.White);

			g.FillPath(shadowBrush, shadowPath);
			g.FillPath(backgroundBrush, path);
			g.DrawPath(borderPen, path);

			SolidBrush textBrush = new SolidBrush(Color.Black);


			// NoWrap keeps the title on one line, and the title rectangle is exactly one font line
			// high, so long titles end in an ellipsis instead of spilling into the body.
			StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
			sf.Trimming = StringTrimming.EllipsisCharacter;
			Rectangle titleRect = new Rectangle(rect.Left + 4, rect.Top + 4, rect.Width - 8, toolTipTitleFont.Height);
			g.DrawString(title, toolTipTitleFont, textBrush, titleRect, sf);

			StringFormat sf2 = new StringFormat();
			sf2.Trimming = StringTrimming.EllipsisCharacter;
			// The body starts 20 pixels below the top and ends 4 pixels above the bottom, so its
			// height is the tooltip height minus 24. It wraps, and it is cut with an ellipsis at
			// the last line that fits.
			Rectangle textRect = new Rectangle(rect.Left + 4, rect.Top + 20, rect.Width - 8, rect.Height - (4 + 20));
			g.DrawString(text, toolTipTextFont, textBrush, textRect, sf2);
			sf2.Dispose();
			sf.Dispose();
			textBrush.Dispose();
			borderPen.Dispose();
			backgroundBrush.Dispose();
			shadowBrush.Dispose();
			shadowPath.Dispose();
			path.Dispose();
		}

		/// <summary>
		/// Returns a closed path with all four corners rounded; the caller owns and should dispose
		/// it. A radius of zero gives a plain rectangle. For rect (0,0,100,40) and radius 5, each
		/// corner arc sits in a 10 by 10 box at its corner, and the straight sides run between
		/// those boxes.
		/// </summary>
		public static GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int cornerRadius)
		{
			GraphicsPath path = new GraphicsPath();
			if (cornerRadius == 0)
			{
				path.AddRectangle(rect);
				return path;
			}

			path.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180, 90);
			path.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - (cornerRadius * 2), rect.Y);
			path.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);
			path.AddLine(rect.Right, rect.Y + (cornerRadius * 2), rect.Right, rect.Y + rect.Height - (cornerRadius * 2));
			path.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y + rect.Height - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 0, 90);
			// The bottom edge runs right to left, matching the clockwise order of the whole
			// outline.
			path.AddLine(rect.Right - (cornerRadius * 2), rect.Bottom, rect.X + (cornerRadius * 2), rect.Bottom);
			path.AddArc(rect.X, rect.Bottom - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 90, 90);
			path.AddLine(rect.X, rect.Bottom - (cornerRadius * 2), rect.X, rect.Y + (cornerRadius * 2));

			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Like the two-argument overload, but cornerType picks which corners are rounded. Two
		/// cornerType values produce open three-sided strokes. Every other value produces a closed
		/// outline in which each corner is either an arc or a square corner. The caller owns the
		/// returned path.
		/// </summary>
		public static GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int cornerRadius, CornerAdjust cornerType)
		{
			GraphicsPath path = new GraphicsPath();
			if (cornerRadius == 0)
			{
				path.AddRectangle(rect);
				return path;
			}

			// Open path: up the left side, across the rounded top and down the right side, with no
			// CloseFigure, so DrawPath leaves the bottom edge undrawn. The layer buttons stroke
			// this as a top highlight.
			if (cornerType == CornerAdjust.TopNoBottom)
			{
				path.AddLine(rect.X, rect.Bottom, rect.X, rect.Y + (cornerRadius * 2));
				path.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180, 90);
				path.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - (cornerRadius * 2), rect.Y);
				path.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);
				path.AddLine(rect.Right, rect.Y + (cornerRadius * 2), rect.Right, rect.Y + rect.Height);
				return path;
			}
			// Mirror of the case above: down the right side, across the rounded bottom and up the
			// left side, open along the top.
			if (cornerType == CornerAdjust.BottomNoTop)
			{
				path.AddLine(rect.Right, rect.Y, rect.Right, rect.Y + rect.Height - (cornerRadius * 2));
				path.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y + rect.Height - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 0, 90);
				path.AddLine(rect.Right - (cornerRadius * 2), rect.Bottom, rect.X + (cornerRadius * 2), rect.Bottom);
				path.AddArc(rect.X, rect.Bottom - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 90, 90);
				path.AddLine(rect.X, rect.Bottom - (cornerRadius * 2), rect.X, rect.Y);
				return path;
			}

			// Top left
			if (cornerType == CornerAdjust.All ||
				cornerType == CornerAdjust.Top ||
				cornerType == CornerAdjust.TopLeft ||
				cornerType == CornerAdjust.Left || cornerType == CornerAdjust.LeftAndBottom)
			{
				path.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180, 90);
			}
			else
			{
				// A square corner is drawn as two lines of length twice the radius that meet at
				// the rectangle's corner, so the sides that follow start at the same points they
				// would after an arc.
				path.AddLine(rect.Left, rect.Top + (cornerRadius * 2), rect.Left, rect.Top);
				path.AddLine(rect.Left, rect.Top, rect.Left + (cornerRadius * 2), rect.Top);
			}
			path.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - (cornerRadius * 2), rect.Y);

			// Top right
			if (cornerType == CornerAdjust.All ||
				cornerType == CornerAdjust.Top ||
				cornerType == CornerAdjust.TopRight ||
				cornerType == CornerAdjust.Right || cornerType == CornerAdjust.RightAndBottom)
			{
				path.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);
			}
			else
			{
				// Square top-right corner: along the top to the corner, then down by twice the
				// radius.
				path.AddLine(rect.Right - (cornerRadius * 2), rect.Top, rect.Right, rect.Top);
				path.AddLine(rect.Right, rect.Top, rect.Right, rect.Top + (cornerRadius * 2));
			}
			path.AddLine(rect.Right, rect.Y + (cornerRadius * 2), rect.Right, rect.Y + rect.Height - (cornerRadius * 2));

			// Bottom Right
			if (cornerType == CornerAdjust.All ||
				cornerType == CornerAdjust.Bottom ||
				cornerType == CornerAdjust.BottomRight ||
				cornerType == CornerAdjust.Right || cornerType == CornerAdjust.LeftAndBottom || cornerType == CornerAdjust.RightAndBottom)
			{
				path.AddArc(rect.X + rect.Width - (cornerRadius * 2), rect.Y + rect.Height - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 0, 90);
			}
			else
			{
				// Square bottom-right corner: down to the corner, then left along the bottom.
				path.AddLine(rect.Right, rect.Bottom - (cornerRadius * 2), rect.Right, rect.Bottom);
				path.AddLine(rect.Right, rect.Bottom, rect.Right - (cornerRadius * 2), rect.Bottom);
			}
			path.AddLine(rect.Right - (cornerRadius * 2), rect.Bottom, rect.X + (cornerRadius * 2), rect.Bottom);

			// Bottom Left
			if (cornerType == CornerAdjust.All ||
				cornerType == CornerAdjust.Bottom ||
				cornerType == CornerAdjust.BottomLeft ||
				cornerType == CornerAdjust.Left || cornerType == CornerAdjust.LeftAndBottom || cornerType == CornerAdjust.RightAndBottom)
			{
				path.AddArc(rect.X, rect.Bottom - (cornerRadius * 2), cornerRadius * 2, cornerRadius * 2, 90, 90);
			}
			else
			{
				// Square bottom-left corner: left to the corner, then up; the left side and
				// CloseFigure complete the outline.
				path.AddLine(rect.Left + (cornerRadius * 2), rect.Bottom, rect.Left, rect.Bottom);
				path.AddLine(rect.Left, rect.Bottom, rect.Left, rect.Bottom - (cornerRadius * 2));
			}
			path.AddLine(rect.X, rect.Bottom - (cornerRadius * 2), rect.X, rect.Y + (cornerRadius * 2));

			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Sets smoothing and text hinting for a quality level. MediumHigh and High set the same
		/// two values. A value that matches none of the four checks leaves the Graphics settings as
		/// they were. The settings stay on g after the call.
		/// </summary>
		public static void SetGraphicsQuality(Graphics g, GraphicsQuality q)
		{
			if (q == GraphicsQuality.Medium)
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
			}

			if (q == GraphicsQuality.MediumHigh)
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			}

			if (q == GraphicsQuality.High)
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			}

			if (q == GraphicsQuality.Low)
			{
				g.SmoothingMode = SmoothingMode.HighSpeed;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
			}
		}

		/// <summary>
		/// Draws only an outline with every corner rounded. Both fill colors are Color.Transparent,
		/// so the fill step is skipped, and the two equal outline colors select a plain pen.
		/// </summary>
		public static void DrawRoundedRectangle(Graphics g, Rectangle rc, Color outlineColor, int outlineWidth, int cornerRadius)
		{
			DrawFilledRoundedRectangle(g, rc, outlineColor, outlineColor, 0, outlineWidth, Color.Transparent, Color.Transparent, 0, cornerRadius, CornerAdjust.All);
		}

		/// <summary>
		/// Draws only a fill. The outline colors are both Color.Transparent, so no outline is
		/// drawn; differing fill colors give a gradient at fillAngle and equal ones a solid fill.
		/// </summary>
		public static void FillRoundedRectangle(Graphics g, Rectangle rc, Color fillColor1, Color fillColor2, float fillAngle, int cornerRadius, CornerAdjust cornerAdjust)
		{
			DrawFilledRoundedRectangle(g, rc, Color.Transparent, Color.Transparent, 0, 0, fillColor1, fillColor2, fillAngle, cornerRadius, cornerAdjust);
		}

		/// <summary>
		/// Draws a solid fill and a solid outline with all corners rounded, by passing each color
		/// twice so that no gradient is chosen.
		/// </summary>
		public static void DrawFilledRoundedRectangle(Graphics g, Rectangle rc, Color outlineColor, int outlineWidth, Color fillColor, int cornerRadius)
		{
			DrawFilledRoundedRectangle(g, rc, outlineColor, outlineColor, 0, outlineWidth, fillColor, fillColor, 0, cornerRadius, CornerAdjust.All);
		}

		/// <summary>
		/// Paints the gray unchecked look in four layers inside a 1-pixel inset, then draws a black
		/// 1-pixel rounded border around the full rectangle. opacity is the alpha for every color
		/// and must be 0 to 255, or Color.FromArgb throws. rc is a struct copy, so the Inflate
		/// calls don't change the caller's rectangle.
		/// </summary>
		public static void DrawLayerButton_Unchecked(Graphics g, Rectangle rc, int opacity)
		{
			rc.Inflate(-1, -1);


			// Top 40% of the inset height. For a 100 by 30 button the inset is 98 by 28 and height
			// is (int)(28 × 0.4) = 11.
			int height = (int)((float)rc.Height * .4);
			Rectangle rcArea = new Rectangle(rc.Left, rc.Top, rc.Width, height);
			GraphicsPath path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.Top);//5
			// An angle of 90 runs the gradient downward from light gray to near black across the
			// top band.
			LinearGradientBrush brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 180, 180, 180), Color.FromArgb(opacity, 32, 32, 32), 90);

			brush.WrapMode = WrapMode.TileFlipX;
			g.FillPath(brush, path);
			brush.Dispose();

			// The lower band starts one row above the top band's end and is one row taller, so the
			// two fills overlap by a pixel. With the numbers above it spans y 11 to 29, and the
			// top band ends at y 12.
			rcArea = new Rectangle(rc.Left, rc.Top + height - 1, rc.Width, rc.Height - height + 1);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.Bottom);
			brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 32, 32, 32), Color.FromArgb(opacity, 75, 75, 75), 90);
			brush.WrapMode = WrapMode.TileFlipX;
			g.FillPath(brush, path);
			brush.Dispose();

			// The highlight stroke covers the top 25%, 7 rows in the example. It uses the open
			// TopNoBottom path, so a 3-pixel gradient pen draws the left, top and right sides but
			// no line across the middle.
			height = (int)((float)rc.Height * .25);
			rcArea = new Rectangle(rc.Left, rc.Top, rc.Width, height);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.TopNoBottom);//5
			brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 200, 200, 200), Color.FromArgb(opacity, 50, 50, 50), 90);
			brush.WrapMode = WrapMode.TileFlipX;

			Pen pen = new Pen(brush, 3);
			g.DrawPath(pen, path);
			pen.Dispose();
			brush.Dispose();

			// The remaining height gets an open BottomNoTop stroke in solid dark gray, which
			// completes the inner edge below the highlight.
			rcArea = new Rectangle(rc.Left, rc.Top + height, rc.Width, rc.Height - height);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.BottomNoTop);
			pen = new Pen(Color.FromArgb(opacity, 50, 50, 50), 3);
			g.DrawPath(pen, path);
			pen.Dispose();
			brush.Dispose();


			// Undoes the 1-pixel inset so the black border sits on the button's outer edge around
			// all the inner layers.
			rc.Inflate(1, 1);
			GraphicsUtility.DrawRoundedRectangle(g, rc, Color.FromArgb(opacity, 0, 0, 0), 1, 5);//5
		}

		/// <summary>
		/// Same layering as the unchecked button in white-to-orange-to-yellow tones. Its highlight
		/// stroke covers the top 30% instead of 25%.
		/// </summary>
		public static void DrawLayerButton_Hover(Graphics g, Rectangle rc, int opacity)
		{
			rc.Inflate(-1, -1);

			int height = (int)((float)rc.Height * .4);
			Rectangle rcArea = new Rectangle(rc.Left, rc.Top, rc.Width, height);
			GraphicsPath path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.Top);//5
			LinearGradientBrush brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 255, 255, 255), Color.FromArgb(opacity, 224, 116, 0), 90);
			brush.WrapMode = WrapMode.TileFlipX;
			g.FillPath(brush, path);
			brush.Dispose();

			rcArea = new Rectangle(rc.Left, rc.Top + height - 1, rc.Width, rc.Height - height + 1);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.Bottom);
			brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 224, 116, 0), Color.FromArgb(opacity, 255, 255, 0), 90);
			brush.WrapMode = WrapMode.TileFlipX;
			g.FillPath(brush, path);
			brush.Dispose();

			height = (int)((float)rc.Height * .3);
			rcArea = new Rectangle(rc.Left, rc.Top, rc.Width, height);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.TopNoBottom);//5
			brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 255, 255, 255), Color.FromArgb(opacity, 200, 108, 0), 90);
			brush.WrapMode = WrapMode.TileFlipX;

			Pen pen = new Pen(brush, 3);
			g.DrawPath(pen, path);
			pen.Dispose();
			brush.Dispose();


			rcArea = new Rectangle(rc.Left, rc.Top + height, rc.Width, rc.Height - height);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.BottomNoTop);
			pen = new Pen(Color.FromArgb(opacity, 200, 108, 0), 3);
			g.DrawPath(pen, path);
			pen.Dispose();
			brush.Dispose();

			rc.Inflate(1, 1);
			GraphicsUtility.DrawRoundedRectangle(g, rc, Color.FromArgb(opacity, 0, 0, 0), 1, 5);
		}

		/// <summary>
		/// The pressed look splits the fill at 50%. The top band goes from yellow to orange and the
		/// lower band is a flat orange, since both gradient ends are the same color. The solid
		/// orange stroke covers the top 60%, and a gradient pen strokes the rest.
		/// </summary>
		public static void DrawLayerButton_Click(Graphics g, Rectangle rc, int opacity)
		{
			rc.Inflate(-1, -1);

			int height = (int)((float)rc.Height * .5);
			Rectangle rcArea = new Rectangle(rc.Left, rc.Top, rc.Width, height);
			GraphicsPath path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.Top);//5
			LinearGradientBrush brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 255, 255, 0), Color.FromArgb(opacity, 224, 116, 0), 90);
			brush.WrapMode = WrapMode.TileFlipX;
			g.FillPath(brush, path);
			brush.Dispose();

			rcArea = new Rectangle(rc.Left, rc.Top + height - 1, rc.Width, rc.Height - height + 1);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.Bottom);
			brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 224, 116, 0), Color.FromArgb(opacity, 224, 116, 0), 90);
			brush.WrapMode = WrapMode.TileFlipX;
			g.FillPath(brush, path);
			brush.Dispose();

			height = (int)((float)rc.Height * .6);
			rcArea = new Rectangle(rc.Left, rc.Top, rc.Width, height);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.TopNoBottom);//5

			Pen pen = new Pen(Color.FromArgb(opacity, 200, 108, 0), 3);
			g.DrawPath(pen, path);
			pen.Dispose();
			brush.Dispose();


			rcArea = new Rectangle(rc.Left, rc.Top + height, rc.Width, rc.Height - height);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.BottomNoTop);
			brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 200, 108, 0), Color.FromArgb(opacity, 255, 225, 128), 90);
			brush.WrapMode = WrapMode.TileFlipX;

			pen = new Pen(brush, 3);
			g.DrawPath(pen, path);
			pen.Dispose();
			brush.Dispose();

			rc.Inflate(1, 1);
			GraphicsUtility.DrawRoundedRectangle(g, rc, Color.FromArgb(opacity, 0, 0, 0), 1, 5);
		}

		/// <summary>
		/// Checked look: the same 40% split and 25% highlight as the unchecked button, in pale
		/// yellow and orange tones.
		/// </summary>
		public static void DrawLayerButton_Checked(Graphics g, Rectangle rc, int opacity)
		{
			rc.Inflate(-1, -1);

			int height = (int)((float)rc.Height * .4);
			Rectangle rcArea = new Rectangle(rc.Left, rc.Top, rc.Width, height);
			GraphicsPath path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.Top);//5
			LinearGradientBrush brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 255, 255, 150), Color.FromArgb(opacity, 220, 110, 0), 90);
			brush.WrapMode = WrapMode.TileFlipX;
			g.FillPath(brush, path);
			brush.Dispose();

			rcArea = new Rectangle(rc.Left, rc.Top + height - 1, rc.Width, rc.Height - height + 1);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.Bottom);
			brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 220, 110, 0), Color.FromArgb(opacity, 250, 225, 0), 90);
			brush.WrapMode = WrapMode.TileFlipX;
			g.FillPath(brush, path);
			brush.Dispose();

			height = (int)((float)rc.Height * .25);
			rcArea = new Rectangle(rc.Left, rc.Top, rc.Width, height);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.TopNoBottom);//5
			brush = new LinearGradientBrush(rcArea, Color.FromArgb(opacity, 255, 255, 255), Color.FromArgb(opacity, 224, 116, 0), 90);
			brush.WrapMode = WrapMode.TileFlipX;

			Pen pen = new Pen(brush, 3);
			g.DrawPath(pen, path);
			pen.Dispose();
			brush.Dispose();


			rcArea = new Rectangle(rc.Left, rc.Top + height, rc.Width, rc.Height - height);
			path = GraphicsUtility.CreateRoundedRectanglePath(rcArea, 5, CornerAdjust.BottomNoTop);
			pen = new Pen(Color.FromArgb(opacity, 224, 116, 0), 3);
			g.DrawPath(pen, path);
			pen.Dispose();
			brush.Dispose();


			rc.Inflate(1, 1);
			GraphicsUtility.DrawRoundedRectangle(g, rc, Color.FromArgb(opacity, 0, 0, 0), 1, 5);
		}

		/// <summary>
		/// Fills, then outlines, the path for cornerType. For both fill and outline, equal colors
		/// give a solid brush or pen and differing colors give a gradient across rc at the given
		/// angle. Equal colors are skipped only when they are Color.Transparent itself: Color's ==
		/// also compares the known-color identity, so an ARGB-built transparent color is still
		/// painted. The outline is drawn after the fill so it stays on top.
		/// </summary>
		public static void DrawFilledRoundedRectangle(Graphics g, Rectangle rc, Color outlineColor1, Color outlineColor2, float outlineAngle, int outlineWidth, Color fillColor1, Color fillColor2, float fillAngle, int cornerRadius, CornerAdjust cornerType)
		{
			GraphicsPath path = CreateRoundedRectanglePath(rc, cornerRadius, cornerType);

			// Fill it.

			if (fillColor1 == fillColor2)
			{
				if (fillColor1 != Color.Transparent)
				{
					SolidBrush brsh = new SolidBrush(fillColor1);
					g.FillPath(brsh, path);
					brsh.Dispose();
				}
			}
			else
			{
				// The gradient spans rc rather than the path bounds, so the colors meet exactly at
				// rc's edges; TileFlipX mirrors the gradient where the path falls outside it.
				LinearGradientBrush fillBrush = new LinearGradientBrush(rc, fillColor1, fillColor2, fillAngle);
				fillBrush.WrapMode = WrapMode.TileFlipX;
				g.FillPath(fillBrush, path);
				fillBrush.Dispose();
			}

			// Outline it.
			if (outlineColor1 == outlineColor2)
			{
				if (outlineColor1 != Color.Transparent)
				{
					Pen outlinePen = new Pen(outlineColor1, outlineWidth);
					g.DrawPath(outlinePen, path);
					outlinePen.Dispose();
				}
			}
			else
			{
				// A gradient outline is made by wrapping a gradient brush in a pen of
				// outlineWidth; the pen is disposed before the brush it was built from.
				LinearGradientBrush outlineBrush = new LinearGradientBrush(rc, outlineColor1, outlineColor2, outlineAngle);
				outlineBrush.WrapMode = WrapMode.TileFlipX;
				Pen outlinePen = new Pen(outlineBrush, outlineWidth);
				g.DrawPath(outlinePen, path);
				outlinePen.Dispose();
				outlineBrush.Dispose();
			}
		}

		/// <summary>
		/// Fills using a white-to-black gradient whose profile colorBlend reshapes. The Blend
		/// factors give, at each position, the share of black blended in. A 1-pixel outline in
		/// outlineColor follows.
		/// </summary>
		public static void DrawRoundedRectangle(Graphics g, Rectangle rc, Color outlineColor, Blend colorBlend, float fillAngle, int cornerRadius, CornerAdjust cornerType)
		{
			GraphicsPath path = CreateRoundedRectanglePath(rc, cornerRadius, cornerType);

			LinearGradientBrush fillBrush = new LinearGradientBrush(rc, Color.White, Color.Black, fillAngle);
			fillBrush.Blend = colorBlend;
			g.FillPath(fillBrush, path);
			fillBrush.Dispose();

			Pen outlinePen = new Pen(outlineColor);
			g.DrawPath(outlinePen, path);
			outlinePen.Dispose();
		}

		/// <summary>
		/// Extension method that draws one near-aligned line clipped to rect, trimming with an
		/// ellipsis at the last character that fits.
		/// </summary>
		public static void DrawNormalString(this Graphics g, Font f, RectangleF rect, string text, Color foreColor)
		{
			SolidBrush shadowBrush = new SolidBrush(foreColor);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.FormatFlags = StringFormatFlags.NoWrap;
			g.DrawString(text, f, shadowBrush, rect, sf);

			sf.Dispose();
			shadowBrush.Dispose();
		}

		/// <summary>
		/// Same single-line layout as DrawNormalString using an underlined copy of f; the copy is
		/// disposed, and the caller's font is left as it was.
		/// </summary>
		public static void DrawUnderlinedString(Graphics g, Font f, RectangleF rect, string text, Color foreColor)
		{
			SolidBrush shadowBrush = new SolidBrush(foreColor);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Near;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.FormatFlags = StringFormatFlags.NoWrap;
			Font underlinedFont = new Font(f, FontStyle.Underline);
			g.DrawString(text, underlinedFont, shadowBrush, rect, sf);

			sf.Dispose();
			underlinedFont.Dispose();
			shadowBrush.Dispose();
		}

		/// <summary>
		/// Draws six copies in backColor around p, then the text in foreColor on top. The offsets
		/// lean down and right, such as (+2,+1) and (+1,+2), so the shadow looks heavier on that
		/// side.
		/// </summary>
		public static void DrawShadowedString(Graphics g, Font f, PointF p, string text, Color backColor, Color foreColor)
		{
			// Draw the string's drop shadow.
			SolidBrush shadowBrush = new SolidBrush(backColor);
			SolidBrush textBrush = new SolidBrush(foreColor);
			g.DrawString(text, f, shadowBrush, new PointF(p.X - 1, p.Y));
			g.DrawString(text, f, shadowBrush, new PointF(p.X + 1, p.Y));
			g.DrawString(text, f, shadowBrush, new PointF(p.X + 2, p.Y + 1));
			g.DrawString(text, f, shadowBrush, new PointF(p.X, p.Y - 1));
			g.DrawString(text, f, shadowBrush, new PointF(p.X, p.Y + 1));
			g.DrawString(text, f, shadowBrush, new PointF(p.X + 1, p.Y + 2));
			// The foreground is drawn last so that no shadow copy covers it.
			g.DrawString(text, f, textBrush, p);
			shadowBrush.Dispose();
			textBrush.Dispose();
		}

		/// <summary>
		/// Extension overload that draws the shadowed text near-aligned.
		/// </summary>
		public static void DrawShadowedString(this Graphics g, Font f, RectangleF rect, string text, Color backColor, Color foreColor)
		{
			DrawShadowedString(g, f, rect, text, backColor, foreColor, StringAlignment.Near);
		}

		/// <summary>
		/// Rectangle form of the shadow effect: one line with ellipsis trimming and the chosen
		/// horizontal alignment. Every shadow copy uses the same width and height as rect, so the
		/// copies are trimmed the same way as the main text.
		/// </summary>
		public static void DrawShadowedString(Graphics g, Font f, RectangleF rect, string text, Color backColor, Color foreColor, StringAlignment align)
		{
			// Draw the string's drop shadow.
			SolidBrush shadowBrush = new SolidBrush(backColor);
			SolidBrush textBrush = new SolidBrush(foreColor);
			StringFormat sf = new StringFormat();
			sf.Alignment = align;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.FormatFlags = StringFormatFlags.NoWrap;
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X - 1, rect.Y, rect.Width, rect.Height), sf);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X + 1, rect.Y, rect.Width, rect.Height), sf);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X + 2, rect.Y + 1, rect.Width, rect.Height), sf);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X, rect.Y - 1, rect.Width, rect.Height), sf);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X, rect.Y + 1, rect.Width, rect.Height), sf);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X + 1, rect.Y + 2, rect.Width, rect.Height), sf);
			g.DrawString(text, f, textBrush, rect, sf);
			sf.Dispose();
			shadowBrush.Dispose();
			textBrush.Dispose();
		}
		/// <summary>
		/// Like the overload above, but uses the caller's StringFormat as given and doesn't dispose
		/// it, so the caller owns it.
		/// </summary>
		public static void DrawShadowedString(Graphics g, Font f, RectangleF rect, string text, Color backColor, Color foreColor, StringFormat sf)
		{
			// Draw the string's drop shadow.
			SolidBrush shadowBrush = new SolidBrush(backColor);
			SolidBrush textBrush = new SolidBrush(foreColor);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X - 1, rect.Y, rect.Width, rect.Height), sf);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X + 1, rect.Y, rect.Width, rect.Height), sf);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X + 2, rect.Y + 1, rect.Width, rect.Height), sf);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X, rect.Y - 1, rect.Width, rect.Height), sf);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X, rect.Y + 1, rect.Width, rect.Height), sf);
			g.DrawString(text, f, shadowBrush, new RectangleF(rect.X + 1, rect.Y + 2, rect.Width, rect.Height), sf);
			g.DrawString(text, f, textBrush, rect, sf);
			shadowBrush.Dispose();
			textBrush.Dispose();
		}

		/// <summary>
		/// Point form of the outline effect with horizontal text.
		/// </summary>
		public static void DrawOutlinedString(Graphics g, Font f, PointF p, string text, Color backColor, Color foreColor, StringAlignment align)
		{
			DrawOutlinedString(g, f, p, text, backColor, foreColor, align, false);
		}

		/// <summary>
		/// Outlines text with four copies in backColor offset one pixel left, right, up and down,
		/// then draws foreColor on top. At a point, Far alignment ends the text at p, and Center
		/// centers it on p. Setting FormatFlags replaces the flags rather than adding to them.
		/// </summary>
		public static void DrawOutlinedString(Graphics g, Font f, PointF p, string text, Color backColor, Color foreColor, StringAlignment align, bool directionVertical)
		{
			SolidBrush outlineBrush = new SolidBrush(backColor);
			SolidBrush textBrush = new SolidBrush(foreColor);
			StringFormat sf = new StringFormat();
			sf.Alignment = align;
			if (directionVertical)
			{
				sf.FormatFlags = StringFormatFlags.DirectionVertical;
			}
			g.DrawString(text, f, outlineBrush, new PointF(p.X - 1, p.Y), sf);
			g.DrawString(text, f, outlineBrush, new PointF(p.X + 1, p.Y), sf);
			g.DrawString(text, f, outlineBrush, new PointF(p.X, p.Y - 1), sf);
			g.DrawString(text, f, outlineBrush, new PointF(p.X, p.Y + 1), sf);
			g.DrawString(text, f, textBrush, p, sf);
			outlineBrush.Dispose();
			textBrush.Dispose();
		}

		/// <summary>
		/// Same four-way outline with the default format, so the text starts at p.
		/// </summary>
		public static void DrawOutlinedString(Graphics g, Font f, PointF p, string text, Color backColor, Color foreColor)
		{
			SolidBrush outlineBrush = new SolidBrush(backColor);
			SolidBrush textBrush = new SolidBrush(foreColor);
			g.DrawString(text, f, outlineBrush, new PointF(p.X - 1, p.Y));
			g.DrawString(text, f, outlineBrush, new PointF(p.X + 1, p.Y));
			g.DrawString(text, f, outlineBrush, new PointF(p.X, p.Y - 1));
			g.DrawString(text, f, outlineBrush, new PointF(p.X, p.Y + 1));
			g.DrawString(text, f, textBrush, p);
			outlineBrush.Dispose();
			textBrush.Dispose();
		}

		/// <summary>
		/// Rectangle form of the outline effect with near alignment.
		/// </summary>
		public static void DrawOutlinedString(Graphics g, Font f, RectangleF rect, string text, Color backColor, Color foreColor)
		{
			DrawOutlinedString(g, f, rect, text, backColor, foreColor, StringAlignment.Near);
		}

		/// <summary>
		/// Single-line outlined text within rect, trimmed with an ellipsis. All copies share the
		/// format so they line up with the front text.
		/// </summary>
		public static void DrawOutlinedString(Graphics g, Font f, RectangleF rect, string text, Color backColor, Color foreColor, StringAlignment align)
		{
			SolidBrush outlineBrush = new SolidBrush(backColor);
			SolidBrush textBrush = new SolidBrush(foreColor);
			StringFormat sf = new StringFormat();
			sf.Alignment = align;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.FormatFlags = StringFormatFlags.NoWrap;
			g.DrawString(text, f, outlineBrush, new RectangleF(rect.X - 1, rect.Y, rect.Width, rect.Height), sf);
			g.DrawString(text, f, outlineBrush, new RectangleF(rect.X + 1, rect.Y, rect.Width, rect.Height), sf);
			g.DrawString(text, f, outlineBrush, new RectangleF(rect.X, rect.Y - 1, rect.Width, rect.Height), sf);
			g.DrawString(text, f, outlineBrush, new RectangleF(rect.X, rect.Y + 1, rect.Width, rect.Height), sf);
			g.DrawString(text, f, textBrush, rect, sf);
			sf.Dispose();
			outlineBrush.Dispose();
			textBrush.Dispose();
		}

		/// <summary>
		/// Draws image with its alpha scaled by opacity. Values above 1 are clamped to 1, and
		/// values below 0 are passed through unchanged. If remapColor isn't Color.White, pure white
		/// pixels are replaced by it before drawing.
		/// </summary>
		public static void DrawTransparentImage(Graphics g, Image image, Rectangle rc, float opacity, Color remapColor)
		{
			if (opacity > 1)
			{
				opacity = 1.0f;
			}
			// creating color matrix
			ColorMatrix cm = new ColorMatrix(new float[][] { 
														new float[] { 1, 0, 0, 0, 0}, 
														new float[] { 0, 1, 0, 0, 0},
														new float[] { 0, 0, 1, 0, 0},
														new float[] { 0, 0, 0, opacity, 0}, 
														new float[] { 0, 0, 0, 0, 1}});

			//create image attributes
			ImageAttributes ia = new ImageAttributes();
			using (ia)
			{
				ia.SetColorMatrix(cm);

				if (remapColor != Color.White)
				{
					ColorMap colorMap = new ColorMap();
					colorMap.OldColor = Color.White;
					colorMap.NewColor = remapColor;
					ia.SetRemapTable(new ColorMap[] { colorMap });
				}

				// Only when rc is larger than the image in both directions is the image drawn at
				// its own pixel size at rc's top-left. Otherwise it is scaled to fill rc.
				if (rc.Height > image.Height && rc.Width > image.Width)
				{
					rc = new Rectangle(rc.Left, rc.Top, image.Width, image.Height);
				}

				g.DrawImage(image, rc, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
			}
		}

		public static void DrawTransparentImage(Graphics g, Image image, Rectangle rc, float opacity)
		{
			DrawTransparentImage(g, image, rc, opacity, Color.White);

		}


		/// <summary>
		/// Maps a 0–255 byte alpha to the 0–1 range: 128 gives about 0.502. Values above 255 are
		/// then clamped to 1 by the float overload.
		/// </summary>
		public static void DrawTransparentImage(Graphics g, Image image, Rectangle rc, int opacity)
		{
			float dOpacity = (float)opacity / (float)255;
			DrawTransparentImage(g, image, rc, dOpacity, Color.White);
		}

		public static void DrawTransparentImage(Graphics g, Image image, Rectangle rc, int opacity, Color remapColor)
		{
			float dOpacity = (float)opacity / (float)255;
			DrawTransparentImage(g, image, rc, dOpacity, remapColor);
		}

		/// <summary>
		/// Adds the fraction p of 255 to each color channel, keeps alpha, and caps channels at 255.
		/// For (100,200,250) with p 0.2, 51 is added, giving (151,251,255).
		/// </summary>
		public static Color Brighten(Color color, double p)
		{
			return Color.FromArgb(color.A, Math.Min(255, color.R + (int)(p * 255)), Math.Min(255, color.G + (int)(p * 255)), Math.Min(255, color.B + (int)(p * 255)));
		}

		/// <summary>
		/// Subtracts the fraction p of 255 from each channel, with a floor of 0. A negative p
		/// raises channels instead, and one pushed past 255 makes Color.FromArgb throw.
		/// </summary>
		public static Color Darken(Color color, double p)
		{
			return Color.FromArgb(color.A, Math.Max(0, color.R - (int)(p * 255)), Math.Max(0, color.G - (int)(p * 255)), Math.Max(0, color.B - (int)(p * 255)));
		}


		/// <summary>
		/// Draws a horizontal legend in the top quarter of rect. It walks palette.ColorArray from
		/// the last entry to the first and lays out boxes from the legend's right edge toward the
		/// left. Each box blends from the previous entry's color to the current one, and its value
		/// label is drawn with a white-on-black outline.
		/// </summary>
		public static void DrawPalette(Graphics g, ContourPalette palette, Font font, Rectangle rect)
		{
			Pen rectPen = new Pen(Color.Black);
			SolidBrush textBrush = new SolidBrush(Color.Black);
			StringFormat sf = new StringFormat();
			sf.Trimming = StringTrimming.EllipsisCharacter;
			Font smallFont = new Font("Arial", 7f);
			Rectangle rcLegend = new Rectangle(rect.Left, rect.Top, rect.Width, (int)Math.Round((double)rect.Height * .25, 0));
			Color oldColor = Color.Transparent;
			double dOldValue = double.MinValue;

			RectangleF recOld = RectangleF.Empty;

			// palette.Transparency is read as a percentage and scaled to a 0–255 alpha: 60 gives
			// 153.
			int opacity = (int)Math.Round((palette.Transparency / 100d) * 255, 0);

			LinearGradientBrush brush = null;
			Pen outlinePen = new Pen(new SolidBrush(Color.FromArgb(opacity, palette.OutlineColor)), palette.OutlineWidth);
			for (int i = palette.ColorArray.Count - 1; i >= 0; i--)
			{
				ValueColor vc = palette.ColorArray[i];
				if (recOld != RectangleF.Empty)
				{
					// The box width is the gap between this value's and the previous value's
					// positions from GetHorizontal. The new box sits directly to the left of the
					// previous one, so the boxes line up edge to edge.
					float width = (float)Math.Round((double)(GetHorizontal(vc.Value, palette, rcLegend) - GetHorizontal(dOldValue, palette, rcLegend)), 0);
					RectangleF recCB = new RectangleF(recOld.Left - width, rcLegend.Top, width, rcLegend.Height);

					// A box with zero or negative width isn't filled, but recOld still moves to
					// it, so later boxes continue from the same left edge.
					if (recCB.Width > 0)
					{
						RectangleF hGradientRect = new RectangleF(recCB.Left, recCB.Top - 1, recCB.Width, recCB.Height + 2);
						// An angle of 180 makes the gradient run leftward, so the previous entry's
						// color is at the box's right edge and this entry's color at its left
						// edge.
						brush = new LinearGradientBrush(hGradientRect, Color.FromArgb(opacity, oldColor), Color.FromArgb(opacity, vc.Color), 180f);
						g.FillRectangle(brush, recCB);
					}



					recOld = recCB;

					// Labels are drawn only when the box is wider than 15 pixels, which keeps
					// narrow boxes from overlapping labels. The first entry is always labelled,
					// and it is aligned Near so that the text starts at the legend's left end
					// instead of being centered over it.
					if (i == 0 || width > 15)
					{
						StringAlignment alignment = StringAlignment.Center;
						if (i == 0)
						{
							alignment = StringAlignment.Near;
						}
						DrawOutlinedString(g, smallFont, new PointF(recOld.Left, rcLegend.Top + (float)rect.Height * .3f), vc.Value.ToString(), Color.Black, Color.White, alignment);
					}
				}
				else
				{
					// The first entry visited, the last in the list, has no box. It sets a
					// zero-width start at the legend's right edge, and its label is right-aligned
					// to end there.
					recOld = (RectangleF)new Rectangle(rcLegend.Right, rcLegend.Top, 0, rcLegend.Height);
					DrawOutlinedString(g, smallFont, new PointF(recOld.Right, rcLegend.Top + (float)rect.Height * .3f), vc.Value.ToString(), Color.Black, Color.White, StringAlignment.Far);
				}

				dOldValue = vc.Value;
				oldColor = vc.Color;
			}


			sf.Alignment = StringAlignment.Far;

			g.DrawRectangle(rectPen, rcLegend);
			smallFont.Dispose();
			if (brush != null)
			{
				brush.Dispose();
			}
			outlinePen.Dispose();
			sf.Dispose();
			rectPen.Dispose();
			textBrush.Dispose();
		}
		/// <summary>
		/// Maps a value to an x offset within the legend. The share returned by palette.GetPercent
		/// is flipped with 1 minus it, so a larger share moves the point left. With width 200 and
		/// share 0.25 the result is 200 × 0.75 − 5 = 145. The 5-pixel offset cancels when
		/// DrawPalette takes differences.
		/// </summary>
		private static float GetHorizontal(double value, ContourPalette palette, Rectangle rc)
		{
			double dLegendWidth = rc.Width;
			double dPercent = 1 - palette.GetPercent(value);
			return (float)Math.Round(dLegendWidth * dPercent, 0) - 5;
		}

		/// <summary>
		/// Draws a 50-pixel ring at centerPoint and a 30-degree wedge pointing toward endPoint. The
		/// wedge's radius equals the distance between the two points. Each shape gets a translucent
		/// black copy one pixel down and right, drawn first as a shadow. Antialiasing stays
		/// switched on for g after the call.
		/// </summary>
		public static void DrawPathGeometry(Graphics g, Point centerPoint, Point endPoint, Color startColor, Color endColor)
		{
			g.SmoothingMode = SmoothingMode.AntiAlias;

			int innerWidth = 50;
			Pen arrowPen = new Pen(Color.Yellow, 2);
			Pen outline = new Pen(Color.FromArgb(200, Color.Black), 4);

			Rectangle rcInner = new Rectangle(centerPoint.X - innerWidth / 2, centerPoint.Y - innerWidth / 2, innerWidth, innerWidth);
			Rectangle rc2 = new Rectangle(rcInner.X + 1, rcInner.Y + 1, rcInner.Width, rcInner.Height);
			// The distance is rounded and then doubled to get the diameter of the circle the wedge
			// comes from. For center (100,100) and end (130,140) the distance is 50, so rc is
			// (50,50,100,100).
			int width = (int)Math.Round(Math.Sqrt(Math.Pow(endPoint.X - centerPoint.X, 2) + Math.Pow(endPoint.Y - centerPoint.Y, 2)), 0) * 2;
			Rectangle rc = new Rectangle(centerPoint.X - width / 2, centerPoint.Y - width / 2, width, width);
			Rectangle rc1 = new Rectangle(rc.X + 1, rc.Y + 1, rc.Width, rc.Height);

			g.DrawEllipse(outline, rc2);
			// When the two points coincide there is no direction or radius, so only the rings are
			// drawn. This check also keeps the point-to-point gradient brush from receiving two
			// equal points.
			if (centerPoint != endPoint)
			{
				// The wedge starts 15 degrees before the direction angle and sweeps 30, so it is
				// centered on the line to endPoint.
				g.DrawPie(outline, rc1, (float)Angle(centerPoint, endPoint) - 15, 30);				
				Brush brush;
				if (startColor == endColor)
				{
					brush = new SolidBrush(startColor);
				}
				else
				{
					brush = new LinearGradientBrush(centerPoint, endPoint, startColor, endColor);
				}				
				g.FillPie(brush, rc, (float)Angle(centerPoint, endPoint) - 15, 30);				
				g.DrawPie(arrowPen, rc, (float)Angle(centerPoint, endPoint) - 15, 30);
			}
			
			g.DrawEllipse(arrowPen, rcInner);
		}

		/// <summary>
		/// Returns the direction from p1 to p2 in degrees, from 0 up to 360, measured from the
		/// positive x axis toward positive y. On screen, where y grows downward, that is clockwise,
		/// the same convention DrawPie uses. Equal points give 0.
		/// </summary>
		public static double Angle(Point p1, Point p2)
		{
			double x1 = p1.X;
			double y1 = p1.Y;

			double x2 = p2.X;
			double y2 = p2.Y;

			double dx = (x2 - x1);
			double dy = (y2 - y1);

			double angle = 0;

			if (dx == 0)
			{
				if (dy == 0)
				{
					angle = 0;
				}
				else if (dy > 0)
				{
					angle = Math.PI / 2;
				}
				else
				{
					angle = (Math.PI * 3) / 2;
				}
			}
			else if (dy == 0)
			{
				if (dx > 0)
				{
					angle = 0;
				}
				else
				{
					angle = Math.PI;
				}
			}
			else if (dx < 0)
			{
				// Atan only covers −90 to 90 degrees, so points to the left add π. For a step of
				// (−1,1), Atan(−1) + π = 3π/4, which is 135 degrees.
				angle = Math.Atan(dy / dx) + Math.PI;
			}
			else if (dy < 0)
			{
				// Points right and up, with negative dy, would give a negative angle, so 2π is
				// added. For (1,−1), the result is 7π/4, which is 315 degrees.
				angle = Math.Atan(dy / dx) + (2 * Math.PI);
			}
			else
			{
				angle = Math.Atan(dy / dx);
			}
			angle = (angle * 180) / Math.PI;
			return (angle);

		}

		/// <summary>
		/// Fills the ellipse inside rectangle with a half-transparent gradient, yellow at the top
		/// blending to orange at the bottom.
		/// </summary>
		public static void DrawGlow(Graphics g, Rectangle rectangle)
		{
			LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.FromArgb(128, Color.Yellow), Color.FromArgb(128, Color.Orange), 90);
			g.FillEllipse(brush, rectangle);
			brush.Dispose();
		}
	}
}
