/*
 * Holds the named external actions that perimeters can launch, stored in an XML settings file
 * whose path comes from IOUtility. Creating an instance loads the file immediately. GetAction
 * finds an action by name, and SaveActions writes the current list back to the same file.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Xml;
using System.Text;

namespace BrameRo.Utilities.Classes
{
    public class PerimeterActionCollection
    {
        #region Member Variables

        private List<PerimeterAction> _actions;

        #endregion

        #region Public Properties

        public List<PerimeterAction> Actions
        {
            get { return _actions; }
            set { _actions = value; }
        }

        #endregion


        #region Constructors

        public PerimeterActionCollection()
        {
            _actions = new List<PerimeterAction>();
            LoadActionsFromDisk(IOUtility.GetPerimeterActionsSettingsFile());
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Looksup an action based on its ID.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public PerimeterAction GetAction(string name)
        {
            // Matching is case-insensitive and the first match wins, so later actions with the
            // same name are never returned.
            if (name == null)
            {
                return null;
            }
            foreach (PerimeterAction act in _actions)
            {
                if (act.Name.ToLower() == name.ToLower())
                {
                    return act;
                }
            }
            return null;
        }

        /// <summary>
        /// Loads the list of actions from the settings file.  Clears out the list first.
        /// </summary>
        public void LoadActionsFromDisk(String path)
        {
            // The list is cleared first, so a file that fails to load leaves it empty or holding
            // only the actions read before the failure.
            _actions.Clear();



            XmlDocument x = new XmlDocument();
            try
            {
                x.Load(path);
                // A root element with no children is treated as an invalid file.
                if (x.DocumentElement.HasChildNodes)
                {
                    foreach (XmlElement element in x.DocumentElement.ChildNodes)
                    {
                        // Each child element's full XML is passed to PerimeterAction to parse.
                        _actions.Add(new PerimeterAction(element.OuterXml));
                    }
                }
                else
                {
                    throw new Exception("Invalid action file.");
                }
            }
            catch (Exception ex)
            {
                // Load errors are logged and not rethrown, so the constructor never fails because
                // of a bad file.
                ErrorUtility.LogError(ex);
            }
        }

        public void SaveActions()
        {
            XmlDocument x = new XmlDocument();
            StringBuilder stuffToSave = new StringBuilder("<actions>");
            foreach (PerimeterAction act in _actions)
            {
                // Name, path and arguments are XML-escaped, so characters such as '&' or '<' in a
                // path cannot break the document.
                stuffToSave.AppendFormat(@"<action><name>{0}</name><path>{1}</path><arguments>{2}</arguments></action>", SecurityElement.Escape(act.Name), SecurityElement.Escape(act.Path), SecurityElement.Escape(act.Arguments));
            }
            stuffToSave.Append("</actions>");

            try
            {
                // Loading the built string into an XmlDocument checks that it is well-formed
                // before Save overwrites the settings file.
                x.LoadXml(stuffToSave.ToString());
                x.Save(IOUtility.GetPerimeterActionsSettingsFile());
            }
            catch (Exception e)
            {
                ErrorUtility.LogError(new Exception("Error Saving Actions:", e));
            }
        }

        #endregion

    }
}
