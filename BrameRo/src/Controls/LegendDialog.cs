using System;
using System.Collections.Generic;
using System.Drawing;
using BrameRo.Controls.Dialog;
using BrameRo.Properties;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Controls
{
    /// <summary>
    /// The map legend: for every active layer marked "show in legend", top to bottom in map
    /// order, its caption and its legend image (scaled down to the panel's width), or its
    /// palette when it has no image. CanvasHeight is the height all entries need, so the host
    /// form can fit itself to it.
    /// </summary>
    public class LegendDialog : DialogBase
    {
        private const int PaletteHeight = 40;
        private const int EntryGap = 6;

        private LayerList _layers;
        private int _canvasHeight;
        private List<LayerBase> _entries;

        public LegendDialog()
        {
            this._entries = new List<LayerBase>();
            this._canvasHeight = 50;
            this.Name = "LegendDialog";
        }

        public LayerList Layers
        {
            get { return this._layers; }
            set
            {
                this._layers = value;
                LayoutLegend();
            }
        }

        /// <summary>
        /// Height of the legend's content. Recomputed on every Refresh and whenever Layers is
        /// set.
        /// </summary>
        public int CanvasHeight
        {
            get { return this._canvasHeight; }
            set { this._canvasHeight = value; }
        }

        /// <summary>
        /// Rebuilds the entry list before repainting, so CanvasHeight is current right after.
        /// </summary>
        public override void Refresh()
        {
            LayoutLegend();
            base.Refresh();
        }

        private void LayoutLegend()
        {
            this._entries.Clear();
            int height = 0;

            if (this._layers != null)
            {
                foreach (LayerGroup group in this._layers)
                {
                    foreach (LayerBase layer in group)
                    {
                        if (layer != null && layer.Active && layer.ShowInLegend)
                        {
                            this._entries.Add(layer);
                            height += EntryHeight(layer) + EntryGap;
                        }
                    }
                }
            }

            // Empty, it still leaves room for the "no legend" line.
            this._canvasHeight = Math.Max(height, Settings.Default.LayerButtonFont.Height + EntryGap);
        }

        private int EntryHeight(LayerBase layer)
        {
            int height = Settings.Default.LayerButtonFont.Height + 2;
            Image image = layer.LegendImage;
            if (image != null)
                height += ImageSize(image).Height;
            else if (layer.Palette != null && layer.Palette.ColorArray != null && layer.Palette.ColorArray.Count > 0)
                height += PaletteHeight;
            return height;
        }

        /// <summary>
        /// The image's size, shrunk to the content width when wider; never enlarged.
        /// </summary>
        private Size ImageSize(Image image)
        {
            int width = Math.Max(1, this.ChildControlsRect.Width);
            if (image.Width <= width)
                return image.Size;
            return new Size(width, Math.Max(1, image.Height * width / image.Width));
        }

        protected override void Draw(Graphics g)
        {
            base.Draw(g);

            if (this.IsCollapsing || this.IsShrinking || this.State == BaseState.Closed)
                return;

            Rectangle area = this.ChildControlsRect;
            Font font = Settings.Default.LayerButtonFont;
            int opacity = Math.Min(255, this.HoverOpacity + this.ControlBoxOpacity);
            Color textColor = Color.FromArgb(opacity, Settings.Default.LayerButtonFontColor);
            Color shadowColor = Color.FromArgb(opacity, Color.Black);

            Region oldClip = g.Clip;
            g.SetClip(area);

            if (this._entries.Count == 0)
            {
                GraphicsUtility.DrawShadowedString(g, font, new RectangleF(area.Left, area.Top, area.Width, font.Height + 2),
                    "No active layers with a legend.", shadowColor, textColor);
            }

            int top = area.Top;
            foreach (LayerBase layer in this._entries)
            {
                GraphicsUtility.DrawShadowedString(g, font, new RectangleF(area.Left, top, area.Width, font.Height + 2),
                    layer.Caption, shadowColor, textColor);
                top += font.Height + 2;

                Image image = layer.LegendImage;
                if (image != null)
                {
                    Size size = ImageSize(image);
                    GraphicsUtility.DrawTransparentImage(g, image, new Rectangle(area.Left, top, size.Width, size.Height), opacity);
                    top += size.Height;
                }
                else if (layer.Palette != null && layer.Palette.ColorArray != null && layer.Palette.ColorArray.Count > 0)
                {
                    GraphicsUtility.DrawPalette(g, layer.Palette, font, new Rectangle(area.Left, top, area.Width, PaletteHeight));
                    top += PaletteHeight;
                }
                top += EntryGap;
            }

            g.Clip = oldClip;
        }
    }
}
