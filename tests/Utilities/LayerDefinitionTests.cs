using System;
using System.IO;
using System.Linq;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using Xunit;

namespace BrameRo.Tests.Utilities
{
    public class LayerDefinitionTests
    {
        static LayerDynamic Warnings(string caption)
        {
            // The name replaces spaces with underscores, while the caption keeps them.
            LayerDynamic layer = new LayerDynamic(caption.Replace(" ", "_"), Path.Combine(Path.GetTempPath(), "warnings.shp"));
            layer.Caption = caption;
            layer.Comments = "Severe weather warnings";
            layer.UpdateUrls.Add(new DownloadUrl("http://127.0.0.1:8765/warnings/current.zip"));
            layer.UpdateInterval = 5;
            return layer;
        }

        [Fact]
        public void LayerDefinitionAndRecentLayersRoundTrip()
        {
            LayerDefinition written = new LayerDefinition(Warnings("Storm Warnings"), "Alerts");
            // Builds a layer back from the text another definition produced.
            LayerDefinition read = new LayerDefinition(written.Definition);

            LayerDynamic layer = Assert.IsType<LayerDynamic>(read.Layer);
            Assert.Equal("Storm_Warnings", layer.Name);
            Assert.Equal("Storm Warnings", layer.Caption);
            Assert.Equal("Severe weather warnings", layer.Comments);
            Assert.Equal(5, layer.UpdateInterval);
            Assert.Equal("http://127.0.0.1:8765/warnings/current.zip", layer.UpdateUrls.Single().Uri.ToString());

            LayerDefinitionCollection recent = new LayerDefinitionCollection();
            recent.AddToList(written);
            recent.AddToList(new LayerDefinition(Warnings("Flood Warnings"), "Alerts"));
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            recent.SaveLayers(file);

            LayerDefinitionCollection loaded = new LayerDefinitionCollection();
            loaded.LoadLayersFromDisk(file);
            // Flood was added last, so it comes first.
            Assert.Equal(new[] { "Flood Warnings", "Storm Warnings" }, loaded.Layers.Select(d => d.Layer.Caption));
        }

        [Fact]
        public void MarkupInPathsAndFieldsTheRepositionFlagAndSourceUrlsSurviveRepeatedSaves()
        {
            LayerDynamic layer = Warnings("Storm Warnings");
            layer.RefreshOnReposition = true;
            layer.EffectSettings = new EffectsSettings(ContourMode.Custom);
            // "<" and "&" must survive escaping through two save-and-read cycles.
            layer.EffectSettings.Field = "HAIL<1";
            layer.PalettePath = "Storms & Hail.pal";
            layer.SourceUrls.Add(new DownloadUrl("http://127.0.0.1:8765/warnings/counties.zip"));

            // Saved, read back, saved again and read back once more.
            LayerDynamic read = (LayerDynamic)new LayerDefinition(new LayerDefinition(layer, "Alerts").Definition).Layer;
            read = (LayerDynamic)new LayerDefinition(new LayerDefinition(read, "Alerts").Definition).Layer;

            Assert.True(read.RefreshOnReposition);
            Assert.Equal("HAIL<1", read.EffectSettings.Field);
            Assert.Equal("Storms & Hail.pal", read.PalettePath);
            // After the round trip, the source URL is also listed after the update URL.
            Assert.Equal(new[] { "current.zip", "counties.zip" }, read.UpdateUrls.Select(u => u.Uri.Segments.Last()));
            // The source URL comes back marked to download once.
            Assert.True(read.SourceUrls.Single().DownloadOnce);
        }

        [Fact]
        public void RecentLayersKeepTwentyWithTheNewestFirstAndNoRepeats()
        {
            LayerDefinitionCollection recent = new LayerDefinitionCollection();
            for (int i = 0; i < 25; i++)
            {
                recent.AddToList(new LayerDefinition(Warnings("Layer " + i), "Alerts"));
            }
            // Of the 25 added, only 5 to 24 remain. Re-adding Layer 10 moves it to the front
            // rather than adding a copy.
            recent.AddToList(new LayerDefinition(Warnings("Layer 10"), "Alerts"));

            Assert.Equal(20, recent.Layers.Count);
            Assert.Equal("Layer 10", recent.Layers[0].Layer.Caption);
            Assert.Single(recent.Layers, d => d.Layer.Caption == "Layer 10");
        }

        [Fact]
        public void ALayerWithRestrictionsIsNotLoaded()
        {
            // No decoder for restrictions is written, so such a layer is refused, not loaded
            // without them.
            LayerDefinition read = new LayerDefinition("<layer><name>Lightning</name><binarydata>c2VjcmV0</binarydata></layer>");

            // The definition yields no layer at all.
            Assert.Null(read.Layer);
            Assert.Throws<NotSupportedException>(() => EncryptionUtility.Decrypt("c2VjcmV0", "key"));
        }
    }
}
