/*
 * Holds one clause of a layer attribute filter: a layer and field, a comparison operator, a value,
 * and an optional AND/OR joining it to earlier clauses. It tests that clause against shapes. The
 * value is kept both as text and, when it parses, as a double, and IsNumeric picks which one
 * Evaluate compares against and how GetFormattedValue writes it. Clauses come either from the
 * five-argument constructor, which routes the value through the Value setter, or from a
 * space-separated text form parsed by the string constructor. ToString writes a clause back out
 * with its operator symbol and formatted value.
 */
using TatukGIS_DK;
using System;
using System.Text;

namespace BrameRo.Utilities.Classes {
    public class PerimeterCondition {
        private ConditionConjunction _conjunction = ConditionConjunction.None;
        private string _layer;
        private string _field;
        private ConditionOperator _operator = ConditionOperator.Equals;
        private string _value = "";
        private double _valueNumber = 0;
        /// <summary>
        /// Starts true with _valueNumber at 0, so a condition built with the empty constructor and
        /// no Value set compares numerically against 0.
        /// </summary>
        private bool _isNumeric = true;

        public double ValueNumber {
            get { return _valueNumber; }
            set { _valueNumber = value; }
        }

        public bool IsNumeric {
            get { return _isNumeric; }
            set { _isNumeric = value; }
        }

        public ConditionConjunction Conjunction {
            get { return _conjunction; }
            set { _conjunction = value; }
        }

        public string Layer {
            get { return _layer; }
            set { _layer = value; }
        }

        public string Field {
            get { return _field; }
            set { _field = value; }
        }

        public ConditionOperator Operator {
            get { return _operator; }
            set { _operator = value; }
        }

        /// <summary>
        /// Setting the text also decides the mode. "12.5" sets IsNumeric and makes ValueNumber
        /// 12.5, while "Adams" clears IsNumeric and leaves ValueNumber at its previous number.
        /// </summary>
        public string Value {
            get { return _value; }
            set {
                _value = value;
                double dValue = 0;
                if (double.TryParse(_value, out dValue)) {
                    _valueNumber = dValue;
                    _isNumeric = true;
                }
                else {
                    _isNumeric = false;
                }
            }
        }

        /// <summary>
        /// Default constructor; does nothing.
        /// </summary>
        public PerimeterCondition() {

        }

        /// <summary>
        /// Constructs a single perimeter condition.
        /// </summary>
        /// <param name="conj">The conjunction to use to append to existing conditions.</param>
        /// <param name="layer">The layer to consider.</param>
        /// <param name="field">The field within the layer to consider.</param>
        /// <param name="oper">The operator to use to make the comparison.</param>
        /// <param name="value">The value to compare to the field.</param>
        public PerimeterCondition(ConditionConjunction conj, string layer, string field, ConditionOperator oper, string value) {
            _conjunction = conj;
            _layer = layer;
            _field = field;
            _operator = oper;
            // Assigned through the property, not the field, so IsNumeric and ValueNumber are
            // derived from the text.
            Value = value;
        }

