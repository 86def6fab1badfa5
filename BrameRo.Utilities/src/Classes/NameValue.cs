namespace BrameRo.Utilities.Classes
{
    /// <summary>
    /// A name with a value; lists show the value, e.g. a layer's caption under its name.
    /// </summary>
    public class NameValue
    {
        private string _name;
        private string _value;

        public NameValue(string name, string value)
        {
            _name = name;
            _value = value;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
