/*
 * Holds one map marker: a Position built from a latitude and longitude, plus a time, a title, info
 * text and icon settings. Every member is a plain get/set value with no checks, so any value a
 * caller assigns is stored as given.
 */
using System;

namespace BrameRo.Utilities.Classes
{
    public class Marker
    {
        private Position _position;
        private DateTime _time;
        private string _title;
        private string _icon;
        private string _iconSize;
        private string _iconPosition;
        private string _info;

        /// <summary>
        /// Each string field starts empty rather than null, and Time starts at DateTime.MinValue.
        /// This lets callers read any property right after construction without null checks.
        /// </summary>
        public Marker(double latitude, double longitude)
        {
            _position = new Position(latitude, longitude);
            _title = "";
            _icon = "";
            _iconSize = "";
            _iconPosition = "";
            _info = "";
            _time = DateTime.MinValue;
        }

        #region Public Properties

        public Position Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Info
        {
            get { return _info; }
            set { _info = value; }
        }

        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        public string Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public string IconSize
        {
            get { return _iconSize; }
            set { _iconSize = value; }
        }

        public string IconPosition
        {
            get { return _iconPosition; }
            set { _iconPosition = value; }
        }

        #endregion
    }
}
