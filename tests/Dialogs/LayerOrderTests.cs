using System;
using System.Drawing;
using System.IO;
using System.Linq;
using BrameRo.Controls;
using BrameRo.Utilities.Classes.Layers;
using Xunit;

namespace BrameRo.Tests.Dialogs
{
    /// <summary>
    /// The rules a drag in the Layers panel rests on: where a dragged strip lands
    /// (LayerPanel.FindDropTarget: upper half of a row drops before it, lower half after it) and
    /// the order the map's layer list takes when the map moves the layer or group there.
    /// </summary>
    public class LayerOrderTests
    {
        static LayerList Layers()
        {
            string project = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ttkgp");
            File.WriteAllText(project, "[TatukGIS]\n");
            LayerList layers = new LayerList(null, project);
            foreach (string name in new[] { "radar", "warnings" })
                layers.AddLayer(new LayerStatic(name, Path.Combine(Path.GetTempPath(), name + ".shp")), "Weather");
            foreach (string name in new[] { "counties", "roads", "rivers" })
                layers.AddLayer(new LayerStatic(name, Path.Combine(Path.GetTempPath(), name + ".shp")), "Base");
            return layers;
        }

        /// <summary>
        /// Layer names from the top of the map (ZOrder 0) down.
        /// </summary>
        static string[] Order(LayerList layers)
        {
            return layers.Cast<LayerGroup>().SelectMany(g => g.Cast<LayerBase>()).OrderBy(l => l.ZOrder).Select(l => l.Name).ToArray();
        }

        /// <summary>
        /// The 8 pixel strip a drag is hit-tested with, centred on y.
        /// </summary>
        static Rectangle Strip(int y)
        {
            return new Rectangle(6, y - 4, 194, 8);
        }

        // Two panels as the dialog stacks them: a 20 pixel title, 2 pixels, 46 per layer, 4
        // pixels between panels; and the three buttons of the second one.
        static readonly Rectangle[] Panels = { new Rectangle(6, 22, 194, 114), new Rectangle(6, 140, 194, 160) };
        static readonly Rectangle[] BaseButtons = { new Rectangle(8, 162, 189, 44), new Rectangle(8, 208, 189, 44), new Rectangle(8, 254, 189, 44) };

        [Fact]
        public void AStripOnTheUpperHalfDropsBeforeTheLowerHalfAfterAndElsewhereNowhere()
        {
            bool after;
            Assert.Equal(1, LayerPanel.FindDropTarget(Strip(150), Panels, out after));
            Assert.False(after);
            Assert.Equal(0, LayerPanel.FindDropTarget(Strip(120), Panels, out after));
            Assert.True(after);
            Assert.Equal(-1, LayerPanel.FindDropTarget(Strip(600), Panels, out after));
            // Across the gap between two panels the first one touched wins.
            Assert.Equal(0, LayerPanel.FindDropTarget(Strip(138), Panels, out after));
            Assert.True(after);
        }

        [Fact]
        public void ALayerDroppedOnTheUpperHalfOfAnotherGoesJustAboveIt()
        {
            LayerList layers = Layers();
            bool after;
            int target = LayerPanel.FindDropTarget(Strip(170), BaseButtons, out after);
            Assert.Equal(0, target);

            layers.MoveLayer(layers.GetLayer("rivers"), layers.GetLayer("counties"), !after);

            Assert.Equal(new[] { "radar", "warnings", "rivers", "counties", "roads" }, Order(layers));
        }

        [Fact]
        public void ALayerDroppedOnTheLowerHalfOfALayerInAnotherGroupJoinsThatGroupBelowIt()
        {
            LayerList layers = Layers();
            Rectangle[] weatherButtons = { new Rectangle(8, 44, 189, 44), new Rectangle(8, 90, 189, 44) };
            bool after;
            int target = LayerPanel.FindDropTarget(Strip(80), weatherButtons, out after);
            Assert.Equal(0, target);
            Assert.True(after);

            layers.MoveLayer(layers.GetLayer("roads"), layers.GetLayer("radar"), !after);

            Assert.Equal(new[] { "radar", "roads", "warnings", "counties", "rivers" }, Order(layers));
            Assert.Equal("Weather", layers.GetGroupFromLayer("roads").Name);
            Assert.Equal(new[] { "Weather", "Base" }, layers.Cast<LayerGroup>().Select(g => g.Name));
        }

        [Fact]
        public void AGroupDraggedByItsTitleOntoTheUpperHalfOfAnotherMovesAboveItWithAllItsLayers()
        {
            LayerList layers = Layers();
            // The Base title dragged up over the Weather panel; the dragged panel itself is not
            // among the targets.
            bool after;
            int target = LayerPanel.FindDropTarget(Strip(40), new[] { Panels[0] }, out after);
            Assert.Equal(0, target);
            Assert.False(after);

            layers.MoveGroup(layers.Get("Base"), layers.Get("Weather"), !after);

            Assert.Equal(new[] { "Base", "Weather" }, layers.Cast<LayerGroup>().Select(g => g.Name));
            Assert.Equal(new[] { "counties", "roads", "rivers", "radar", "warnings" }, Order(layers));
        }
    }
}
