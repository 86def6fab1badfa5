/*
 * Declares shared enums and delegate types for the map viewer, conditions, symbols and layers,
 * across three namespaces. Many of these enums give several names to one value. Comparisons and
 * switches therefore treat aliases as the same member, and a switch that lists two aliases of one
 * value would not compile. Some enums start at 1, so their default value of zero matches no named
 * member. The delegates only fix callback signatures, and nothing here raises them.
 */
using System.Drawing;
using AxTatukGIS_DK;
using System.Windows.Forms;
using TatukGIS_DK;

namespace BrameRo.Utilities
{
    public enum GraphicsQuality
    {
        Low,
        Medium,
        MediumHigh,
        High,
        /// <summary>
        /// kHigh shares High's value of 3, so Enum.ToString on that value may return either name.
        /// </summary>
        kHigh = High
    }

    public enum ShapefileType
    {
        /// <summary>
        /// Values start at 1, so default(ShapefileType) is 0 and matches no name; PolyLine and
        /// MultiPoint reuse 3 and 4.
        /// </summary>
        Polygon = 1,
        PolygonOutlines = 2,
        Polyline = 3,
        Point = 4,
        PolyLine = Polyline,
        MultiPoint = Point
    }

    public enum CornerAdjust
    {
        None,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        BottomLeft,
        Left,
        All,
        /// <summary>
        /// These four sit after All, so code that treats the values as an ordered range must allow
        /// for them.
        /// </summary>
        TopNoBottom,
        BottomNoTop,
        LeftAndBottom,
        RightAndBottom
    }

    public enum AnimationEvent
    {
        None,
        HoverOn,
        HoverOff,
        MouseDown,
        MouseUp,
        MouseClick,
        FadeIn,
        FadeOut,
        Collapse,
        Expand,
        Shrink,
        Grow,
        CloseFade,
        ShowFade,
        ControlBoxFadeIn,
        ControlBoxFadeOut,
        /// <summary>
        /// The last four names reuse earlier values and add no new events; for example,
        /// kButtonClick equals MouseClick at 5.
        /// </summary>
        DialogFadeIn = FadeIn,
        DialogFadeOut = FadeOut,
        kButtonClick = MouseClick,
        kNone = None
    }

    public enum ToolBarItems
    {
        Default,
        EnableAll,
        DisableAll,
        First,
        Second,
        Third,
        Fourth,
        Fifth,
        Back,
        Forward,
        /// <summary>
        /// The aliases chain: Both is EnableAll (1) and None is DisableAll (2).
        /// btn_MapViewNextLast_Enable follows Both to 1, btn_MapViewLast_Disable follows None to 2,
        /// and btn_MapViewLast_Enable and btn_MapViewNext_Enable take Back (8) and Forward (9).
        /// </summary>
        Both = EnableAll,
        None = DisableAll,
        btn_MapViewNextLast_Enable = Both,
        btn_MapViewLast_Enable = Back,
        btn_MapViewNext_Enable = Forward,
        btn_MapViewLast_Disable = None
    }

    public delegate void BooleanEventHandler(bool show);

    public delegate void EmptyEventHandler();

    public delegate void FileEventHandler(string filePath);

    public delegate void GISEventHandler(AxXGIS_ViewerWnd gis);

    public delegate void GISPointEventHandler(IXGIS_Point p);

    public delegate void LayerDefinitionEventHandler(BrameRo.Utilities.Classes.Layers.LayerDefinition layerDef);

    public delegate void MarkerEventHandler(BrameRo.Utilities.Classes.Marker m);

    public delegate void PositionEventHandler(BrameRo.Utilities.Classes.Position p);

    public delegate void ProgressEventHandler(double progress, double total);

    public delegate void SmartIconEventHandler(BrameRo.Utilities.Classes.SmartIcon smartIcon);

    public delegate void StringArrayEventHandler(string[] s);

    public delegate void StringEventHandler(string s);

    public delegate void ToolBarEventHandler(ToolBarItems items);

    public delegate void doubleEventHandler(double d);

    public delegate void intEventHandler(int i);

