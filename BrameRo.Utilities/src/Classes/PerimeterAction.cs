using System.Windows.Forms;
using System.Xml;

namespace BrameRo.Utilities.Classes
{
    /// <summary>
    /// A program a perimeter alert starts: &lt;action&gt;&lt;name/&gt;&lt;path/&gt;&lt;arguments/&gt;&lt;/action&gt;
    /// in the actions file. A path starting with "Actions" lies under the program's folder.
    /// </summary>
    public class PerimeterAction
    {
        private string _name = "";
        private string _path = "";
        private string _arguments = "";

        public PerimeterAction()
        {
        }

        /// <summary>
        /// Child elements are matched by name ignoring case. Unknown ones are ignored, and missing
        /// ones leave that field empty. LoadXml throws on malformed XML.
        /// </summary>
        public PerimeterAction(string actionXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(actionXml);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                switch (node.Name.ToLower())
                {
                    case "name":
                        _name = node.InnerText;
                        break;
                    case "path":
                        _path = node.InnerText;
                        break;
                    case "arguments":
                        _arguments = node.InnerText;
                        break;
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public string Arguments
        {
            get { return _arguments; }
            set { _arguments = value; }
        }

        public string GetFullPath()
        {
            // The test is case-sensitive, so a path starting with lowercase actions resolves
            // against the current working directory like any other relative path.
            if (_path.StartsWith("Actions"))
            {
                return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), _path);
            }
            return System.IO.Path.GetFullPath(_path);
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