        /// <summary>
        /// Constructs a single perimeter condition from a string.
        /// </summary>
        /// <param name="query">The string to construct the perimeter condition.  
        /// For example:  "Select * from Counties where NAME = 'Adams'" would be "Counties:NAME = Adams"</param>
        public PerimeterCondition(string query) {
            String sCmd;
            sCmd = query;
            // Words are split on single spaces, so two spaces in a row yield an empty word that
            // takes a position of its own and counts toward the three-word minimum.
            string[] parts = sCmd.Split(' ');
            if (parts.Length >= 3) {
                _conjunction = ConditionConjunction.None;

                int index = 0;
                // An optional leading and/or, in any letter case, sets the conjunction and moves
                // past that word.
                if (parts[index].ToLower() == "and") {
                    _conjunction = ConditionConjunction.And;
                    ++index;
                }
                else if (parts[index].ToLower() == "or") {
                    _conjunction = ConditionConjunction.Or;
                    ++index;
                }

                int index2 = index;
                string temp = "";
                // Rejoins words with single spaces until one contains ':', so a layer name may
                // contain spaces. For "or Big Counties:NAME = Adams", temp becomes "Big
                // Counties:NAME", giving layer "Big Counties" and field "NAME", and index2 stops
                // at 2.
                while (index2 < parts.Length) {
                    temp += parts[index2];
                    if (parts[index2].Contains(":")) {
                        break;
                    }
                    else {
                        ++index2;
                        temp += " ";
                    }
                }
                // If no word contains ':', the split yields one element and reading layerParts[1]
                // throws IndexOutOfRangeException.
                string[] layerParts = temp.Split(':');
                _layer = layerParts[0];
                _field = layerParts[1];
                // The operator must be the word right after the layer:field word and must match
                // one of the six symbols exactly; anything else throws.
                index = index2 + 1;

                switch (parts[index]) {
                    case "=":
                        _operator = ConditionOperator.Equals;
                        break;
                    case "!=":
                        _operator = ConditionOperator.NotEqualTo;
                        break;
                    case "<":
                        _operator = ConditionOperator.LessThan;
                        break;
                    case ">":
                        _operator = ConditionOperator.GreaterThan;
                        break;
                    case "<=":
                        _operator = ConditionOperator.LessThanOrEqualTo;
                        break;
                    case ">=":
                        _operator = ConditionOperator.GreaterThanOrEqualTo;
                        break;
                    default:
                        throw new Exception("Query operator not recognized: " + parts[index]);
                }
                ++index;
                // A value with a double quote anywhere is treated as quoted text. Its first
                // character is dropped, all remaining words are rejoined with spaces and a
                // trailing quote is removed, so the words "New and York" become New York. Quoted
                // text is always non-numeric.
                if (parts[index].Contains("\"")) {
                    _value = parts[index].Substring(1);
                    for (int i = index + 1; i < parts.Length; ++i) {
                        _value += " " + parts[i];
                    }
                    if (_value.EndsWith("\"")) {
                        _value = _value.Remove(_value.Length - 1);
                    }
                    _isNumeric = false;
                }
                else {
                    // Unquoted values take only this one word, and later words are ignored. A
                    // failed TryParse leaves _valueNumber at 0 and marks the value as text.
                    _value = parts[index];
                    if (double.TryParse(_value, out _valueNumber)) {
                        _isNumeric = true;
                    }
                    else {
                        _isNumeric = false;
                    }
                }
            }
            else {
                throw new Exception("Invalid query sentence: " + query);
            }
        }

        /// <summary>
        /// Provides the string representation of query operator.
        /// </summary>
        /// <returns>The symbol for the query operator (=, !=, &gt;, &lt;, &gt;=, &lt;=).</returns>
        public string GetOperatorSymbol() {
            // An operator outside the six cases yields an empty string.
            string symbol = "";
            switch (_operator) {
                case ConditionOperator.Equals:
                    symbol = "=";
                    break;
                case ConditionOperator.NotEqualTo:
                    symbol = "!=";
                    break;
                case ConditionOperator.GreaterThan:
                    symbol = ">";
                    break;
                case ConditionOperator.LessThan:
                    symbol = "<";
                    break;
                case ConditionOperator.GreaterThanOrEqualTo:
                    symbol = ">=";
                    break;
                case ConditionOperator.LessThanOrEqualTo:
                    symbol = "<=";
                    break;
                default:
                    break;
            }
            return symbol;
        }

        /// <summary>
        /// Returns the value in a traditional query friendly format (will add quotes when needed).
        /// </summary>
        /// <returns>The value in a query friendly format.</returns>
        public string GetFormattedValue() {
            // Numbers are written from ValueNumber, not the original text, so "5.0" comes out as
            // 5. Text is wrapped in double quotes, the form the string constructor reads as
            // quoted.
            if (_isNumeric) {
                return _valueNumber.ToString();
            }
            else {
                return "\"" + _value + "\"";
            }
        }

