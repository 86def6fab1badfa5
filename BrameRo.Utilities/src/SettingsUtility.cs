/*
 * Loads and saves two shared lists, named home positions and saved map view extents, as XML files
 * in the settings folder. Each Load clears its list and rebuilds it from the root's child
 * elements. On any failure it logs the error, empties the list and writes it back, so an
 * unreadable or missing file is replaced by an empty one. Each Save writes the list's current
 * contents over its file.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BrameRo.Utilities.Classes;

namespace BrameRo.Utilities {
    public static class SettingsUtility {

        /// <summary>
        /// Shared state that callers read and change directly; SavePositions and SaveViews persist
        /// whatever these lists hold at the time of the call.
        /// </summary>
        public static List<Position> HomePositions = new List<Position>();
        public static List<MapView> MapViews = new List<MapView>();

        public static void LoadPositions() {
            HomePositions.Clear();
            XmlDocument xdoc = new XmlDocument();
            try {
                xdoc.Load(IOUtility.GetSettingsFolderRoot() + "positions.xml");
                foreach (XmlElement element in xdoc.DocumentElement.ChildNodes) {
                    // Numbers are parsed here, and written in SavePositions, with the current
                    // culture. A missing or bad attribute throws and sends the whole load to the
                    // catch.
                    Position pos = new Position(double.Parse(element.GetAttribute("latitude")), double.Parse(element.GetAttribute("longitude")));
                    pos.Name = element.GetAttribute("name");
                    HomePositions.Add(pos);
                }
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
                // Entries added before the failure are discarded, so one bad element leaves no
                // positions at all, and the empty list is saved over the file.
                HomePositions.Clear();
                SavePositions();
            }
        }

        public static void SavePositions() {
            XmlDocument xdoc = new XmlDocument();
            // The root element is named positions and holds one position element per entry, with
            // name, latitude and longitude attributes, the shape LoadPositions reads.
            xdoc.AppendChild(xdoc.CreateElement("", "positions", ""));
            foreach (Position pos in HomePositions) {
                XmlElement element = xdoc.CreateElement("", "position", "");
                element.SetAttribute("name", pos.Name);
                element.SetAttribute("latitude", pos.Latitude.ToString());
                element.SetAttribute("longitude", pos.Longitude.ToString());
                xdoc.DocumentElement.AppendChild(element);
            }
            xdoc.Save(IOUtility.GetSettingsFolderRoot() + "positions.xml");
        }

        public static void LoadViews() {
            MapViews.Clear();
            XmlDocument xdoc = new XmlDocument();
            try {
                xdoc.Load(IOUtility.GetSettingsFolderRoot() + "views.xml");
                foreach (XmlElement element in xdoc.DocumentElement.ChildNodes) {
                    // Each view element supplies a name plus xmin, xmax, ymin and ymax for the
                    // extent; the same all-or-nothing failure handling as in LoadPositions
                    // applies.
                    MapView view = new MapView();
                    view.Name = element.GetAttribute("name");
                    view.Extent.XMin = double.Parse(element.GetAttribute("xmin"));
                    view.Extent.XMax = double.Parse(element.GetAttribute("xmax"));
                    view.Extent.YMin = double.Parse(element.GetAttribute("ymin"));
                    view.Extent.YMax = double.Parse(element.GetAttribute("ymax"));
                    MapViews.Add(view);
                }
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
                MapViews.Clear();
                SaveViews();
            }
        }

        public static void SaveViews() {
            XmlDocument xdoc = new XmlDocument();
            xdoc.AppendChild(xdoc.CreateElement("", "views", ""));
            foreach (MapView view in MapViews) {
                XmlElement element = xdoc.CreateElement("", "view", "");
                element.SetAttribute("name", view.Name);
                element.SetAttribute("xmin", view.Extent.XMin.ToString());
                element.SetAttribute("xmax", view.Extent.XMax.ToString());
                element.SetAttribute("ymin", view.Extent.YMin.ToString());
                element.SetAttribute("ymax", view.Extent.YMax.ToString());
                xdoc.DocumentElement.AppendChild(element);
            }
            xdoc.Save(IOUtility.GetSettingsFolderRoot() + "views.xml");
        }

    }
}
