/*
 * Represents an alert area taken from a GIS shape, with a list of conditions that other shapes are
 * checked against and a named external action that can be launched for it. The shape constructor
 * reads the name, conditions text, action name, delay, highlight flag and range from the shape's
 * fields. ParseConditions turns the conditions text into PerimeterCondition objects, and
 * EvaluateConditions combines the ones that match a shape's layer. Each Initiate method resolves
 * the action through LookupAction and starts its program with command-line switches. The
 * conditions list is shared by every condition method and stays null after the parameterless
 * constructor until it is set or AppendCondition creates it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TatukGIS_DK;

namespace BrameRo.Utilities.Classes
{
    public class Perimeter
    {
        #region Member Variables

        private string _name;
        private XGIS_Point _centerPoint;
        private List<PerimeterCondition> _conditions;
        private string _action;
        private string _recordID;
        private IXGIS_Shape _shape;
        private int _minDelay;
        private DateTime _lastAlertTime;
        private Boolean _highlight;
        /// <summary>
        /// Parsed from the "Range" field in the shape constructor, where a missing or non-numeric
        /// value leaves 0.
        /// </summary>
        private Double _range;
        public Double Range
        {
            get { return _range; }
            set { _range = value; }
        }

        /// <summary>
        /// Last time this perimeter triggered.
        /// </summary>
        public DateTime LastAlertTime
        {
            get { return _lastAlertTime; }
            set { _lastAlertTime = value; }
        }

        /// <summary>
        /// Minutes before this perimeter should be re-triggered if it was recently triggered.
        /// </summary>
        public int MinDelay
        {
            get { return _minDelay; }
            set { _minDelay = value; }
        }
        /// <summary>
        /// Flag to indicate whether the actionscript wants the polygon highlighted or not.
        /// </summary>
        public bool Highlight
        {
            get { return _highlight; }
            set { _highlight = value; }
        }

        public IXGIS_Shape Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        public string RecordID
        {
            get { return _recordID; }
            set { _recordID = value; }
        }

        public List<PerimeterCondition> Conditions
        {
            get { return _conditions; }
            set { _conditions = value; }
        }
        #endregion

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public XGIS_Point CenterPoint
        {
            get { return _centerPoint; }
            set { _centerPoint = value; }
        }


        public string Action
        {
            get { return _action; }
            set { _action = value; }
        }


        #region Constructors

        /// <summary>
        /// Leaves every field at its default, so Conditions is null and CenterPoint and Shape are
        /// unset. Any method that walks the conditions or reads the center needs them assigned
        /// first.
        /// </summary>
        public Perimeter() { }

        /// <summary>
        /// Fields missing from the shape take these defaults: Name "(Unnamed)", LastAlert
        /// DateTime.MinValue, MinDelay 10 and Highlight true.
        /// </summary>
        public Perimeter(IXGIS_Shape shp)
        {
            _name = GisUtility.GetField(shp, "Name", "(Unnamed)");
            _centerPoint = shp.Centroid();
            // ParseConditions returns an empty list when it receives null, so a shape without
            // conditions text still gets a usable list.
            _conditions = ParseConditions(GisUtility.GetField(shp, "Conditions"));
            _action = GisUtility.GetField(shp, "Action");
            _recordID = GisUtility.GetField(shp, "RecordID");
            _lastAlertTime = GisUtility.GetDateField(shp, "LastAlert", DateTime.MinValue);
            _minDelay = GisUtility.GetIntegerField(shp, "MinDelay", 10);
            _highlight = GisUtility.GetBoolField(shp, "Highlight", true);
            // double.TryParse writes 0 to _range when parsing fails, so an unreadable Range
            // becomes 0.
            double.TryParse(GisUtility.GetField(shp, "Range", "0"), out _range);
            _shape = shp;
        }
        #endregion

        /// <summary>
        /// Parses a condition query that looks like ( layer1:field1 == "fieldb"and layer2.fieldb != "blah")
        /// </summary>
        public List<PerimeterCondition> ParseConditions(string conditionText)
        {
            List<PerimeterCondition> list = new List<PerimeterCondition>();
            if (conditionText == null)
            {
                return list;
            }
            // i scans each character position, and j marks where the current condition piece
            // begins.
            int i = 0;
            int j = 0;
            while (i < conditionText.Length)
            {
                // A separator is found only as upper-case " AND " or " OR " with a space on each
                // side, and it needs at least one character after it. A lower-case " and " does
                // not split the text.
                if ((conditionText.Length > i + 5 && conditionText.Substring(i, 5) == " AND ") || (conditionText.Length > i + 4 && conditionText.Substring(i, 4) == " OR "))
                {
                    try
                    {
                        // A piece that PerimeterCondition cannot parse is dropped silently instead
                        // of failing the whole list.
                        PerimeterCondition c = new PerimeterCondition(conditionText.Substring(j, i - j));
                        list.Add(c);
                    }
                    catch { }
                    // The next piece starts just after the leading space, so it begins with its
                    // conjunction word. For example, "a:b == 1 AND c:d != 2" splits at index 8
                    // into "a:b == 1", and the scan resumes from j = 9, leaving "AND c:d != 2" as
                    // the final piece.
                    j = i + 1;
                }
                i++;
            }
            // Finish the last one.
            try
            {
                // The text after the last separator, or the whole text when there is no separator,
                // becomes the final condition.
                PerimeterCondition c = new PerimeterCondition(conditionText.Substring(j, conditionText.Length - j));
                list.Add(c);
            }
            catch { }
            return list;
        }

        /// <summary>
        /// Returns true if any of the conditions uses the layer name passed in.
        /// </summary>
        public bool UsingLayer(string layerName)
        {
            // Layer names are compared case-insensitively. Conditions must not be null here.
            foreach (PerimeterCondition PC in _conditions)
            {
                if (PC.Layer.ToLower() == layerName.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        public void AppendCondition(string layer)
        {
            //create a PerimeterCondition for the new layer with the field defaulting to *
            PerimeterCondition pc;
            // The new condition matches any value of any field ("*") on the layer. It gets no
            // conjunction when it is first, so GetConditionsQuery puts no joining word before it.
            pc = new PerimeterCondition(ConditionConjunction.None,layer,"*",ConditionOperator.Equals,"");
            if (_conditions != null && _conditions.Count > 0)
            {  // if there are any conditions, default to OR all other layers
                pc.Conjunction=ConditionConjunction.Or;
            }
            // Creates the conditions list when it was never set, as after the parameterless constructor.
            if (_conditions == null)
            {
                _conditions = new List<PerimeterCondition>();
            }
            _conditions.Add(pc);   
        }

        /// <summary>
        /// Rebuilds the text as "layer:field operator value" pieces joined by the upper-cased
        /// conjunction name. For example, conditions on Roads (None) and Rivers (Or) give
        /// "Roads:... OR Rivers:...", the same form ParseConditions splits. Conditions must not be
        /// null here.
        /// </summary>
        public string GetConditionsQuery()
        {
            StringBuilder sb = new StringBuilder();
            foreach (PerimeterCondition PC in _conditions)
            {
                if (PC.Conjunction != ConditionConjunction.None)
                {
                    sb.Append(" " + PC.Conjunction.ToString().ToUpper() + " ");
                }
                if ((PC.Layer != null) && (PC.Field != null))
                {
                    sb.AppendFormat("{0}:{1} {2} {3}", PC.Layer, PC.Field, PC.GetOperatorSymbol(), PC.GetFormattedValue());
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Passes a TatukGIS_DK.XGIS_Shape to each of the perimeter's collection of conditions and combines the results using each condition's conjunction.
        /// </summary>
        /// <param name="shp"></param>
        /// <returns></returns>
        public bool EvaluateConditions(IXGIS_Shape shp, out int conditionIndex)
        {
            // Only conditions whose Layer equals the shape's layer name exactly take part. The
            // first of these sets the result, and each later one folds in through its own
            // conjunction.
            bool firstCond = true;
            bool result = false;
            int i = 0;
            foreach (PerimeterCondition PC in _conditions)
            {
                try
                {
                    // A condition that throws, either in the layer check or in Evaluate, is
                    // skipped and leaves the result unchanged.
                    if (PC.Layer == shp.Layer.Name)
                    {

                        // conditionIndex ends as the list index of the last matching condition.
                        // When nothing matches, it is 0 and the result is false.
                        i = _conditions.IndexOf(PC);
                        if (firstCond)
                        {
                            firstCond = false;
                            result = PC.Evaluate(shp);
                        }
                        else
                        {  //apply the conjunction you find on PC.Conjunction
                            // For example, conditions [A:None, A:And, B:Or] checked against a
                            // shape on layer A give c0 AND c1, and B is ignored. The &= and |=
                            // operators still call Evaluate on every matching condition. A None
                            // conjunction after the first match replaces the result instead of
                            // combining with it.
                            switch (PC.Conjunction)
                            {
                                case ConditionConjunction.And:
                                    result &= PC.Evaluate(shp);
                                    break;
                                case ConditionConjunction.Or:
                                    result |= PC.Evaluate(shp);
                                    break;
                                default:
                                    result = PC.Evaluate(shp);
                                    break;
                            }
                        }
                    }
                }
                catch { }
            }
            conditionIndex = i;
            return result;
        }


        /// <summary>
        /// Triggers the action associated with this perimeter.
        /// </summary>
        public void InitiateAction(IXGIS_Shape shp, IXGIS_Point ptg, string layerCaption)
        {
            // Nothing is launched when the action name is missing or not found in the settings
            // file.
            PerimeterAction act = LookupAction(_action);
            if (act == null)
            {
                return;
            }


            try
            {
                #region Populate arguments for Starting program
                // Each switch is wrapped in double quotes, so embedded double quotes in names and
                // values are turned into two single quotes to keep each switch a single argument.
                StringBuilder arguments = new StringBuilder();
                arguments.AppendFormat("\"/time:{0}\"", DateTime.UtcNow);
                arguments.AppendFormat(" \"/perimeter:{0}\"", _name == null ? null : _name.Replace("\"", "''"));
                // The center and the threat point are rounded to 5 decimal places. Distance and
                // bearing are measured from the center to the threat point using GisUtility.
                arguments.AppendFormat(" \"/center:{0},{1}\"", Math.Round(_centerPoint.X, 5), Math.Round(_centerPoint.Y, 5));
                arguments.AppendFormat(" \"/layer:{0}\"", layerCaption == null ? null : layerCaption.Replace("\"", "''"));
                arguments.AppendFormat(" \"/threat:{0},{1}\"", Math.Round(ptg.X, 5), Math.Round(ptg.Y, 5));
                arguments.AppendFormat(" \"/distance:{0}\"", GisUtility.Distance(_centerPoint, ptg));
                arguments.AppendFormat(" \"/bearing:{0}\"", GisUtility.Bearing(_centerPoint, ptg));

                // Every field of the breaching shape's layer goes into one "/fields:" switch as
                // name=value pairs separated by '&'.
                IXGIS_LayerVector layer = shp.Layer;

                arguments.Append(" \"/fields:");
                for (int i = 0; i < layer.Fields.Count; i++)
                {
                    // A field that cannot be read is left out, and the rest are still sent.
                    try
                    {
                        IXGIS_FieldInfo field = (IXGIS_FieldInfo)layer.Fields[i];
                        string fieldname = field.Name.Replace("\"", "''");
                        string value = shp.GetField(field.Name).ToString();
                        if (value != null)
                        {
                            value = value.Replace("\"", "''");
                        }
                        // The shape's own X and Y fields are skipped because the threat point's
                        // coordinates are appended after the loop instead. For example, the result
                        // ends like "speed=40&X=-97.1234&Y=35.5678", rounded to 4 decimal places.
                        if (fieldname.ToUpper() != "Y" && fieldname.ToUpper() != "X")
                        {
                            arguments.AppendFormat("{0}={1}&", fieldname, value);
                        }
                    }
                    catch { }
                }
                    arguments.AppendFormat("X={0}&Y={1}", Math.Round(ptg.X, 4), Math.Round(ptg.Y, 4));

                // Closes the quote opened before "/fields:".
                arguments.Append("\"");

                #endregion

                // The action's stored arguments come first, followed by the generated switches.
                // The program runs with its own folder as the working directory.
                ProcessStartInfo psi = new ProcessStartInfo(act.Path, act.Arguments + " " + arguments.ToString());
                psi.WorkingDirectory = Path.GetDirectoryName(act.Path);
                System.Diagnostics.Process.Start(psi);
                ErrorUtility.LogMessage("Perimeter \"" + _name + "\" was breached. Action initiated: \r\n" + act.Path + " " + arguments.ToString());
            }
            catch (Exception ex)
            {
                // Launch failures are logged rather than shown to the user, since this runs on a
                // breach and not from a dialog.
                ErrorUtility.LogError(new Exception("Error initiation action for Alert Perimeter \"" + _name + "\":\r\n" + act.GetFullPath(), ex));
            }
        }

        private PerimeterAction LookupAction(string action)
        {
            // A new collection reloads the settings file on every lookup, so actions saved to disk
            // are picked up by the next call.
            PerimeterActionCollection PAC = new PerimeterActionCollection();
            PerimeterAction p = PAC.GetAction(action);
            if (p == null)
            {
                return null;
            }
            // A path starting with "Actions" is treated as relative to the application's
            // executable folder. The change is made only on this freshly loaded copy and is not
            // saved.
            if (p.Path.StartsWith("Actions"))
            {
                p.Path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), p.Path);
            }
            return p;
        }
        /// <summary>
        /// Triggers the Action program, but only shows the settings dialog without processing a breach.
        /// </summary>
        public void InitiateActionSettings()
        {
            try
            {
                PerimeterAction act = LookupAction(_action);
                if (act == null)
                {
                    return;
                }

                #region Populate arguments for Starting program
                // Only "/settings" and the perimeter name are passed, so the action program
                // receives no breach data.
                string arguments = " /settings " + "\"/perimeter:" + (_name == null ? null : _name.Replace("\"", "''")) + "\"";
                #endregion

                ProcessStartInfo psi = new ProcessStartInfo(act.Path, act.Arguments + arguments);
                psi.WorkingDirectory = Path.GetDirectoryName(act.Path);
                System.Diagnostics.Process.Start(psi);

            }
            catch (Exception ex)
            {
                // Failures are shown in a message box, because this runs from a user request.
                MessageBox.Show("Unable to load Action's settings.\r\nError: " + ex.Message);
            }
        }

        public void InitiateActionPreview()
        {
            try
            {
                PerimeterAction act = LookupAction(_action);
                if (act == null)
                {
                    return;
                }

                #region Populate arguments for Starting program
                // The random generator is seeded from the current millisecond, which ranges from 0
                // to 999.
                Random rnd = new Random(DateTime.Now.Millisecond);
                XGIS_Point alertPt = new XGIS_PointClass();
                // The test point lies within 1 unit of the center on each axis. For example, X =
                // 10 and NextDouble = 0.25 give 10 − 1 + 0.5 = 9.5. Unlike a real breach, the
                // coordinates here are not rounded.
                alertPt.X = _centerPoint.X - 1.0 + rnd.NextDouble() * 2.0;
                alertPt.Y = _centerPoint.Y - 1.0 + rnd.NextDouble() * 2.0;

                double distance = GisUtility.Distance(_centerPoint, alertPt);
                double bearing = GisUtility.Bearing(_centerPoint, alertPt);

                // The fields argument has no X or Y entries, unlike a real breach; its quote is
                // closed, since Mono refuses a command line with an open quote.
                ProcessStartInfo psi = new ProcessStartInfo(act.Path, act.Arguments + string.Format(" \"/time:{0}\" \"/perimeter:{1}\" \"/center:{2},{3}\" \"/layer:TEST ALERT\" \"/threat:{4},{5}\" \"/distance:{6}\" \"/bearing:{7}\" \"/fields:abc=123&xyz=987&\"", DateTime.UtcNow, _name == null ? null : _name.Replace("\"", "''"), _centerPoint.X, _centerPoint.Y, alertPt.X, alertPt.Y, distance, bearing));
                #endregion
                psi.WorkingDirectory = Path.GetDirectoryName(act.Path);
                System.Diagnostics.Process.Start(psi);

            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to preview Action.\r\nError: " + ex.Message);
            }
        }


        public void RemoveConditionsUsingLayer(string layer)
        {
            // The loop walks a copy and removes items from the original list, so removal does not
            // disturb the enumeration.
            List<PerimeterCondition> newConditions = new List<PerimeterCondition>(_conditions);
            foreach (PerimeterCondition pc in newConditions)
            {
                // Layer names must match exactly, including case, unlike the comparison in
                // UsingLayer.
                if (pc.Layer == layer)
                {
                    _conditions.Remove(pc);
                }
            }
        }

    }
}
