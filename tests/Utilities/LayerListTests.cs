using System;
using System.IO;
using System.Linq;
using AxTatukGIS_DK;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using Xunit;

namespace BrameRo.Tests.Utilities
{
    public class LayerListTests
    {
        [Fact]
        public void MapLayersAndGroupsAreSavedInTheProjectAndReadBack()
        {
            // A fresh name each run, since File.Copy throws when the target exists.
            string project = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ttkgp");
            // The shipped starter map: the user's copy holds what was saved into it.
            File.Copy(Path.Combine(IOUtility.GetApplicationRoot(), "Data", "Starter.map"), project);
            AxXGIS_ViewerWnd gis = new AxXGIS_ViewerWnd();
            gis.Open(project);

            LayerList layers = new LayerList(gis, project);
            LayerDynamic warnings = new LayerDynamic("Warnings", Path.Combine(Path.GetTempPath(), "warnings.shp"));
            warnings.Caption = "Storm warnings";
            warnings.UpdateUrls.Add(new DownloadUrl("http://127.0.0.1:8765/warnings/current.zip"));
            warnings.UpdateInterval = 7;
            // A group whose name was left empty does not hide the groups after it.
            layers.Add(new LayerGroup(""));
            layers.AddLayer(warnings, "Alerts");
            LayerGroup system = new LayerGroup("System Layers");
            system.GroupState = BaseState.Hidden;
            // The hidden group goes ahead of the starter map's own Radar group.
            layers.Insert(0, system);
            layers.AddLayer(new LayerStatic("_Drawings", Path.Combine(Path.GetTempPath(), "drawings.gml")), "System Layers");
            layers.SaveProject(false);

            LayerList read = new LayerList(gis, project);

            // The hidden system group is kept but not enumerated for the dialogs.
            Assert.Equal(4, read.Count);
            // The empty-named group keeps its place between Radar and Alerts.
            Assert.Equal(new[] { "Radar", "", "Alerts" }, read.Cast<LayerGroup>().Select(g => g.Name));
            // The count of 4 includes the hidden group, while GroupCount leaves it out.
            Assert.Equal(3, read.GroupCount);
            // Looked up as "warnings" for a layer named "Warnings", so the lookup must ignore
            // case.
            LayerDynamic layer = Assert.IsType<LayerDynamic>(read.GetLayer("warnings"));
            Assert.Equal("Storm warnings", layer.Caption);
            Assert.Equal(7, layer.UpdateInterval);
            Assert.Equal("http://127.0.0.1:8765/warnings/current.zip", layer.UpdateUrls.Single().Uri.ToString());
            Assert.Equal("Alerts", read.GetGroupFromLayer("Warnings").Name);
            // Z order follows group order: the system group's layer is drawn first at 0.
            Assert.Equal(0, read.GetLayer("_Drawings").ZOrder);
            Assert.Equal(1, layer.ZOrder);
        }
    }
}
