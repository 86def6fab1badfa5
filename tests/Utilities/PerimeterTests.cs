using System;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using TatukGIS_DK;
using Xunit;

namespace BrameRo.Tests.Utilities
{
    /// <summary>
    /// Each test builds its TatukGIS layers in memory, so nothing is read from or written to disk.
    /// </summary>
    public class PerimeterTests
    {
        /// <summary>
        /// X holds longitude and Y latitude, in the order the tests below pass them.
        /// </summary>
        static XGIS_Point Point(double x, double y)
        {
            XGIS_Point p = new XGIS_PointClass();
            p.X = x;
            p.Y = y;
            return p;
        }

        /// <summary>A square polygon of the given size around (x, y) on the layer.</summary>
        static IXGIS_Shape Square(IXGIS_LayerVector layer, double x, double y, double half)
        {
            IXGIS_Shape shape = layer.CreateShape(XGIS_ShapeType.gisShapeTypePolygon);
            shape.AddPart();
            shape.AddPoint(Point(x - half, y - half));
            shape.AddPoint(Point(x - half, y + half));
            shape.AddPoint(Point(x + half, y + half));
            shape.AddPoint(Point(x + half, y - half));
            return shape;
        }

        static IXGIS_LayerVector Layer(string name, params string[] fields)
        {
            IXGIS_LayerVector layer = new XGIS_LayerVectorClass();
            layer.Name = name;
            foreach (string field in fields)
            {
                // Every field is text, 40 wide, so Perimeter has to parse numbers such as MinDelay
                // from strings.
                layer.AddField(field, XGIS_FieldType.gisFieldTypeString, 40, 0);
            }
            return layer;
        }

        [Fact]
        public void PerimeterConditionsAreReadFromItsShapeAndEvaluatedOnOtherShapes()
        {
            IXGIS_LayerVector perimeters = Layer("_AlertPerimeters", "Name", "Conditions", "Action", "MinDelay", "Highlight", "Range");
            IXGIS_Shape home = Square(perimeters, -97.5, 35.5, 0.25);
            home.SetField("Name", "Home");
            home.SetField("Conditions", "NEXRAD:VALUE >= 40 OR Warnings:TYPE = \"Tornado Warning\"");
            home.SetField("Action", "Popup Alert");
            home.SetField("MinDelay", "15");
            home.SetField("Highlight", "False");

            Perimeter perimeter = new Perimeter(home);

            Assert.Equal("Home", perimeter.Name);
            Assert.Equal("Popup Alert", perimeter.Action);
            Assert.Equal(15, perimeter.MinDelay);
            Assert.False(perimeter.Highlight);
            // Range is a field of the layer but is never set, so it reads as 0.
            Assert.Equal(0, perimeter.Range);
            Assert.Equal(-97.5, perimeter.CenterPoint.X, 6);
            // Layer names match regardless of case: the condition says NEXRAD.
            Assert.True(perimeter.UsingLayer("nexrad"));

            IXGIS_LayerVector radar = Layer("NEXRAD");
            // VALUE is numeric, so ">= 40" compares numbers rather than text.
            radar.AddField("VALUE", XGIS_FieldType.Number, 3, 0);
            IXGIS_Shape strong = Square(radar, -97.5, 35.5, 0.01);
            strong.SetField("VALUE", 45);
            IXGIS_Shape weak = Square(radar, -97.4, 35.5, 0.01);
            weak.SetField("VALUE", 30);
            IXGIS_LayerVector warnings = Layer("Warnings", "TYPE");
            IXGIS_Shape tornado = Square(warnings, -97.5, 35.5, 0.1);
            // The lower-case value still matches "Tornado Warning", so text comparison ignores
            // case.
            tornado.SetField("TYPE", "tornado warning");

            int index;
            Assert.True(perimeter.EvaluateConditions(strong, out index));
            // The index is the position of the condition that matched: 0 for NEXRAD, 1 for the
            // Warnings condition after OR.
            Assert.Equal(0, index);
            Assert.False(perimeter.EvaluateConditions(weak, out index));
            Assert.True(perimeter.EvaluateConditions(tornado, out index));
            Assert.Equal(1, index);

            // A star in a condition's value stands for any text at that end of the field.
            Assert.True(new PerimeterCondition("Warnings:TYPE = \"tornado*\"").Evaluate(tornado));
            Assert.True(new PerimeterCondition("Warnings:TYPE = \"*warn*\"").Evaluate(tornado));
            // "*warning" matches the value, so "!=" gives false.
            Assert.False(new PerimeterCondition("Warnings:TYPE != \"*warning\"").Evaluate(tornado));
        }

        [Fact]
        public void ConditionTextParsesToLayerFieldOperatorAndValue()
        {
            // A lower-case conjunction is accepted, and a layer name may contain spaces.
            PerimeterCondition c = new PerimeterCondition("and Storm Reports:MAG <= 1.5");

            Assert.Equal(ConditionConjunction.And, c.Conjunction);
            Assert.Equal("Storm Reports", c.Layer);
            Assert.Equal("MAG", c.Field);
            Assert.Equal(ConditionOperator.LessThanOrEqual, c.Operator);
            Assert.True(c.IsNumeric);
            // ToString upper-cases the conjunction and puts a space before it.
            Assert.Equal(" AND Storm Reports:MAG <= 1.5", c.ToString());
            // An unknown operator throws a plain Exception, the exact type Assert.Throws requires.
            Assert.Throws<Exception>(() => new PerimeterCondition("Layer:FIELD ~ 3"));
        }

        [Fact]
        public void FieldsMissingFromTheLayerGiveNullOrTheDefault()
        {
            IXGIS_Shape shape = Square(Layer("Counties", "NAME"), 0, 0, 1);

            // A field absent from the layer gives null, while one present but unset gives an empty
            // string.
            Assert.Null(GisUtility.GetField(shape, "Conditions"));
            Assert.Equal("", GisUtility.GetField(shape, "NAME"));
            // The default also replaces an empty value.
            Assert.Equal("(Unnamed)", GisUtility.GetField(shape, "NAME", "(Unnamed)"));
            Assert.Equal(10, GisUtility.GetIntegerField(shape, "MinDelay", 10));
            Assert.Equal(DateTime.MinValue, GisUtility.GetDateField(shape, "LastAlert", DateTime.MinValue));
        }

        [Fact]
        public void AlertDistancesAreMilesAndBearingsDegreesFromNorth()
        {
            XGIS_Point center = Point(-97.5, 35.0);

            // One degree of latitude is 69.047 miles, checked to 2 decimals.
            Assert.Equal(69.047, GisUtility.Distance(center, Point(-97.5, 36.0)), 2);
            Assert.Equal(0, GisUtility.Bearing(center, Point(-97.5, 36.0)), 6);
            // Bearings turn clockwise from north, so due east is 90.
            Assert.Equal(90, GisUtility.Bearing(Point(0, 0), Point(1, 0)), 6);
            Assert.Equal(180, GisUtility.Bearing(center, Point(-97.5, 34.0)), 6);
            // A range of degrees of longitude, in miles at the center's latitude.
            Assert.Equal(Math.Round(0.5 * 69.047 * Math.Cos(35.0 * Math.PI / 180), 2), GisUtility.DistanceInMiles(0.5, center));
        }
    }
}
