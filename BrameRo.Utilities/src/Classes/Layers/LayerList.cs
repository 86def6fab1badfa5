/*
 * Loads the map's layer groups and layers from an INI project file, keeps them in order, and
 * writes them back. The constructor first reads the numbered group slots of the main section, then
 * the layer sections in reverse, builds each layer by its type and files it under its group. Each
 * method that adds, inserts, removes, moves or replaces a group or layer ends by calling
 * ReorderLayers, so afterwards every layer's ZOrder matches its position across the group list,
 * and the GIS layer of the same name gets the same number. SaveProject lets the GIS save first,
 * then writes the group slots, the lock flag and each layer's program keys into that same file.
 * When SaveAsFileName names a different file, the result is copied there. The state these methods
 * share is the group list, the GIS control and the project path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using AxTatukGIS_DK;

namespace BrameRo.Utilities.Classes.Layers
{
    /// <summary>
    /// The map's layers in their groups, read from and written to the project file (an INI file).
    /// Each layer section ([TatukGIS Layer1], [TatukGIS Layer2] ...) carries, beside the GIS's own
    /// keys, the program's "_" keys that LayerBase reads; the main section [TatukGIS] lists the
    /// groups (_Group1=name, _Group1.State, _Group1.Behavior ...) and _Locked. Enumerating gives
    /// the groups a dialog shows, leaving out hidden ones (the "System Layers" group).
    /// </summary>
    public class LayerList : IEnumerable
    {
        private const string ProjectSection = "TatukGIS";
        /// <summary>
        /// Prefix of layer section names. LayerSections keeps a section only when the text after
        /// this prefix parses as an integer; for example "TatukGIS Layer12" gives 12. SaveProject
        /// numbers new sections after the highest number found.
        /// </summary>
        private const string LayerSection = "TatukGIS Layer";
        /// <summary>
        /// Group for a layer section that has no _Group key, and for ReplaceLayer when no group
        /// holds the old layer; AddLayer creates it the first time it is needed.
        /// </summary>
        private const string DefaultGroup = "Ungrouped";

        /// <summary>
        /// ReorderLayers skips the GIS step when this is null; SaveProject uses it directly.
        /// </summary>
        private AxXGIS_ViewerWnd _gis;
        private string _projectPath;
        private string _saveAsFileName;
        /// <summary>
        /// Every group, hidden ones included. The order of the groups, and of the layers within
        /// each group, is the drawing order, top first.
        /// </summary>
        private List<LayerGroup> _groups = new List<LayerGroup>();

        public LayerList(AxXGIS_ViewerWnd gis, string projectPath)
        {
            _gis = gis;
            _projectPath = projectPath;

            IniReader project = new IniReader(projectPath);
            // ReadString reads from the current Section, so the section is set before any read and
            // is switched again for each layer below.
            project.Section = ProjectSection;
            // Slots are read from _Group1 upward and stop at the first slot with neither a name
            // nor a state. With slots 1 and 2 filled and slot 3 cleared, two groups load, and a
            // slot 4 would not be read.
            for (int i = 1; HasGroup(project, i); i++)
            {
                LayerGroup group = new LayerGroup(project.ReadString("_Group" + i, ""));
                // Missing keys default to Normal and MultiSelect, and parsing ignores case; text
                // that names no enum member makes Enum.Parse throw, which is not caught here.
                group.GroupState = (BaseState)Enum.Parse(typeof(BaseState), project.ReadString("_Group" + i + ".State", "Normal"), true);
                group.Behavior = (GroupBehavior)Enum.Parse(typeof(GroupBehavior), project.ReadString("_Group" + i + ".Behavior", "MultiSelect"), true);
                _groups.Add(group);
            }

            // The GIS writes its layers bottom first; the list starts at the top of the map.
            List<string> sections = LayerSections(project);
            sections.Reverse();
            foreach (string section in sections)
            {
                // Each layer constructor reads the keys of the section set here.
                project.Section = section;
                try
                {
                    // A _Group name that no slot listed creates its group at the end, after the
                    // groups read from the main section.
                    AddLayer(CreateLayer(project), project.ReadString("_Group", DefaultGroup));
                }
                catch (Exception ex)
                {
                    // A layer that cannot be read (e.g. one with restrictions) stays out of the list.
                    ErrorUtility.LogError(new Exception("Layer section [" + section + "] of \"" + projectPath + "\" not loaded.", ex));
                }
            }
            ReorderLayers();
        }

        /// <summary>
        /// Whether the project names an i-th group: a group whose name was left empty still has
        /// its state, a group slot cleared by a save has neither.
        /// </summary>
        private static bool HasGroup(IniReader project, int i)
        {
            return project.ReadString("_Group" + i, "") != "" || project.ReadString("_Group" + i + ".State", "") != "";
        }

        private static List<string> LayerSections(IniReader project)
        {
            List<string> sections = new List<string>();
            foreach (string section in project.Sections)
            {
                int number;
                // The prefix match ignores case. An empty remainder or a non-number such as
                // "LayerX" is rejected. Sections are kept in the order project.Sections gives
                // them.
                if (section.StartsWith(LayerSection, StringComparison.OrdinalIgnoreCase) &&
                    Int32.TryParse(section.Substring(LayerSection.Length), out number))
                {
                    sections.Add(section);
                }
            }
            return sections;
        }

        /// <summary>
        /// The layer a section describes: its _Type, else dynamic when it has update addresses,
        /// else static.
        /// </summary>
        private static LayerBase CreateLayer(IniReader project)
        {
            string type = project.ReadString("_Type", project.ReadString("_UpdateUrl", "") != "" ? "Dynamic" : "Static");
            // Lower-casing makes the match ignore case; any other text, "Static" included, gives a
            // LayerStatic.
            switch (type.ToLower())
            {
                case "radar":
                    return new LayerRadar(project);
                case "dynamic":
                    return new LayerDynamic(project);
                case "system":
                    return new LayerSystem(project);
                default:
                    return new LayerStatic(project);
            }
        }

        #region Groups
        /// <summary>
        /// All groups, hidden ones too.
        /// </summary>
        public int Count
        {
            get { return _groups.Count; }
        }

        /// <summary>
        /// The groups enumerating gives: all but the hidden ones.
        /// </summary>
        public int GroupCount
        {
            get { return _groups.FindAll(delegate(LayerGroup g) { return g.GroupState != BaseState.Hidden; }).Count; }
        }

        public IEnumerator GetEnumerator()
        {
            // Iterating a snapshot lets callers add or remove groups while they enumerate, without
            // the List throwing.
            foreach (LayerGroup group in _groups.ToArray())
            {
                if (group.GroupState != BaseState.Hidden)
                {
                    yield return group;
                }
            }
        }

        public LayerGroup Get(string groupName)
        {
            // Names match without regard to case; with duplicates the earliest group wins, and no
            // match gives null.
            return _groups.Find(delegate(LayerGroup g) { return String.Equals(g.Name, groupName, StringComparison.OrdinalIgnoreCase); });
        }

        public void Add(LayerGroup group)
        {
            _groups.Add(group);
            ReorderLayers();
        }

        public void Insert(int index, LayerGroup group)
        {
            _groups.Insert(index, group);
            ReorderLayers();
        }

        public void Remove(LayerGroup group)
        {
            _groups.Remove(group);
            ReorderLayers();
        }

        public void MoveGroup(LayerGroup group, LayerGroup target, bool before)
        {
            // The group is removed before the target is looked up, so the index is taken from the
            // shortened list. For groups A, B, C, moving A after C first leaves B, C; C is then at
            // index 1, so A is inserted at 2, giving B, C, A. The target must be in the list and
            // must not be the moved group itself.
            _groups.Remove(group);
            _groups.Insert(_groups.IndexOf(target) + (before ? 0 : 1), group);
            ReorderLayers();
        }
        #endregion

        #region Layers
        public LayerBase GetLayer(string name)
        {
            // The group is found first, then searched again, so the result is the first name
            // match, ignoring case, inside the first group that holds that name.
            LayerGroup group = GetGroupFromLayer(name);
            if (group != null)
            {
                foreach (LayerBase layer in group)
                {
                    if (String.Equals(layer.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return layer;
                    }
                }
            }
            return null;
        }

        public LayerGroup GetGroupFromLayer(string name)
        {
            // Hidden groups are searched too, in list order.
            foreach (LayerGroup group in _groups)
            {
                foreach (LayerBase layer in group)
                {
                    if (String.Equals(layer.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return group;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the layer at the end of the named group, which is created (last) when missing.
        /// </summary>
        public void AddLayer(LayerBase layer, string groupName)
        {
            // Because Get ignores case, "ungrouped" reuses the existing "Ungrouped" group instead
            // of adding a second one.
            LayerGroup group = Get(groupName);
            if (group == null)
            {
                group = new LayerGroup(groupName);
                group.Behavior = GroupBehavior.MultiSelect;
                _groups.Add(group);
            }
            group.Add(layer);
            ReorderLayers();
        }

        public void RemoveLayer(string name)
        {
            LayerBase layer = GetLayer(name);
            if (layer != null)
            {
                // This lookup finds the same group GetLayer searched, so only the first layer with
                // that name is removed.
                GetGroupFromLayer(name).Remove(layer);
                ReorderLayers();
            }
        }

        /// <summary>
        /// Puts newLayer where oldLayer was (same group, same place).
        /// </summary>
        public void ReplaceLayer(LayerBase oldLayer, LayerBase newLayer)
        {
            LayerGroup group = GetGroupFromLayer(oldLayer.Name);
            if (group == null)
            {
                // With no group holding the old name, the new layer goes to the end of the default
                // group instead.
                AddLayer(newLayer, DefaultGroup);
                return;
            }
            int index = group.IndexOf(oldLayer);
            group.RemoveAt(index);
            group.Insert(index, newLayer);
            ReorderLayers();
        }

        /// <summary>
        /// Moves the layer next to target, in target's group: before it or after it.
        /// </summary>
        public void MoveLayer(LayerBase layer, LayerBase target, bool before)
        {
            // The layer leaves its own group before the target's index is read. When both share a
            // group X, Y, Z, moving X after Z leaves Y, Z; Z is at index 1, so X goes in at 2,
            // giving Y, Z, X. The target's group may differ, which moves the layer across groups.
            GetGroupFromLayer(layer.Name).Remove(layer);
            LayerGroup group = GetGroupFromLayer(target.Name);
            group.Insert(group.IndexOf(target) + (before ? 0 : 1), layer);
            ReorderLayers();
        }

        /// <summary>
        /// Numbers the layers in list order, first group's first layer 0: the top of the map, and
        /// has the GIS draw the layers it holds in that order.
        /// </summary>
        public void ReorderLayers()
        {
            // Numbering runs through hidden groups too. For groups [A: a1, a2] and [B: b1], a1
            // gets 0, a2 gets 1 and b1 gets 2.
            int zOrder = 0;
            foreach (LayerGroup group in _groups)
            {
                foreach (LayerBase layer in group)
                {
                    layer.ZOrder = zOrder++;
                    // The GIS layer is looked up by name; a layer the GIS does not hold keeps only
                    // its own ZOrder.
                    TatukGIS_DK.IXGIS_LayerAbstract held = _gis == null ? null : _gis.Get(layer.Name);
                    if (held != null)
                    {
                        held.ZOrder = layer.ZOrder;
                    }
                }
            }
        }
        #endregion

        #region Saving
        /// <summary>
        /// The map file a "save as" writes; the project is copied there after each save.
        /// </summary>
        public string SaveAsFileName
        {
            get { return _saveAsFileName; }
            set { _saveAsFileName = value; }
        }

        /// <summary>
        /// Has the GIS save the project, then writes the groups, _Locked and every layer's keys
        /// into it: a layer's own section (found by Name) or a new one for a layer the GIS does
        /// not hold (e.g. a dynamic layer not yet downloaded).
        /// </summary>
        public void SaveProject(bool locked)
        {
            // This runs first so that the keys below are written into the file the GIS has just
            // saved.
            _gis.SaveProject(false);

            IniReader project = new IniReader(_projectPath);
            project.Section = ProjectSection;
            // Stored as bool.ToString text, "True" or "False".
            project.WriteString("_Locked", locked.ToString());
            // At least slot 1 is written, and writing goes on past the last group while the file
            // still has a filled slot. Saving three groups over five slots blanks slots 4 and 5,
            // so HasGroup ends the constructor's loop at 4. With no groups, slot 1 is written
            // empty.
            for (int i = 1; i <= Math.Max(_groups.Count, 1) || HasGroup(project, i); i++)
            {
                LayerGroup group = i <= _groups.Count ? _groups[i - 1] : null;
                project.WriteString("_Group" + i, group == null ? "" : group.Name);
                project.WriteString("_Group" + i + ".State", group == null ? "" : group.GroupState.ToString());
                project.WriteString("_Group" + i + ".Behavior", group == null ? "" : group.Behavior.ToString());
            }

            // Maps each existing section's Name value to its section, ignoring case; for duplicate
            // names the later section wins. count ends at the highest section number, so with
            // Layer1 to Layer7, gaps or not, new sections start at Layer8.
            Dictionary<string, string> sections = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int count = 0;
            foreach (string section in LayerSections(project))
            {
                project.Section = section;
                sections[project.ReadString("Name", "")] = section;
                count = Math.Max(count, Int32.Parse(section.Substring(LayerSection.Length)));
            }
            foreach (LayerGroup group in _groups)
            {
                foreach (LayerBase layer in group)
                {
                    // A layer the GIS holds only in memory (home, GPS and team positions) is made
                    // again when the map opens.
                    TatukGIS_DK.IXGIS_LayerAbstract held = _gis.Get(layer.Name);
                    // A layer the GIS does not hold at all (held is null) is still written.
                    if (held != null && String.IsNullOrEmpty(held.Path))
                    {
                        continue;
                    }
                    string section;
                    if (!sections.TryGetValue(layer.Name, out section))
                    {
                        // A new section number is used only for a name that no existing section
                        // carries.
                        section = LayerSection + (++count);
                    }
                    project.Section = section;
                    // The group is stored per layer so that the constructor can file the layer
                    // back under it.
                    project.WriteString("_Group", group.Name);
                    WriteLayer(project, layer);
                }
            }
            project.Save();

            // The copy happens only when a name is set and its full path differs from the
            // project's; an existing file there is overwritten.
            if (!String.IsNullOrEmpty(_saveAsFileName) && Path.GetFullPath(_saveAsFileName) != Path.GetFullPath(_projectPath))
            {
                File.Copy(_projectPath, _saveAsFileName, true);
            }
        }

        /// <summary>
        /// Writes the keys LayerBase.Initialize, LayerDynamic and LayerRadar read back.
        /// </summary>
        private static void WriteLayer(IniReader project, LayerBase layer)
        {
            // SaveProject finds a layer's section again by this Name value.
            project.WriteString("Name", layer.Name);
            project.WriteString("Path", layer.FilePath);
            project.WriteString("Caption", layer.Caption);
            project.WriteString("Active", layer.Active.ToString());
            // CR-LF line breaks are stored as a literal backslash-n, so the comment stays on one
            // INI line; a lone LF is left as it is.
            project.WriteString("Comments", (layer.Comments ?? "").Replace("\r\n", "\\n"));
            project.WriteString("_Type", layer.Type.ToString());
            project.WriteString("_UseProjectParams", layer.UseProjectParams.ToString());
            project.WriteString("_ShowInLegend", layer.ShowInLegend.ToString());
            project.WriteString("_LegendImage", layer.LegendImagePath);
            project.WriteString("_BinaryData", layer.EncryptedRestrictions);
            project.WriteString("_Shadow", layer.Shadow.ToString());
            project.WriteString("_IsPerimeter", layer.IsPerimeter.ToString());
            project.WriteString("_Icon", layer.IconPath);
            project.WriteString("_OriginalFile", layer.OriginalFile);
            WriteUrls(project, "_Source", "_SourceUsename", layer.SourceUrls);
            WriteEffects(project, layer);

            LayerDynamic dynamic = layer as LayerDynamic;
            if (dynamic != null)
            {
                WriteUrls(project, "_Update", "_UpdateUsername", dynamic.UpdateUrls);
                project.WriteString("_UpdateInterval", dynamic.UpdateInterval.ToString());
                project.WriteString("_RetryInterval", dynamic.RetryInterval.ToString());
                project.WriteString("_LastUpdate", dynamic.LastUpdate.ToString());
                project.WriteString("_RefreshOnReposition", dynamic.RefreshOnReposition.ToString());
            }
            if (layer is LayerRadar)
            {
                project.WriteString("_Radar.ProductID", (layer as LayerRadar).RadarProductID);
            }
        }

        /// <summary>
        /// Numbered address keys: the first without a number (_SourceUrl), then 2, 3 ...; stale
        /// keys past the last address are removed.
        /// </summary>
        private static void WriteUrls(IniReader project, string prefix, string userKey, List<DownloadUrl> urls)
        {
            // Past the end of the list, the loop goes on while the next numbered Url key is still
            // filled, blanking each of them. Saving one address over three writes _SourceUrl and
            // empties _SourceUrl2 and _SourceUrl3, then stops at the first empty key. Reads and
            // writes go to the section the caller set.
            for (int i = 0; i < urls.Count || project.ReadString(prefix + "Url" + (i == 0 ? "" : (i + 1).ToString()), "") != ""; i++)
            {
                string n = i == 0 ? "" : (i + 1).ToString();
                DownloadUrl url = i < urls.Count ? urls[i] : null;
                project.WriteString(prefix + "Url" + n, url == null ? "" : url.Uri.ToString());
                project.WriteString(userKey + n, url == null ? "" : url.UserName);
                project.WriteString(prefix + "Password" + n, url == null ? "" : url.Password);
                project.WriteString(prefix + "Rename" + n, url == null ? "" : url.RenameTo);
            }
        }

        private static void WriteEffects(IniReader project, LayerBase layer)
        {
            EffectsSettings effects = layer.EffectSettings;
            project.WriteString("_Effects.Palette", layer.PalettePath);
            // Without effect settings, only the palette and an empty _Effects are written; the
            // section's other _Effects keys stay as they were.
            project.WriteString("_Effects", effects == null ? "" : effects.ShapefileType.ToString());
            if (effects == null)
            {
                return;
            }
            project.WriteString("_Effects.Mode", effects.Mode.ToString());
            project.WriteString("_Effects.Field", effects.Field);
            project.WriteString("_Effects.Columns", effects.GridDimensions.Width.ToString());
            project.WriteString("_Effects.Rows", effects.GridDimensions.Height.ToString());
            // Double.MinValue and Double.MaxValue mean no bound and are written as empty text.
            project.WriteString("_Effects.MinimumValue", effects.MinimumValue > Double.MinValue ? effects.MinimumValue.ToString() : "");
            project.WriteString("_Effects.MaximumValue", effects.MaximumValue < Double.MaxValue ? effects.MaximumValue.ToString() : "");
            project.WriteString("_Effects.ContourCount", effects.ContourCount.ToString());
            project.WriteString("_Effects.Splines", effects.Splines.ToString());
            project.WriteString("_Effects.MinimumDistanceFilter", effects.MinimumDistanceFilter.ToString());
            project.WriteString("_Effects.MinimumLineLengthFilter", effects.MinimumLineLengthFilter.ToString());

            SymbolMarker s = effects.SymbolSettings;
            project.WriteString("_Effects.Symbol.Type", s.Type.ToString());
            project.WriteString("_Effects.Symbol.Path", s.Path);
            project.WriteString("_Effects.Symbol.Rotate", s.Rotate.ToString());
            project.WriteString("_Effects.Symbol.RotateField", s.RotateField);
            project.WriteString("_Effects.Symbol.Size", s.Size.ToString());
            // ColorTranslator.ToHtml gives a colour name where one exists, otherwise #RRGGBB.
            project.WriteString("_Effects.Symbol.Color", ColorTranslator.ToHtml(s.Color));
            project.WriteString("_Effects.Symbol.RenderSize", s.RenderSize.ToString());
            project.WriteString("_Effects.Symbol.RenderColor", s.RenderColor.ToString());
            project.WriteString("_Effects.Symbol.Render.Field", s.RenderField);
            // At most the first two render settings are written, with suffixes 1 and 2.
            for (int i = 0; i < s.RenderSettings.Count && i < 2; i++)
            {
                RenderSettings rs = s.RenderSettings[i];
                string n = (i + 1).ToString();
                project.WriteString("_Effects.Symbol.Render.MinValue" + n, rs.MinValue.ToString());
                project.WriteString("_Effects.Symbol.Render.MaxValue" + n, rs.MaxValue.ToString());
                project.WriteString("_Effects.Symbol.Render.DefaultColor" + n, ColorTranslator.ToHtml(rs.DefaultColor));
                project.WriteString("_Effects.Symbol.Render.StartColor" + n, ColorTranslator.ToHtml(rs.StartColor));
                project.WriteString("_Effects.Symbol.Render.EndColor" + n, ColorTranslator.ToHtml(rs.EndColor));
                project.WriteString("_Effects.Symbol.Render.DefaultSize" + n, rs.DefaultSize.ToString());
                project.WriteString("_Effects.Symbol.Render.StartSize" + n, rs.StartSize.ToString());
                project.WriteString("_Effects.Symbol.Render.EndSize" + n, rs.EndSize.ToString());
            }
            project.WriteString("_Effects.Symbol.OutlineWidth", s.OutlineWidth.ToString());
            project.WriteString("_Effects.Symbol.OutlineColor", ColorTranslator.ToHtml(s.OutlineColor));

            // When labels are off the font name is written empty; the size, style and colour keys
            // are written either way.
            project.WriteString("_Effects.Label.Font", effects.ShowLabels ? effects.LabelFont.Name : "");
            // Math.Round rounds a midpoint to the even number, so a size of 10.5 is written as 10.
            project.WriteString("_Effects.Label.Size", Math.Round(effects.LabelFont.Size).ToString());
            project.WriteString("_Effects.Label.Bold", effects.LabelFont.Bold.ToString());
            project.WriteString("_Effects.Label.Italic", effects.LabelFont.Italic.ToString());
            project.WriteString("_Effects.Label.Shadow", effects.LabelShadow.ToString());
            project.WriteString("_Effects.Label.Color", ColorTranslator.ToHtml(effects.LabelColor));
        }
        #endregion
    }
}