    public delegate void stringIntEventHandler(string s, int i);
}

namespace BrameRo.Utilities.Classes
{
    public enum ConditionConjunction
    {
        None,
        And,
        Or,
        /// <summary>
        /// Nothing equals None at 0, which is also the value of an unset field.
        /// </summary>
        Nothing = None
    }

    public enum ConditionOperator
    {
        /// <summary>
        /// Starting at 1 leaves 0 unnamed, so an unset ConditionOperator holds a value that no name
        /// matches; the four shorter names alias the longer ones.
        /// </summary>
        Equals = 1,
        NotEqualTo,
        GreaterThan,
        LessThan,
        GreaterThanOrEqualTo,
        LessThanOrEqualTo,
        Equal = Equals,
        NotEqual = NotEqualTo,
        GreaterThanOrEqual = GreaterThanOrEqualTo,
        LessThanOrEqual = LessThanOrEqualTo
    }

    public enum SymbolType
    {
        None,
        Box,
        Circle,
        Cross,
        DiagonalCross,
        TriangleUp,
        TriangleDown,
        TriangleLeft,
        TriangleRight,
        CGM,
        Font,
        /// <summary>
        /// The lowercase cgm and font are aliases of CGM (9) and Font (10).
        /// </summary>
        cgm = CGM,
        font = Font
    }
}

namespace BrameRo.Utilities.Classes.Layers
{
    public enum BaseState
    {
        Normal,
        Collapsed,
        Shrunk,
        Closed,
        Hidden,
        /// <summary>
        /// ExpandedNormal, Expanded, Full and CheckState_On all equal Normal (0), so at run time
        /// they cannot be told apart from it; Shrunken and Invisible alias Shrunk and Hidden.
        /// </summary>
        ExpandedNormal = Normal,
        Expanded = Normal,
        Full = Normal,
        CheckState_On = Normal,
        Shrunken = Shrunk,
        Invisible = Hidden
    }

    public enum GroupBehavior
    {
        /// <summary>
        /// As with ConditionOperator, 0 is unnamed; AllNone equals AllNoneSelect at 3.
        /// </summary>
        SingleSelect = 1,
        MultiSelect,
        AllNoneSelect,
        AllNone = AllNoneSelect
    }

    public enum LayerQuestion
    {
        None,
        DynamicSettings
    }

    public enum LayerSavePreferences
    {
        SaveToMap,
        SaveToLayer,
        SaveToMapAlways,
        SaveToLayerAlways
    }

    public enum LayerType
    {
        /// <summary>
        /// Base is -1, which leaves System at 0, the value an unset LayerType field holds.
        /// </summary>
        Base = -1,
        System = 0,
        Static = 1,
        Dynamic = 2,
        Radar = 3
    }

    public enum StateDirection
    {
        TopLeft,
        BottomLeft,
        TopRight,
        BottomRight,
        Left,
        Right,
        Top,
        Bottom,
        /// <summary>
        /// None is 8, not 0, so an unset StateDirection reads as TopLeft; Up and Down alias Top (6)
        /// and Bottom (7).
        /// </summary>
        None,
        Up = Top,
        Down = Bottom
    }

    /// <summary>
    /// These two delegates share one signature but are distinct types, so an instance of one cannot
    /// be assigned to the other without creating a new delegate.
    /// </summary>
    public delegate void LayerConversionEventHandler(LayerBase oldLayer, LayerBase newLayer);

    public delegate void LayerConversionHandler(LayerBase oldLayer, LayerBase newLayer);

    public delegate void LayerEventHandler(LayerBase layer);

    public delegate void LayerGroupEventHandler(LayerGroup layerGroup);

    public delegate void LayerOrderEventHandler(LayerBase sourceLayer, LayerBase dragBeforeLayer, LayerBase dragAfterLayer, LayerGroup dragIntoGroup);

    public delegate void LayerProgressEventHandler(LayerBase layer, float percentComplete);

    public delegate void ProjectEventHandler(LayerList layers);

    public delegate void ToolTipEventHandler(Rectangle rect, string title, string text);
}
