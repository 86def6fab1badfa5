using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BrameRo.Utilities
{
    /// <summary>
    /// An INI file (the map's project file) held in memory: [sections] of key=value lines, keys
    /// matched without regard to case. Reads and writes go to the current Section; Save writes
    /// the file back in its order.
    /// </summary>
    public class IniReader
    {
        private string _filename;
        private string _section = "";
        private List<string> _sections = new List<string>();
        private Dictionary<string, List<KeyValuePair<string, string>>> _values =
            new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);

        public IniReader(string filename)
        {
            _filename = filename;
            // Registering the "" section first means keys before any header land in it, and Save
            // writes them ahead of every header. This holds even when the file does not exist yet.
            List<KeyValuePair<string, string>> current = Lines("");
            if (!File.Exists(filename))
            {
                return;
            }
            foreach (string raw in File.ReadAllLines(filename))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A repeated header returns the list already made for that name, so its keys
                    // join the earlier block. Save then writes the section once, at its first
                    // position.
                    current = Lines(line.Substring(1, line.Length - 2));
                }
                else if (line.Length > 0 && !line.StartsWith(";") && line.IndexOf('=') > 0)
                {
                    // The line is split at the first '=', so "a=b=c" gives key "a" and value
                    // "b=c". Lines with no key before '=', without '=', or starting with ';' are
                    // dropped and are not written back by Save.
                    current.Add(new KeyValuePair<string, string>(line.Substring(0, line.IndexOf('=')).Trim(), line.Substring(line.IndexOf('=') + 1).Trim()));
                }
            }
        }

        private List<KeyValuePair<string, string>> Lines(string section)
        {
            List<KeyValuePair<string, string>> lines;
            // The dictionary ignores case, so "[Map]" and "[MAP]" share one list, and Sections
            // keeps the first spelling.
            if (!_values.TryGetValue(section, out lines))
            {
                lines = new List<KeyValuePair<string, string>>();
                _values[section] = lines;
                _sections.Add(section);
            }
            return lines;
        }

        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        /// <summary>
        /// The section that reads and writes use; "" is the part before the first section.
        /// </summary>
        public string Section
        {
            get { return _section; }
            set { _section = value; }
        }

        public List<string> Sections
        {
            get { return _sections; }
        }

        public string ReadString(string key, string defaultValue)
        {
            List<KeyValuePair<string, string>> lines;
            if (_values.TryGetValue(_section, out lines))
            {
                foreach (KeyValuePair<string, string> pair in lines)
                {
                    // With duplicate keys in a section, the first one wins.
                    if (String.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase))
                    {
                        return pair.Value;
                    }
                }
            }
            return defaultValue;
        }

        public int ReadInteger(string key, int defaultValue)
        {
            int value;
            // A missing key reads as "", which fails to parse, so a missing, non-numeric or
            // out-of-range value all give the default.
            return Int32.TryParse(ReadString(key, ""), out value) ? value : defaultValue;
        }

        /// <summary>
        /// True, T, Yes, Y or 1 read as true, False, F, No, N or 0 as false, anything else as the
        /// default.
        /// </summary>
        public bool ReadBoolean(string key, bool defaultValue)
        {
            switch (ReadString(key, "").ToUpperInvariant())
            {
                case "TRUE":
                case "T":
                case "YES":
                case "Y":
                case "1":
                    return true;
                case "FALSE":
                case "F":
                case "NO":
                case "N":
                case "0":
                    return false;
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// Sets the key in the current section; an empty value removes it.
        /// </summary>
        public void WriteString(string key, string value)
        {
            List<KeyValuePair<string, string>> lines = Lines(_section);
            int index = lines.FindIndex(delegate(KeyValuePair<string, string> pair) { return String.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase); });
            if (index >= 0)
            {
                lines.RemoveAt(index);
            }
            if (!String.IsNullOrEmpty(value))
            {
                // A replaced key keeps its place in the section, and a new key goes at the end.
                // Line breaks are removed so that the saved value stays on one line.
                lines.Insert(index >= 0 ? index : lines.Count, new KeyValuePair<string, string>(key, value.Replace("\r", "").Replace("\n", "")));
            }
        }

        public void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string section in _sections)
            {
                // The "" section is left out only when empty, so the file does not start with a
                // blank line. Any other section is written even when empty, as a header alone.
                if (section.Length == 0 && _values[section].Count == 0)
                {
                    continue;
                }
                if (section.Length > 0)
                {
                    sb.AppendLine("[" + section + "]");
                }
                foreach (KeyValuePair<string, string> pair in _values[section])
                {
                    sb.AppendLine(pair.Key + "=" + pair.Value);
                }
                sb.AppendLine();
            }
            File.WriteAllText(_filename, sb.ToString());
        }
    }
}
