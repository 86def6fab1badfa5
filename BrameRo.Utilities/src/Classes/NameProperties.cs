/*
 * Pairs a name with a list of NameValue entries and looks up an entry's value by its name.
 */
using System.Collections.Generic;

namespace BrameRo.Utilities.Classes
{
    public class NameProperties
    {
        #region Constructors

        public NameProperties()
        {
            _name = "";
        }

        #endregion


        #region Member Variables

        private string _name;
        /// <summary>
        /// The list starts empty rather than null, so GetProperty works on a new object.
        /// </summary>
        private List<NameValue> _properties = new List<NameValue>();

        #endregion


        #region Public Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<NameValue> Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Scans the list in order and returns the Value of the first entry whose Name matches
        /// exactly, case-sensitive. Returns null when nothing matches or the list is empty, and
        /// entries after the first duplicate are never reached.
        /// </summary>
        public string GetProperty(string name)
        {
            foreach (NameValue nv in _properties)
            {
                if (nv.Name == name)
                {
                    return nv.Value;
                }
            }
            return null;
        }

        #endregion

    }
}
