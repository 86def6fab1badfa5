/*
 * Describes one icon drawn on a map: its image, tooltip, details text, screen rectangle and
 * optional path coordinates. The three-argument constructor resolves the icon reference to an
 * image in one of several ways. It may load a file, find a copy in the local icon folder, use a
 * named symbol, or fall back to a "Wait" placeholder and flag the icon for download through
 * RequiresDownload and Url. After that, it derives selectability from the details and caps the
 * size at 128 pixels per side. The other members are plain values that drawing code sets and
 * reads.
 */
using System;
using System.Drawing;

namespace BrameRo.Utilities.Classes
{
    public class SmartIcon
    {
        #region Constructors

        /// <summary>
        /// Leaves the size as Size.Empty and the image as null.
        /// </summary>
        public SmartIcon()
        {
        }

        public SmartIcon(string tip, string details, string iconRef)
        {
            _iconRef = iconRef;
            // A reference that FormatUtility treats as a URL is first tried as a file path and
            // then as a file in the local icon folder, before falling back to a download.
            if (FormatUtility.IsUrl(iconRef))
            {
                if (System.IO.File.Exists(iconRef))
                {
                    // Loading path file.
                    Icon = Image.FromFile(iconRef);
                }
                else
                {
                    // Only the text after the last '/' is used as the file name inside the icon
                    // folder.
                    string urlpath = iconRef.Substring(iconRef.LastIndexOf('/') + 1);
                    // Not loading path file, but this isn't an FTP directory, loading local file.
                    if (System.IO.File.Exists(System.IO.Path.Combine(IOUtility.GetIconFolderFromUrl(iconRef), urlpath)))
                    {
                        // Loading local file
                        Icon = Image.FromFile(System.IO.Path.Combine(IOUtility.GetIconFolderFromUrl(iconRef), urlpath));
                    }
                    else
                    {
                        // Loading from URL.
                        _url = iconRef;
                        // No image is loaded yet. The placeholder symbol is used, and the size is
                        // fixed at 16×16 so the later size check does not take the placeholder's
                        // own size.
                        _requiresDownload = true;
                        Icon = UIUtility.GetSymbol("Wait");
                        _size = new Size(16, 16);
                    }
                }
            }
            else
            {
                // The special value "Blank" means the icon has no image. Any other value is looked
                // up as a named symbol.
                if (iconRef == "Blank")
                {
                    Icon = null;
                }
                else
                {
                    Icon = UIUtility.GetSymbol(iconRef);
                }
            }

            _tip = tip;

            _details = details;
            // Only icons with non-blank details are selectable.
            if (_details != null && _details.Trim() != "")
            {
                _selectable = true;
            }

            // An unset size takes the image's size. It stays Size.Empty when there is no image.
            if (_size == Size.Empty && Icon != null)
            {
                _size = _icon.Size;
            }

            // Each dimension is capped separately at 128. For example, 200×64 becomes 128×64, and
            // 200×300 becomes 128×128.
            if (_size.Width > 128)
            {
                _size = new Size(128, _size.Height);
            }
            if (_size.Height > 128)
            {
                _size = new Size(_size.Width, 128);
            }
        }

        #endregion


        #region Member Variables

        private string _name = "";
        private string _tip = "";

        private string _iconRef = "";
        private AnimatedImage _animatedIcon;
        private Image _icon;
        private Image _backgroundImage;

        private string _details = "";
        private string _url = "";

        /// <summary>
        /// A flat list of coordinates, filled by SetPathInfo.
        /// </summary>
        private double[] _pathInfo;

        private Point _location = new Point(0, 0);
        private Size _size = Size.Empty;

        private bool _selectable;

        private string _source = "";

        private string _title = "";

        private int _shapeUid;
        #endregion


        #region Public Properties

        private bool _requiresDownload;
        private bool _isPerimeter;
        public bool IsPerimeter
        {
            get { return _isPerimeter; }
            set { _isPerimeter = value; }
        }

        /// <summary>
        /// To avoid redownloading icons for several points.
        /// </summary>
        public string IconRef
        {
            get { return _iconRef; }
            set { _iconRef = value; }
        }

        public AnimatedImage AnimatedIcon
        {
            get { return _animatedIcon; }
            set { _animatedIcon = value; }
        }

        /// <summary>
        /// Coordinates defining the verticies of a multi-point path.
        /// </summary>
        public double[] PathInfo
        {
            get { return _pathInfo; }
            set { _pathInfo = value; }
        }

        /// <summary>
        /// Parses a string of lat,lon pairs into an array of doubles, which is stored in the PathInfo property.
        /// </summary>
        /// <param name="pathInfo"></param>
        /// <returns></returns>
        public Boolean SetPathInfo(string pathInfo)
        {
            try
            {
                // Values are split on commas in order. For example, "35.1,-97.4,35.2,-97.5" gives
                // four doubles. A null string or any token that is not a number makes the method
                // return false.
                String[] tokens = pathInfo.Split(',');
                _pathInfo = new double[tokens.Length];

                for (int z = 0; z < tokens.Length; z++)
                {
                    _pathInfo[z] = double.Parse(tokens[z]);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public int ShapeUid
        {
            get { return _shapeUid; }
            set { _shapeUid = value; }
        }
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Property to indicate if the image is local, or needs to be downloaded
        /// -- usefulf for SPC images
        /// </summary>
        public bool RequiresDownload
        {
            get { return _requiresDownload; }
            set { _requiresDownload = value; }
        }

        /// <summary>
        /// Which file on the disk this icon is associated with.  Used for updating selective placefiles.
        /// </summary>
        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        public Rectangle Bounds
        {
            get
            {
                // Combines the current location and size. A size that is still Size.Empty gives a
                // zero-sized rectangle.
                return new Rectangle(_location, _size);
            }
        }

        public string Details
        {
            get { return _details; }
            set { _details = value; }
        }

        public int Width
        {
            get { return _size.Width; }
        }

        public int Height
        {
            get { return _size.Height; }
        }

        public int Left
        {
            get { return _location.X; }
            // _location is a field, so setting its X changes the stored point directly.
            set { _location.X = value; }
        }

        public int Top
        {
            get { return _location.Y; }
            set { _location.Y = value; }
        }

        public Point Location
        {
            get { return _location; }
            set { _location = value; }
        }

        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Sets the icon's background image.
        /// </summary>
        public Image BackgroundImage
        {
            get { return _backgroundImage; }
            set { _backgroundImage = value; }
        }
        public string Tooltip
        {
            get
            {
                return _tip;
            }
            set { _tip = value; }
        }

        public bool Selectable
        {
            get { return _selectable; }
            set { _selectable = value; }
        }

        public Image Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
        #endregion

    }
}
