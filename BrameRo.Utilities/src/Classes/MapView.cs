using TatukGIS_DK;

namespace BrameRo.Utilities.Classes
{
    /// <summary>
    /// A named map extent the user saved (views.xml).
    /// </summary>
    public class MapView
    {
        private string _name = "";
        private XGIS_Extent _extent = new XGIS_ExtentClass();

        public MapView()
        {
        }

        /// <summary>
        /// Keeps a copy, so later moves of the map leave the saved view as it was.
        /// </summary>
        public MapView(string name, XGIS_Extent extent)
        {
            _name = name;
            _extent.XMin = extent.XMin;
            _extent.YMin = extent.YMin;
            _extent.XMax = extent.XMax;
            _extent.YMax = extent.YMax;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public XGIS_Extent Extent
        {
            get { return _extent; }
            set { _extent = value; }
        }
    }
}
