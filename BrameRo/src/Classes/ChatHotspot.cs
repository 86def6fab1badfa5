using System.Drawing;
using BrameRo.Utilities.Classes;
using TatukGIS_DK;

namespace BrameRo.Classes
{
    /// <summary>
    /// A clickable area of the chat log, in the log control's coordinates, with what a click on
    /// it leads to: a user to center on, a shared extent or a marker's position. Only one of the
    /// three is set.
    /// </summary>
    public class ChatHotspot
    {
        private RectangleF _hotspotRect;
        private string _user;
        private IXGIS_Extent _extent;
        private Position _position;

        public ChatHotspot(RectangleF hotspotRect, string user)
        {
            this._hotspotRect = hotspotRect;
            this._user = user;
        }

        public ChatHotspot(RectangleF hotspotRect, IXGIS_Extent extent)
        {
            this._hotspotRect = hotspotRect;
            this._extent = extent;
        }

        public ChatHotspot(RectangleF hotspotRect, Position position)
        {
            this._hotspotRect = hotspotRect;
            this._position = position;
        }

        public RectangleF HotspotRect
        {
            get { return this._hotspotRect; }
        }

        public string User
        {
            get { return this._user; }
        }

        public IXGIS_Extent Extent
        {
            get { return this._extent; }
        }

        public Position Position
        {
            get { return this._position; }
        }
    }
}
