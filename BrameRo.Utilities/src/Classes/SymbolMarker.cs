using System.Collections.Generic;
using System.Drawing;

namespace BrameRo.Utilities.Classes
{
    /// <summary>
    /// How the points of a gridded layer are drawn: a symbol, its size, colour and rotation, with
    /// optional size and colour ramps over a field's values.
    /// </summary>
    public class SymbolMarker
    {
        /// <summary>
        /// A new marker draws an unrotated 5-pixel white box with a 1-pixel black outline, with
        /// neither ramp turned on.
        /// </summary>
        private SymbolType _type = SymbolType.Box;
        private string _path = "";
        private int _rotate;
        private string _rotateField = "";
        private int _size = 5;
        private Color _color = Color.White;
        private bool _renderSize;
        private bool _renderColor;
        private string _renderField = "";
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private List<RenderSettings> _renderSettings = new List<RenderSettings>();
        private int _outlineWidth = 1;
        private Color _outlineColor = Color.Black;

        public SymbolType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The font name or CGM file of Font and CGM symbols.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public int Rotate
        {
            get { return _rotate; }
            set { _rotate = value; }
        }

        public string RotateField
        {
            get { return _rotateField; }
            set { _rotateField = value; }
        }

        public int Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public bool RenderSize
        {
            get { return _renderSize; }
            set { _renderSize = value; }
        }

        public bool RenderColor
        {
            get { return _renderColor; }
            set { _renderColor = value; }
        }

        public string RenderField
        {
            get { return _renderField; }
            set { _renderField = value; }
        }

        /// <summary>
        /// The getter hands out the live list, so callers edit it in place. The setter swaps the
        /// whole list.
        /// </summary>
        public List<RenderSettings> RenderSettings
        {
            get { return _renderSettings; }
            set { _renderSettings = value; }
        }

        public int OutlineWidth
        {
            get { return _outlineWidth; }
            set { _outlineWidth = value; }
        }

        public Color OutlineColor
        {
            get { return _outlineColor; }
            set { _outlineColor = value; }
        }
    }
}