        /// <summary>
        /// Evaluates the condition's query against a shape to see if it matches.
        /// </summary>
        /// <param name="shp">The shape to evaluate.</param>
        /// <returns>True if the shape matches the condition and false otherwise.</returns>
        public bool Evaluate(IXGIS_Shape shp) {
            // A field of * returns true for every shape before any field is read.
            if (_field == "*") { // All
                return true;
            }

            // Evaluate the condition
            string fieldVal = shp.GetField(_field).ToString();

            // In text mode only Equals and NotEqualTo can match, so any other operator against a
            // text value returns false.
            double dFieldVal;
            if (!_isNumeric) {
                switch (_operator) {
                    case ConditionOperator.Equals:
                        // A '*' at either end of the condition value stands for any text there.
                        // These checks are case-sensitive; only the final equality check ignores
                        // case.
                        if (_value.StartsWith("*") && _value.EndsWith("*") && fieldVal.Contains(_value.Trim('*'))) {
                            // A lone * trims to an empty string, which every field contains, so it
                            // matches anything.
                            return true;
                        }
                        // With value "*ville", the field "Smithville" matches on the suffix
                        // "ville".
                        if (_value.StartsWith("*") && fieldVal.EndsWith(_value.Substring(1))) {
                            return true;
                        }
                        // With value "Ad*", the field "Adams" matches on the prefix "Ad".
                        if (_value.EndsWith("*") && fieldVal.StartsWith(_value.Substring(0, _value.Length - 1))) {
                            return true;
                        }
                        if (fieldVal.ToLower() == _value.ToLower()) {
                            return true;
                        }
                        break;
                    // A wildcard value decides alone; otherwise a field differing in
                    // case-insensitive text matches.
                    case ConditionOperator.NotEqualTo:
                        if (_value.StartsWith("*") && _value.EndsWith("*")) {
                            return !fieldVal.Contains(_value.Trim('*'));
                        }
                        if (_value.StartsWith("*")) {
                            return !fieldVal.EndsWith(_value.Substring(1));
                        }
                        if (_value.EndsWith("*")) {
                            return !fieldVal.StartsWith(_value.Substring(0, _value.Length - 1));
                        }
                        // Without wildcards, "ADAMS" and "adams" count as equal, so NotEqualTo
                        // returns false for them.
                        if (fieldVal.ToLower() != _value.ToLower()) {
                            return true;
                        }
                        break;
                    default:
                        break;
                }
            }
            else {
                // A field that does not parse as a number fails every numeric operator, NotEqualTo
                // included: value 5 against field "n/a" returns false.
                if (double.TryParse(fieldVal, out dFieldVal)) {
                    switch (_operator) {
                        case ConditionOperator.Equals:
                            if (dFieldVal == _valueNumber) {
                                return true;
                            }
                            break;
                        case ConditionOperator.NotEqualTo:
                            if (dFieldVal != _valueNumber) {
                                return true;
                            }
                            break;
                        case ConditionOperator.GreaterThan:
                            if (dFieldVal > _valueNumber) {
                                return true;
                            }
                            break;
                        case ConditionOperator.LessThan:
                            if (dFieldVal < _valueNumber) {
                                return true;
                            }
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            if (dFieldVal >= _valueNumber) {
                                return true;
                            }
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            if (dFieldVal <= _valueNumber) {
                                return true;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the object as a string representation for easy debugging or listing to the user.
        /// </summary>
        /// <returns>The string representation.</returns>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            // Conjunctions are written upper-case and padded with spaces, for example " AND
            // Counties:NAME = "Adams"". Without both layer and field, only the conjunction part,
            // or nothing, is returned.
            if (_conjunction != ConditionConjunction.None) {
                sb.Append(" " + _conjunction.ToString().ToUpper() + " ");
            }
            if ((_layer != null) && (_field != null)) {
                sb.AppendFormat("{0}:{1} {2} {3}", _layer, _field, GetOperatorSymbol(), GetFormattedValue());
            }
            return sb.ToString();
        }
    }
}
