/*
 * Translates between a layer object and an XML text definition rooted at a <layer> element. The
 * two-argument constructor writes a LayerBase, with its effect, symbol, label and download
 * settings, into _definition. LoadDefinition parses _definition back, picks a layer subclass from
 * an explicit type or from the presence of update URLs, and stores the new object in _layer. The
 * string constructor and LoadDefinitionFromFile both fill _definition before calling
 * LoadDefinition, which is the order the parser needs. Parsing is lenient: child elements are read
 * inside their own try blocks, so a bad value is logged and skipped while the rest still loads.
 */
namespace BrameRo.Utilities.Classes.Layers
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Xml;

    public class LayerDefinition
    {
        /// <summary>
        /// The layer being written by the two-argument constructor, or the one LoadDefinition
        /// builds; LoadDefinition replaces it with a new object on each run and sets it to null
        /// when parsing fails outright.
        /// </summary>
        private LayerBase _layer;
        /// <summary>
        /// The XML text. It stays null until a constructor, the Definition setter or
        /// LoadDefinitionFromFile fills it, and LoadDefinition needs it filled: a null string fails
        /// in LoadXml and ends with _layer set to null.
        /// </summary>
        private string _definition = null;
        /// <summary>
        /// Group name taken from the writer constructor or from a &lt;group&gt; element; the writer
        /// never emits it, so a reloaded definition gets no group from the XML.
        /// </summary>
        private string _group;
        private Boolean _isSeparator;

        /// <summary>
        /// LoadDefinition only ever sets this to true, from a root separator attribute equal to
        /// "true" in any case; the writer constructor emits no such attribute.
        /// </summary>
        public Boolean IsSeparator
        {
            get { return _isSeparator; }
            set { _isSeparator = value; }
        }

        /// <summary>
        /// Leaves every field unset; set Definition and then call LoadDefinition, or call
        /// LoadDefinitionFromFile, to get a Layer.
        /// </summary>
        public LayerDefinition()
        {

        }

        /// <summary>
        /// Parses at once: Layer is ready when the constructor returns, or null if the text could
        /// not be loaded.
        /// </summary>
        public LayerDefinition(string definition)
        {
            this._definition = definition;

            this.LoadDefinition();
        }

        /// <summary>
        /// Builds the definition from an existing layer. Elements follow one another without line
        /// breaks inside &lt;layer&gt;, and only the opening and closing tags end in a newline. The
        /// result is what LoadDefinition reads back, though type, caption, group, legend and
        /// restriction elements are not written.
        /// </summary>
        public LayerDefinition(LayerBase layer, string layerGroup)
        {
            _layer = layer;
            _group = layerGroup;

            StringBuilder definition = new StringBuilder(string.Empty);

            // The layer caption goes out as <name>; on reload it becomes the caption and, trimmed
            // and with spaces turned to underscores, the layer name, so "Storm Cells" reloads with
            // the name "Storm_Cells".
            definition.AppendLine("<layer>");
            // The caption, comments, paths, field names and URL parts are escaped, so markup
            // characters in them keep the XML well formed.
            definition.AppendFormat("<name>{0}</name>", System.Security.SecurityElement.Escape(layer.Caption));
            definition.AppendFormat("<comments>{0}</comments>", System.Security.SecurityElement.Escape(layer.Comments));
            definition.AppendFormat("<path>{0}</path>", System.Security.SecurityElement.Escape(layer.FilePath));

            // Effect settings appear only when the layer has them; the loader creates an
            // EffectsSettings only when it meets an <effect> element, so both sides agree when
            // there is none.
            if (layer.EffectSettings != null)
            {
                // Both attributes carry enum names; the loader parses type back case-insensitively
                // and hands mode as raw text to the EffectsSettings constructor.
                definition.AppendFormat("<effect type=\"{1}\" mode=\"{0}\" >", layer.EffectSettings.Mode.ToString(), layer.EffectSettings.ShapefileType.ToString());

                definition.AppendFormat("<field>{0}</field>", System.Security.SecurityElement.Escape(layer.EffectSettings.Field));

                // Grid, range and either symbol or contour details are written only for point
                // layers or Custom mode; any other effect carries just its field. Inside, point
                // layers take the symbol branch and everything else takes the contour branch.
                if (layer.EffectSettings.ShapefileType == ShapefileType.Point || layer.EffectSettings.Mode == ContourMode.Custom)
                {
                    definition.AppendFormat("<columns>{0}</columns>", layer.EffectSettings.GridDimensions.Width);
                    definition.AppendFormat("<rows>{0}</rows>", layer.EffectSettings.GridDimensions.Height);

                    // Bounds still at Double.MinValue or Double.MaxValue are left out, so the
                    // loader keeps whatever EffectsSettings holds. Numbers are formatted in the
                    // current culture, which matches the current-culture TryParse on the reading
                    // side.
                    if (layer.EffectSettings.MinimumValue > Double.MinValue)
                        definition.AppendFormat("<minValue>{0}</minValue>", layer.EffectSettings.MinimumValue);

                    if (layer.EffectSettings.MaximumValue < Double.MaxValue)
                        definition.AppendFormat("<maxValue>{0}</maxValue>", layer.EffectSettings.MaximumValue);

                    if (layer.EffectSettings.ShapefileType == ShapefileType.Point)
                    {
                        // The symbol type is written by enum name; on reload a missing or unknown
                        // name falls back to SymbolType.Box.
                        definition.AppendFormat("<symbol type=\"{0}\">", layer.EffectSettings.SymbolSettings.Type.ToString());

                        // Only Font and CGM symbols carry a path element.
                        if (layer.EffectSettings.SymbolSettings.Type == SymbolType.Font || layer.EffectSettings.SymbolSettings.Type == SymbolType.CGM)
                        {
                            definition.AppendFormat("<path>{0}</path>", System.Security.SecurityElement.Escape(layer.EffectSettings.SymbolSettings.Path));
                        }

                        // Booleans such as the render flags are written as "True" or "False",
                        // which Boolean.Parse on the reading side accepts in any case.
                        definition.AppendFormat("<rotate field=\"{0}\">{1}</rotate>", System.Security.SecurityElement.Escape(layer.EffectSettings.SymbolSettings.RotateField), layer.EffectSettings.SymbolSettings.Rotate);
                        definition.AppendFormat("<size render=\"{0}\">{1}</size>", layer.EffectSettings.SymbolSettings.RenderSize, layer.EffectSettings.SymbolSettings.Size);
                        // ColorTranslator.ToHtml yields a known color name or a #RRGGBB value; the
                        // #RRGGBB form carries no alpha, so an unnamed color with transparency
                        // comes back opaque through FromHtml.
                        definition.AppendFormat("<color render=\"{0}\">{1}</color>", layer.EffectSettings.SymbolSettings.RenderColor, ColorTranslator.ToHtml(layer.EffectSettings.SymbolSettings.Color));

                        definition.AppendFormat("<outlineWidth>{0}</outlineWidth>", layer.EffectSettings.SymbolSettings.OutlineWidth);
                        definition.AppendFormat("<outlineColor>{0}</outlineColor>", ColorTranslator.ToHtml(layer.EffectSettings.SymbolSettings.OutlineColor));

                        // The render block numbers its entries from 1, so the first RenderSettings
                        // writes <minValue1>, <startColor1> and so on, and the second writes
                        // suffix 2; the loader reads exactly those two suffixes.
                        if (layer.EffectSettings.SymbolSettings.RenderSize || layer.EffectSettings.SymbolSettings.RenderColor)
                        {
                            definition.AppendFormat("<render field=\"{0}\">", System.Security.SecurityElement.Escape(layer.EffectSettings.SymbolSettings.RenderField));

                            for (int i = 0; i < layer.EffectSettings.SymbolSettings.RenderSettings.Count; ++i)
                            {
                                definition.AppendFormat("<minValue{0}>{1}</minValue{0}>", i + 1, layer.EffectSettings.SymbolSettings.RenderSettings[i].MinValue);
                                definition.AppendFormat("<maxValue{0}>{1}</maxValue{0}>", i + 1, layer.EffectSettings.SymbolSettings.RenderSettings[i].MaxValue);
                                definition.AppendFormat("<startColor{0}>{1}</startColor{0}>", i + 1, ColorTranslator.ToHtml(layer.EffectSettings.SymbolSettings.RenderSettings[i].StartColor));
                                definition.AppendFormat("<endColor{0}>{1}</endColor{0}>", i + 1, ColorTranslator.ToHtml(layer.EffectSettings.SymbolSettings.RenderSettings[i].EndColor));
                                definition.AppendFormat("<defaultColor{0}>{1}</defaultColor{0}>", i + 1, ColorTranslator.ToHtml(layer.EffectSettings.SymbolSettings.RenderSettings[i].DefaultColor));
                                definition.AppendFormat("<startSize{0}>{1}</startSize{0}>", i + 1, layer.EffectSettings.SymbolSettings.RenderSettings[i].StartSize);
                                definition.AppendFormat("<endSize{0}>{1}</endSize{0}>", i + 1, layer.EffectSettings.SymbolSettings.RenderSettings[i].EndSize);
                                definition.AppendFormat("<defaultSize{0}>{1}</defaultSize{0}>", i + 1, layer.EffectSettings.SymbolSettings.RenderSettings[i].DefaultSize);
                            }

                            definition.Append("</render>");
                        }

                        definition.Append("</symbol>");

                        // A label block is written only when ShowLabels is on; the loader switches
                        // ShowLabels on whenever a <label> element is present.
                        if (layer.EffectSettings.ShowLabels)
                        {
                            definition.Append("<label>");

                            // Only the font family name is stored; LoadDefinition rebuilds a Font
                            // from family, size and the bold, italic and underline flags.
                            definition.AppendFormat("<font>{0}</font>", layer.EffectSettings.LabelFont.Name);
                            // The font size goes out rounded to a whole number under Math.Round's
                            // default to-even rule: 8.25 becomes 8 and 10.5 becomes 10.
                            definition.AppendFormat("<size>{0}</size>", Math.Round(layer.EffectSettings.LabelFont.Size, 0));
                            definition.AppendFormat("<color>{0}</color>", ColorTranslator.ToHtml(layer.EffectSettings.LabelColor));
                            definition.AppendFormat("<bold>{0}</bold>", layer.EffectSettings.LabelFont.Bold);
                            definition.AppendFormat("<italic>{0}</italic>", layer.EffectSettings.LabelFont.Italic);
                            definition.AppendFormat("<underline>{0}</underline>", layer.EffectSettings.LabelFont.Underline);
                            // LabelShadow is written as True or False, and a reloaded label
                            // without a <shadow> element has the shadow on.
                            definition.AppendFormat("<shadow>{0}</shadow>", layer.EffectSettings.LabelShadow);

                            definition.Append("</label>");
                        }
                    }
                    else
                    {
                        // Contour settings, reached only for non-point layers in Custom mode; the
                        // palette path rides inside the effect and is restored to the layer only
                        // together with the effect.
                        definition.AppendFormat("<contourCount>{0}</contourCount>", layer.EffectSettings.ContourCount);
                        definition.AppendFormat("<splines>{0}</splines>", layer.EffectSettings.Splines);
                        definition.AppendFormat("<distanceFilter>{0}</distanceFilter>", layer.EffectSettings.MinimumDistanceFilter);
                        definition.AppendFormat("<lineLengthFilter>{0}</lineLengthFilter>", layer.EffectSettings.MinimumLineLengthFilter);

                        definition.AppendFormat("<palette>{0}</palette>", System.Security.SecurityElement.Escape(layer.PalettePath));
                    }
                }

                definition.Append("</effect>");
            }

            // Download-once URLs are written for any layer type that has them; credentials and the
            // rename target go in attributes, and the URI goes in as element text.
            if (layer.SourceUrls.Count > 0)
            {
                definition.Append("<downloadOnce>");

                foreach (DownloadUrl url in layer.SourceUrls)
                    definition.AppendFormat("<url username=\"{0}\" password=\"{1}\" renameto=\"{2}\">{3}</url>", System.Security.SecurityElement.Escape(url.UserName), System.Security.SecurityElement.Escape(url.Password), System.Security.SecurityElement.Escape(url.RenameTo), System.Security.SecurityElement.Escape(url.Uri.ToString()));

                definition.Append("</downloadOnce>");
            }

            // For a dynamic layer the update list is written too. A loaded dynamic layer also
            // holds its download-once URLs in UpdateUrls, so such a URL appears in both blocks; on
            // reload the merge step removes the duplicate by URI.
            if (layer is LayerDynamic)
            {
                LayerDynamic dyn = layer as LayerDynamic;

                // The <download> block is written only when there are update URLs. With none, the
                // reloaded layer becomes static, because the writer emits no <type> element.
                if (dyn.UpdateUrls.Count > 0)
                {
                    definition.AppendFormat("<download refreshInterval=\"{0}\" refreshOnReposition=\"{1}\">", dyn.UpdateInterval, dyn.RefreshOnReposition);

                    foreach (DownloadUrl url in dyn.UpdateUrls)
                        definition.AppendFormat("<url username=\"{0}\" password=\"{1}\" renameto=\"{2}\">{3}</url>", System.Security.SecurityElement.Escape(url.UserName), System.Security.SecurityElement.Escape(url.Password), System.Security.SecurityElement.Escape(url.RenameTo), System.Security.SecurityElement.Escape(url.Uri.ToString()));

                    definition.Append("</download>");
                }
            }

            // The finished text becomes _definition, replacing anything held before; _layer keeps
            // the object passed in rather than a reparsed copy.
            definition.AppendLine("</layer>");

            _definition = definition.ToString();
        }

        public string Group
        {
            get { return _group; }
            set { _group = value; }
        }

        public string Definition
        {
            get { return _definition; }
            set { _definition = value; }
        }

        public LayerBase Layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        /// <summary>
        /// Maps a type name, compared after lower-casing, to a new layer object; "Dynamic" and
        /// "dynamic" pick the same class, and any unknown name yields a plain LayerBase.
        /// </summary>
        private void SetLayerType(string layerType, string name, string path)
        {
            switch (layerType.ToLower())
            {
                case "static":
                    this._layer = new LayerStatic(name, path);
                    break;
                case "dynamic":
                    this._layer = new LayerDynamic(name, path);
                    break;
                case "system":
                    this._layer = new LayerSystem(name, path);
                    break;
                case "radar":
                    this._layer = new LayerRadar(name, path);
                    break;
                default:
                    this._layer = new LayerBase(name, path);
                    break;
            }
        }

        /// <summary>
        /// Reads the whole file into _definition and parses it. A read error is logged and leaves
        /// _layer as it was, while a parse error inside LoadDefinition is handled there and leaves
        /// _layer null.
        /// </summary>
        public void LoadDefinitionFromFile(string definitionFile)
        {
            try
            {
                StreamReader sr = new StreamReader(definitionFile);
                this._definition = sr.ReadToEnd();
                this.LoadDefinition();
                sr.Close();
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(ex);
            }
        }

        // Loads the layer definition
        public void LoadDefinition()
        {
            // Each run builds a new layer object, and nothing from an earlier _layer is carried
            // over, so call it again after changing Definition.
            XmlDocument definition = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities that the
            // definition text refers to.
            definition.XmlResolver = null;

            // Wrapped in a try block to catch any errors loading XML
            try
            {
                // Parse the string containing the XML definition.
                definition.LoadXml(this._definition);

                // Locals collect values while the children are scanned in any order. The layer is
                // built only after the loop, because its class depends on <type> and on whether
                // update URLs were seen.
                string name = string.Empty, caption = string.Empty;
                string comments = string.Empty, type = string.Empty;
                string path = string.Empty, palette = string.Empty;
                string legendImage = string.Empty, binaryData = string.Empty;

                // showInLegend is tri-state: -1 means there was no usable <showinlegend> element,
                // so the layer keeps its own ShowInLegend, while 0 and 1 stand for false and true.
                int showInLegend = -1, refreshInterval = 0;
                Boolean refreshOnReposition = false;

                EffectsSettings effectSettings = null;
                List<DownloadUrl> updateUrls = new List<DownloadUrl>();
                List<DownloadUrl> sourceUrls = new List<DownloadUrl>();

                // GetAttribute returns an empty string when the attribute is missing, so only text
                // equal to "true" in any case marks a separator.
                string separator = definition.DocumentElement.GetAttribute("separator");

                if (separator != null && separator.ToLower() == "true")
                    this.IsSeparator = true;

                // Loop over each element in the definition
                foreach (XmlElement element in definition.DocumentElement.SelectNodes("*"))
                {
                    try
                    {
                        // Element names are matched after lower-casing, so <ShowInLegend> and
                        // <showinlegend> are the same, and unknown elements fall through the
                        // switch and are ignored. Only direct children of the root are visited.
                        switch (element.Name.ToLower())
                        {
                            case "name":
                                // The first non-empty <name> also serves as caption unless a
                                // caption is already set. A later <caption> element overwrites it,
                                // while an earlier one is not overwritten by <name>, and a
                                // repeated <name> changes only the name.
                                if (caption == string.Empty)
                                    caption = element.InnerText;

                                name = element.InnerText.Trim().Replace(" ", "_");
                                break;
                            case "type":
                                type = element.InnerText;
                                break;
                            case "comments":
                                comments = element.InnerText;
                                break;
                            case "caption":
                                caption = element.InnerText;
                                break;
                            case "path":
                                path = element.InnerText;
                                break;
                            case "group":
                                _group = element.InnerText;
                                break;
                            case "binarydata":
                                binaryData = element.InnerText;
                                break;
                            case "showinlegend":
                                // Comparison is on lower-cased text, so "True" counts; any other
                                // text, such as "yes", leaves the value at -1.
                                if (element.InnerText.ToLower() == "true")
                                    showInLegend = 1;
                                else if (element.InnerText.ToLower() == "false")
                                    showInLegend = 0;
                                break;
                            case "legendimage":
                                legendImage = element.InnerText;
                                break;
                            case "effect":
                                // Polygon is the fallback: an empty or unknown type attribute
                                // makes Enum.Parse throw, the error is logged, and the default
                                // stands.
                                ShapefileType shpFileType = ShapefileType.Polygon;

                                // A new EffectsSettings is made for each <effect>, so with several
                                // effect elements the last one wins; the mode attribute is passed
                                // through as raw text.
                                effectSettings = new EffectsSettings(element.GetAttribute("mode"));

                                try
                                {
                                    shpFileType = (ShapefileType)Enum.Parse(typeof(ShapefileType), element.GetAttribute("type"), true);
                                }
                                catch (Exception ex)
                                {
                                    ErrorUtility.LogError(ex);
                                }

                                effectSettings.ShapefileType = shpFileType;

                                {
                                    int columns = 0, rows = 0, intTemp = 0;
                                    double dblTemp = 0;

                                    // Loop over each effect child element and read a property
                                    foreach (XmlElement child in element.ChildNodes)
                                    {
                                        try
                                        {
                                            // Effect children are matched after lower-casing, and
                                            // each one has its own try block, so a throwing child
                                            // is logged and the next child is still read.
                                            switch (child.Name.ToLower())
                                            {
                                                case "field":
                                                    effectSettings.Field = child.InnerText;
                                                    break;
                                                case "columns":
                                                    // Columns and rows are only collected here and
                                                    // applied after the loop, because the grid needs
                                                    // both values together.
                                                    int.TryParse(child.InnerText, out columns);
                                                    break;
                                                case "rows":
                                                    int.TryParse(child.InnerText, out rows);
                                                    break;
                                                case "contourcount":
                                                    // These numeric settings change only on a successful
                                                    // parse, so bad text keeps the EffectsSettings
                                                    // value; the symbol fields below differ and get 0 on
                                                    // bad text.
                                                    if (int.TryParse(child.InnerText, out intTemp))
                                                        effectSettings.ContourCount = intTemp;
                                                    break;
                                                case "splines":
                                                    if (int.TryParse(child.InnerText, out intTemp))
                                                        effectSettings.Splines = intTemp;
                                                    break;
                                                case "distancefilter":
                                                    if (double.TryParse(child.InnerText, out dblTemp))
                                                        effectSettings.MinimumDistanceFilter = dblTemp;
                                                    break;
                                                case "linelengthfilter":
                                                    if (int.TryParse(child.InnerText, out intTemp))
                                                        effectSettings.MinimumLineLengthFilter = intTemp;
                                                    break;
                                                case "minvalue":
                                                    if (double.TryParse(child.InnerText, out dblTemp))
                                                        effectSettings.MinimumValue = dblTemp;
                                                    break;
                                                case "maxvalue":
                                                    if (double.TryParse(child.InnerText, out dblTemp))
                                                        effectSettings.MaximumValue = dblTemp;
                                                    break;
                                                case "palette":
                                                    palette = child.InnerText;
                                                    break;
                                                case "symbol":
                                                    try
                                                    {
                                                        // Enum.Parse is case-insensitive; a missing or
                                                        // unknown symbol type is swallowed here and becomes
                                                        // Box rather than being logged.
                                                        effectSettings.SymbolSettings.Type = (SymbolType)Enum.Parse(typeof(SymbolType), child.GetAttribute("type"), true);
                                                    }
                                                    catch
                                                    {
                                                        effectSettings.SymbolSettings.Type = SymbolType.Box;
                                                    }

                                                    foreach (XmlElement symbol in child.ChildNodes)
                                                    {
                                                        try
                                                        {
                                                            switch (symbol.Name.ToLower())
                                                            {
                                                                case "path":
                                                                    effectSettings.SymbolSettings.Path = symbol.InnerText;
                                                                    break;
                                                                case "rotate":
                                                                    // TryParse sets intTemp to 0 on failure and the
                                                                    // result is assigned regardless, so unreadable text
                                                                    // gives Rotate 0; size and outline width behave the
                                                                    // same way.
                                                                    int.TryParse(symbol.InnerText, out intTemp);

                                                                    effectSettings.SymbolSettings.Rotate = intTemp;
                                                                    // RotateField comes from the field attribute even
                                                                    // when the rotate text is unreadable, and is empty
                                                                    // if the attribute is absent.
                                                                    effectSettings.SymbolSettings.RotateField = symbol.GetAttribute("field");
                                                                    break;
                                                                case "size":
                                                                    int.TryParse(symbol.InnerText, out intTemp);

                                                                    effectSettings.SymbolSettings.Size = intTemp;
                                                                    // Size is assigned before the render flag.
                                                                    // Boolean.Parse throws on a missing attribute, which
                                                                    // is logged and leaves RenderSize as it was, but the
                                                                    // new Size is kept.
                                                                    effectSettings.SymbolSettings.RenderSize = Boolean.Parse(symbol.GetAttribute("render"));
                                                                    break;
                                                                case "color":
                                                                    // FromHtml accepts color names and #RRGGBB text; if
                                                                    // it throws, neither Color nor RenderColor changes.
                                                                    // If the render attribute is the bad part, Color is
                                                                    // kept and RenderColor is not changed.
                                                                    effectSettings.SymbolSettings.Color = ColorTranslator.FromHtml(symbol.InnerText);
                                                                    effectSettings.SymbolSettings.RenderColor = Boolean.Parse(symbol.GetAttribute("render"));
                                                                    break;
                                                                case "outlinewidth":
                                                                    int.TryParse(symbol.InnerText, out intTemp);
                                                                    effectSettings.SymbolSettings.OutlineWidth = intTemp;
                                                                    break;
                                                                case "outlinecolor":
                                                                    effectSettings.SymbolSettings.OutlineColor = ColorTranslator.FromHtml(symbol.InnerText);
                                                                    break;
                                                                case "render":
                                                                    // A missing field attribute gives an empty
                                                                    // RenderField.
                                                                    effectSettings.SymbolSettings.RenderField = symbol.GetAttribute("field");

                                                                    // Exactly two range settings come out of every
                                                                    // <render> element, whatever it holds; numbered
                                                                    // children fill them and other names are ignored.
                                                                    RenderSettings rs1 = new RenderSettings();
                                                                    RenderSettings rs2 = new RenderSettings();

                                                                    foreach (XmlElement render in symbol.ChildNodes)
                                                                    {
                                                                        try
                                                                        {
                                                                            switch (render.Name.ToLower())
                                                                            {
                                                                                case "minvalue1":
                                                                                    // Double.Parse and Int32.Parse throw on bad text;
                                                                                    // the error is logged for that child alone, and only
                                                                                    // that property keeps its default.
                                                                                    rs1.MinValue = Double.Parse(render.InnerText);
                                                                                    break;
                                                                                case "maxvalue1":
                                                                                    rs1.MaxValue = Double.Parse(render.InnerText);
                                                                                    break;
                                                                                case "startcolor1":
                                                                                   rs1.StartColor = ColorTranslator.FromHtml(render.InnerText);
                                                                                    break;
                                                                                case "endcolor1":
                                                                                    rs1.EndColor = ColorTranslator.FromHtml(render.InnerText);
                                                                                    break;
                                                                                case "defaultcolor1":
                                                                                    rs1.DefaultColor = ColorTranslator.FromHtml(render.InnerText);
                                                                                    break;
                                                                                case "startsize1":
                                                                                    rs1.StartSize = Int32.Parse(render.InnerText);
                                                                                    break;
                                                                                case "endsize1":
                                                                                    rs1.EndSize = Int32.Parse(render.InnerText);
                                                                                    break;
                                                                                case "defaultsize1":
                                                                                    rs1.DefaultSize = Int32.Parse(render.InnerText);
                                                                                    break;
                                                                                case "minvalue2":
                                                                                    rs2.MinValue = Double.Parse(render.InnerText);
                                                                                    break;
                                                                                case "maxvalue2":
                                                                                    rs2.MaxValue = Double.Parse(render.InnerText);
                                                                                    break;
                                                                                case "startcolor2":
                                                                                   rs2.StartColor = ColorTranslator.FromHtml(render.InnerText);
                                                                                    break;
                                                                                case "endcolor2":
                                                                                    rs2.EndColor = ColorTranslator.FromHtml(render.InnerText);
                                                                                    break;
                                                                                case "defaultcolor2":
                                                                                    rs2.DefaultColor = ColorTranslator.FromHtml(render.InnerText);
                                                                                    break;
                                                                                case "startsize2":
                                                                                    rs2.StartSize = Int32.Parse(render.InnerText);
                                                                                    break;
                                                                                case "endsize2":
                                                                                    rs2.EndSize = Int32.Parse(render.InnerText);
                                                                                    break;
                                                                                case "defaultsize2":
                                                                                    rs2.DefaultSize = Int32.Parse(render.InnerText);
                                                                                    break;
                                                                            }
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                            ErrorUtility.LogError(ex);
                                                                        }
                                                                    }

                                                                    // The earlier list is replaced outright, so a
                                                                    // <render> with no children still leaves two default
                                                                    // RenderSettings.
                                                                    effectSettings.SymbolSettings.RenderSettings.Clear();
                                                                    effectSettings.SymbolSettings.RenderSettings.Add(rs1);
                                                                    effectSettings.SymbolSettings.RenderSettings.Add(rs2);
                                                                    break;
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            ErrorUtility.LogError(ex);
                                                        }
                                                    }
                                                    break;

                                                case "label":
                                                    #region label
                                                    {
                                                        // Defaults for any label child that is missing or
                                                        // unreadable: Arial at size 8, white, no bold,
                                                        // italic or underline, and shadow on.
                                                        string labelFontFamily = "Arial";
                                                        float labelFontSize = 8;
                                                        Color labelFontColor = Color.White;
                                                        Boolean labelFontBold = false, labelFontItalic = false, labelFontUnderline = false, labelShadow = true;

                                                        // enable labels
                                                        effectSettings.ShowLabels = true;

                                                        // read the label settings
                                                        foreach (XmlElement label in child.ChildNodes)
                                                        {
                                                            // Unlike the other switches, these names are matched
                                                            // exactly as written, so <Font> or <SIZE> is
                                                            // ignored; the writer's lowercase names match.
                                                            switch (label.Name)
                                                            {
                                                                case "font":
                                                                    labelFontFamily = label.InnerText;
                                                                    break;
                                                                case "size":
                                                                    float size;
                                                                    if (float.TryParse(label.InnerText, out size))
                                                                        labelFontSize = size;
                                                                    break;
                                                                case "color":
                                                                    labelFontColor = ColorTranslator.FromHtml(label.InnerText);
                                                                    break;
                                                                case "bold":
                                                                    Boolean bold;
                                                                    if (Boolean.TryParse(label.InnerText, out bold))
                                                                        labelFontBold = bold;
                                                                    break;
                                                                case "italic":
                                                                    Boolean italic;
                                                                    if (Boolean.TryParse(label.InnerText, out italic))
                                                                        labelFontItalic = italic;
                                                                    break;
                                                                case "underline":
                                                                    Boolean underline;
                                                                    if (Boolean.TryParse(label.InnerText, out underline))
                                                                        labelFontUnderline = underline;
                                                                    break;
                                                                case "shadow":
                                                                    Boolean shadow;
                                                                    if (Boolean.TryParse(label.InnerText, out shadow))
                                                                        labelShadow = shadow;
                                                                    break;
                                                            }
                                                        }

                                                        // determining the label font style
                                                        FontStyle fontStyle = FontStyle.Regular;

                                                        // Bold replaces Regular and the others are OR-ed in,
                                                        // so bold and underline give Bold | Underline, and
                                                        // none of the three leaves Regular.
                                                        if (labelFontBold)
                                                            fontStyle = FontStyle.Bold;
                                                        if (labelFontItalic)
                                                            fontStyle |= FontStyle.Italic;
                                                        if (labelFontUnderline)
                                                            fontStyle |= FontStyle.Underline;

                                                        // assign the values to the effects class
                                                        effectSettings.LabelFont = new Font(labelFontFamily, labelFontSize, fontStyle);
                                                        effectSettings.LabelColor = labelFontColor;
                                                        effectSettings.LabelShadow = labelShadow;
                                                    }
                                                    #endregion
                                                    break;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ErrorUtility.LogError(ex);
                                        }
                                    }

                                    // The grid is set only when both values are between 1 and
                                    // 9999: columns 200 and rows 150 give Size(200, 150), while 0
                                    // or 10000 in either leaves GridDimensions unchanged.
                                    if (columns > 0 && rows > 0 && columns < 10000 && rows < 10000)
                                        effectSettings.GridDimensions = new Size(columns, rows);

                                    break;
                                }
                            case "download":
                                // A missing or non-numeric refreshInterval leaves 0, since
                                // TryParse writes 0 on failure.
                                int.TryParse(element.GetAttribute("refreshInterval"), out refreshInterval);

                                // GetAttribute gives an empty string for a missing attribute,
                                // which TryParse reads as false; "True" or "true" turns the
                                // setting on.
                                if (element.GetAttribute("refreshOnReposition") != null)
                                    Boolean.TryParse(element.GetAttribute("refreshOnReposition"), out refreshOnReposition);

                                foreach (XmlElement urlElement in element.ChildNodes)
                                {
                                    // Only children named exactly url become update URLs;
                                    // credentials and the rename target are empty strings when
                                    // their attributes are absent.
                                    if (urlElement.Name == "url")
                                    {
                                        DownloadUrl url = new DownloadUrl(urlElement.InnerText);

                                        url.UserName = urlElement.GetAttribute("username");
                                        url.Password = urlElement.GetAttribute("password");

                                        url.RenameTo = urlElement.GetAttribute("renameto");

                                        updateUrls.Add(url);
                                    }
                                }

                                break;
                            case "downloadonce":
                                foreach (XmlElement urlElement in element.ChildNodes)
                                {
                                    if (urlElement.Name == "url")
                                    {
                                        DownloadUrl url = new DownloadUrl(urlElement.InnerText);

                                        url.UserName = urlElement.GetAttribute("username");
                                        url.Password = urlElement.GetAttribute("password");

                                        url.RenameTo = urlElement.GetAttribute("renameto");

                                        // Marked as download-once, unlike the URLs from
                                        // <download>.
                                        url.DownloadOnce = true;

                                        sourceUrls.Add(url);
                                    }
                                }
                                break;
                        }
                    }
                    catch (Exception innerEx)
                    {
                        // The caught error becomes the inner exception, so the log keeps its
                        // detail while the loop goes on to the next element.
                        ErrorUtility.LogError(new Exception("Error reading child node.", innerEx));
                    }
                }

                // Determine Layer Type
                if (type != String.Empty) // if the type is defined use it
                    this.SetLayerType(type, name, path);
                else if (updateUrls.Count > 0) // if not and there are url we can update from its dynamic
                    this._layer = new LayerDynamic(name, path);
                else // otherwise its probably a static layer
                    this._layer = new LayerStatic(name, path);

                // Set basic layer properties
                this._layer.Active = true;
                // Caption, comments and legend image path are copied even when empty, overwriting
                // whatever the new layer object started with.
                this._layer.Caption = caption;
                this._layer.Comments = comments;
                this._layer.LegendImagePath = legendImage;

                // Restrictions are loaded only when <binarydata> has text, and
                // EncryptedRestrictions must be set before LoadRestrictions runs; any exception
                // from them lands in the outer catch.
                if (binaryData.Length > 0)
                {
                    this._layer.EncryptedRestrictions = binaryData;

                    this._layer.LoadRestrictions();
                }

                // if the showinlegend has been defined use it
                if (showInLegend > -1)
                    this._layer.ShowInLegend = (showInLegend == 1);

                this._layer.LoadIcon();

                // if effects are defined add them to the layer definition
                if (effectSettings != null)
                {
                    // Effect settings and the palette path are assigned together. The palette is
                    // read only inside <effect>, so without an effect the layer keeps its own
                    // settings.
                    this._layer.EffectSettings = effectSettings;
                    this._layer.PalettePath = palette;
                }

                // if the layer is dynamic continue to read instructions
                if (this._layer is LayerDynamic)
                {
                    // A layer chosen as dynamic, whether by <type> or by having update URLs, gets
                    // its update list, the merged download-once URLs and its refresh settings
                    // here.
                    LayerDynamic dynLayer = this._layer as LayerDynamic;

                    // With no <download> URLs, the layer keeps the UpdateUrls list it was created
                    // with, which the merge below then adds to.
                    if (updateUrls.Count > 0)
                        dynLayer.UpdateUrls = updateUrls;

                    if (sourceUrls.Count > 0)
                    {
                        // Each download-once URL replaces any update URL with the same URI text
                        // and is then added to both lists. Example: updates [A, B] and
                        // download-once [B'], with B' sharing B's URI, give UpdateUrls [A, B'] and
                        // SourceUrls gaining B'.
                        foreach (DownloadUrl url in sourceUrls)
                        {
                            for (int i = dynLayer.UpdateUrls.Count - 1; i >= 0; --i)
                                if (dynLayer.UpdateUrls[i].Uri.ToString() == url.Uri.ToString())
                                    dynLayer.UpdateUrls.RemoveAt(i);
                            dynLayer.UpdateUrls.Add(url);
                            dynLayer.SourceUrls.Add(url);
                        }
                    }

                    dynLayer.UpdateInterval = refreshInterval;
                    // The retry interval is a fifth of the refresh interval rounded up, and never
                    // below 1: 60 gives 12, 7 gives 2, and 0 gives 1.
                    dynLayer.RetryInterval = (int)Math.Max(1, Math.Ceiling(refreshInterval * 0.2));
                    // RefreshOnReposition is false unless the <download> element said true.
                    dynLayer.RefreshOnReposition = refreshOnReposition;
                }
                else if (this._layer is LayerStatic)
                {
                    // A static layer takes the download-once list as its source URLs and is
                    // flagged for a source download only when that list is non-empty; update URLs
                    // are dropped. Layers that are neither LayerDynamic nor LayerStatic keep
                    // neither list.
                    this._layer.SourceUrls = sourceUrls;

                    if (this._layer.SourceUrls.Count > 0)
                        this._layer.SourceDownloadRequested = true;
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-child try blocks land here: XML that will not parse, or
                // an error while building and configuring the layer.
                ErrorUtility.LogError(new Exception("Error loading layer definition.", ex));
                // A half-read layer (e.g. one whose restrictions cannot be read) is not handed on.
                this._layer = null;
            }
        }
    }
}
