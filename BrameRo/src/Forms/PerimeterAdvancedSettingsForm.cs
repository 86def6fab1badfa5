/*
 * Builds the advanced alert settings for a perimeter: a list of alert-capable dynamic vector
 * layers and a panel of condition rows (conjunction, layer:field, operator, value, delete). The
 * form edits its own Perimeter instance, and every handler writes straight into its Conditions
 * list and then calls PopulateConditions, which rebuilds the whole panel from that list. Each row
 * control carries its condition's list index in Tag, so indexes are only valid until the next
 * rebuild. Callers read the edited result through Perimeter after the dialog closes with OK,
 * Cancel or Abort.
 */
using System;
using System.Windows.Forms;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities.Classes.Layers;
using BrameRo.Properties;

namespace BrameRo.Forms
{
    public partial class PerimeterAdvancedSettingsForm : Form
    {
        /// <summary>
        /// Working copy that every handler mutates; the caller's Perimeter passed to the
        /// constructor is not used beyond its Shape.
        /// </summary>
        private Perimeter _perimeter;
        /// <summary>
        /// Read after the dialog closes to get the edited conditions; setting it replaces the
        /// working instance, but the panel is only redrawn by the next PopulateConditions call.
        /// </summary>
        public Perimeter Perimeter
        {
            get { return _perimeter; }
            set { _perimeter = value; }
        }

        // Added to display the layers that can be used as area of interest
        private TatukGIS_DK.XList _gisLayers;
        /// <summary>
        /// Application-side layer list, used to decide which map layers are dynamic and allowed to
        /// raise alerts.
        /// </summary>
        private BrameRo.Utilities.Classes.Layers.LayerList _mapLayers;        

        public PerimeterAdvancedSettingsForm(TatukGIS_DK.XList gisLayers, BrameRo.Utilities.Classes.Layers.LayerList mapLayers, Perimeter p)
        {
            InitializeComponent();
            _gisLayers = gisLayers;
            _mapLayers = mapLayers;
            // A new Perimeter is built from the shape instead of keeping p, so conditions edited
            // here live on this form's instance.
            _perimeter = new Perimeter(p.Shape);
            // Must follow InitializeComponent, since it fills LayersCheckedListBox and
            // ConditionsPanel.
            LoadFields();
        }

        private void PerimeterAdvancedSettingsForm_Load(object sender, EventArgs e)
        {
        }

        #region Button Events
        
        private void OKButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        /// <summary>
        /// Fills the layer list, then draws the condition rows; the rows depend on which layers end
        /// up checked.
        /// </summary>
        private void LoadFields()
        {
            // Need to obtain the TatukGIS layer from name
            // Add polygons and lines to the chosen layers list
            for (int l = _gisLayers.Count - 1; l >= 0; l--)
            {
                // The loop walks _gisLayers from last to first, so list entries appear in reverse
                // collection order.
                TatukGIS_DK.IXGIS_LayerAbstract lyrGIS = (TatukGIS_DK.IXGIS_LayerAbstract)_gisLayers[l];
                if (lyrGIS is TatukGIS_DK.IXGIS_LayerVector) //Is Vector
                {                    
                    //Need to check wether this layer is shown in the Layer Manager
                    LayerBase lyrWD = _mapLayers.GetLayer(lyrGIS.Name);
                    // A layer is listed only if the GIS side is vector and the application side is
                    // a LayerDynamic with CanAlert; all other layers are skipped.
                    if (lyrWD is LayerDynamic && lyrWD.CanAlert) //If this is a Dyanmic Layer and can alert
                    {
                        //Add layer to list box
                        NameValue new_elem = new NameValue(lyrWD.Name, lyrWD.Caption);
                        // The initial check state comes from whether the perimeter already has a
                        // condition on this layer.
                        LayersCheckedListBox.Items.Add(new_elem, _perimeter.UsingLayer(new_elem.Name));                        
                    }
                }
            }

            PopulateConditions();
        }

        /// <summary>
        /// Discards and recreates every row control, so it must run after any change to the number,
        /// order or layer/field of conditions.
        /// </summary>
        private void PopulateConditions()
        {
            // Rows start 3 px from the panel top and step 27 px, so row 2 sits at 3 + 2*27 = 57.
            int top = 3;
            this.SuspendLayout();
            ConditionsPanel.Controls.Clear();
            for (int index = 0; index < _perimeter.Conditions.Count; index ++)
            {
                var c = _perimeter.Conditions[index];
                var fieldBox = CreateFieldsComboBox(c);
                fieldBox.Tag = index;
                fieldBox.Height = 21;
                fieldBox.Top = top;

                // The first row has no conjunction button and gets a 177 px field box; later rows
                // use 3 + 41 + 6 = 50 px for the conjunction and a 131 px box, so both end near x
                // 180.
                if (index == 0)
                {
                    fieldBox.Left = 3;
                    fieldBox.Width = 177;
                    fieldBox.DropDownWidth = 250;
                }
                else
                {
                    var conjButton = CreateConjunctionButton(c, index);
                    conjButton.Left = 3;
                    conjButton.Top = top;
                    conjButton.Width = 41;
                    conjButton.Height = 21;
                    ConditionsPanel.Controls.Add(conjButton);
                    fieldBox.Left = conjButton.Right + 6;
                    fieldBox.Width = 131;
                    fieldBox.DropDownWidth = 250;
                }
                ConditionsPanel.Controls.Add(fieldBox);

                var opButton = CreateOperatorButton(c, index);
                opButton.Location = new System.Drawing.Point(fieldBox.Right + 6, top);
                opButton.Size = new System.Drawing.Size(34, 21);
                ConditionsPanel.Controls.Add(opButton);

                // A "*" field means any object on the layer, so no operator or value applies.
                if (c.Field == "*")
                    opButton.Enabled = false;

                var valueBox = new TextBox();
                valueBox.Location = new System.Drawing.Point(opButton.Right + 6, top);
                valueBox.Size = new System.Drawing.Size(60, 21);
                valueBox.Text = c.Value;
                // The handler is attached before the "*" case below clears the text, so clearing a
                // non-empty value also resets the condition's Value to an empty string.
                valueBox.TextChanged += new EventHandler(ConditionValueTextBox_TextChanged);
                // Tag must be set before any later Text change, because the handler casts Tag to
                // int.
                valueBox.Tag = index;
                ConditionsPanel.Controls.Add(valueBox);
                if (c.Field == "*")
                {
                    valueBox.Text = "";
                    valueBox.Enabled = false;
                }

                var deleteButton = new Button();
                deleteButton.Image = Properties.Resources.Delete;
                deleteButton.Size = new System.Drawing.Size(23, 23);
                deleteButton.Location = new System.Drawing.Point(valueBox.Right + 2, top - 1);
                deleteButton.Click += new EventHandler(DeleteConditionButton_Click);
                // Deleting uses this index to remove the condition, after which the rebuild
                // renumbers every row.
                deleteButton.Tag = index;
                ConditionsPanel.Controls.Add(deleteButton);

                top += 27;
            }

            var addButton = new Button();
            addButton.Text = "Add";
            addButton.Size = new System.Drawing.Size(34, 23);
            // The Add button sits one row step below the last condition, or at the top when there
            // are none.
            addButton.Location = new System.Drawing.Point(2, top - 1);
            addButton.Click += new EventHandler(AddConditionButton_Click);
            ConditionsPanel.Controls.Add(addButton);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Copies the typed text into the condition at the box's index; an index that no longer
        /// exists is ignored by the empty catch.
        /// </summary>
        void ConditionValueTextBox_TextChanged(object sender, EventArgs e)
        {
            var valueBox = sender as TextBox;
            var index = (int)valueBox.Tag;
            try
            {
                var condition = _perimeter.Conditions[index];
                condition.Value = valueBox.Text;
            }
            catch
            {
            }
        }

        void DeleteConditionButton_Click(object sender, EventArgs e)
        {
            var valueBox = sender as Button;
            var index = (int)valueBox.Tag;
            // Removal shifts later conditions down by one, which is why the full rebuild follows.
            _perimeter.Conditions.RemoveAt(index);
            PopulateConditions();
        }

        void AddConditionButton_Click(object sender, EventArgs e)
        {
            // The new condition gets an empty layer name; the user picks layer and field from its
            // combo box afterwards.
            _perimeter.AppendCondition("");
            PopulateConditions();
        }

        #region Create sub controls
        /// <summary>
        /// Six operator items share the "Operator" option group so only one stays checked; each is
        /// tagged with the row index for ConditionDropDownButton_Click.
        /// </summary>
        DevComponents.DotNetBar.ButtonX CreateOperatorButton(PerimeterCondition cond, int tagIndex)
        {
            var opButton = new DevComponents.DotNetBar.ButtonX();
            opButton.AutoExpandOnClick = true;
            opButton.Text = "=";

            var item1 = new DevComponents.DotNetBar.ButtonItem();
            item1.Text = "=";
            item1.Tooltip = "Equals";
            item1.Tag = tagIndex;
            item1.AutoCheckOnClick = true;
            item1.OptionGroup = "Operator";
            item1.Click += new EventHandler(ConditionDropDownButton_Click);
            opButton.SubItems.Add(item1);
            
            var item2 = new DevComponents.DotNetBar.ButtonItem();
            item2.Text = "!=";
            item2.Tooltip = "Not Equal To";
            item2.Tag = tagIndex;
            item2.AutoCheckOnClick = true;
            item2.OptionGroup = "Operator";
            item2.Click += new EventHandler(ConditionDropDownButton_Click);
            opButton.SubItems.Add(item2);
            
            var item3 = new DevComponents.DotNetBar.ButtonItem();
            item3.Text = "<";
            item3.Tooltip = "Less Than";
            item3.Tag = tagIndex;
            item3.AutoCheckOnClick = true;
            item3.OptionGroup = "Operator";
            item3.Click += new EventHandler(ConditionDropDownButton_Click);
            opButton.SubItems.Add(item3);
            
            var item4 = new DevComponents.DotNetBar.ButtonItem();
            item4.Text = ">";
            item4.Tooltip = "Greater Than";
            item4.Tag = tagIndex;
            item4.AutoCheckOnClick = true;
            item4.OptionGroup = "Operator";
            item4.Click += new EventHandler(ConditionDropDownButton_Click);
            opButton.SubItems.Add(item4);
            
            var item5 = new DevComponents.DotNetBar.ButtonItem();
            item5.Text = "<=";
            item5.Tooltip = "Less Than Or Equal To";
            item5.Tag = tagIndex;
            item5.AutoCheckOnClick = true;
            item5.OptionGroup = "Operator";
            item5.Click += new EventHandler(ConditionDropDownButton_Click);
            opButton.SubItems.Add(item5);
            
            var item6 = new DevComponents.DotNetBar.ButtonItem();
            item6.Text = ">=";
            item6.Tooltip = "Greater Than Or Equal To";
            item6.Tag = tagIndex;
            item6.AutoCheckOnClick = true;
            item6.OptionGroup = "Operator";
            item6.Click += new EventHandler(ConditionDropDownButton_Click);
            opButton.SubItems.Add(item6);

            // The button text defaults to "=" and is replaced by whichever item's symbol matches
            // the condition's current operator.
            foreach (DevComponents.DotNetBar.ButtonItem item in opButton.SubItems)
            {
                if (item.Text == cond.GetOperatorSymbol())
                {
                    opButton.Text = item.Text;
                    item.Checked = true;
                }
            }

            return opButton;
        }

        /// <summary>
        /// Offers entries only for layers currently checked in the list, each as "layer:* (any
        /// object)" followed by "layer:field" for every field.
        /// </summary>
        ComboBox CreateFieldsComboBox(PerimeterCondition cond)
        {
            var box = new ComboBox();

            for (int i = 0; i < LayersCheckedListBox.CheckedItems.Count; i ++)
            {
                var item = (NameValue)LayersCheckedListBox.CheckedItems[i];
                var lyr = GetGisLayer(item.Name);
                if (lyr != null)
                {
                    var vlyr = lyr as TatukGIS_DK.XGIS_LayerVector;
                    
                    //Is Vector                    
                    box.Items.Add(String.Format("{0}:* (any object)", item.Name));
                    // The "*" entry is matched with case-sensitive comparison, while field entries
                    // below ignore case.
                    if (cond.Layer == item.Name && cond.Field == "*")
                        box.SelectedIndex = box.Items.Count - 1;

                    var fields = vlyr.Fields;
                    for (int fieldIndex = 0; fieldIndex < fields.Count; fieldIndex++)
                    {
                        var field = (TatukGIS_DK.IXGIS_FieldInfo)fields[fieldIndex];
                        box.Items.Add(String.Format("{0}:{1}", item.Name, field.Name));

                        if (cond.Layer.Equals(item.Name, StringComparison.OrdinalIgnoreCase) && cond.Field.Equals(field.Name, StringComparison.OrdinalIgnoreCase))
                            box.SelectedIndex = box.Items.Count - 1;
                    }
                }
            }

            // The handler is attached only after the initial SelectedIndex is set, so building the
            // box does not fire ConditionFields_SelectedIndexChanged, which would itself rebuild
            // the panel while it is being built.
            box.SelectedIndexChanged += new EventHandler(ConditionFields_SelectedIndexChanged);

            return box;
        }

        /// <summary>
        /// Offers blank, And and Or in the "Conjunction" option group; choosing blank removes the
        /// condition in ConditionDropDownButton_Click.
        /// </summary>
        DevComponents.DotNetBar.ButtonX CreateConjunctionButton(PerimeterCondition condition, int tagIndex)
        {
            var button = new DevComponents.DotNetBar.ButtonX();
            button.AutoExpandOnClick = true;

            var blankItem = new DevComponents.DotNetBar.ButtonItem();
            blankItem.Text = "";
            blankItem.Tag = tagIndex;
            blankItem.AutoCheckOnClick = true;
            blankItem.OptionGroup = "Conjunction";
            blankItem.Click += new EventHandler(ConditionDropDownButton_Click);
            button.SubItems.Add(blankItem);

            var andItem = new DevComponents.DotNetBar.ButtonItem();
            andItem.Text = "And";
            andItem.Tag = tagIndex;
            andItem.AutoCheckOnClick = true;
            andItem.OptionGroup = "Conjunction";
            andItem.Click += new EventHandler(ConditionDropDownButton_Click);
            if (condition.Conjunction == ConditionConjunction.And)
                andItem.Checked = true;
            button.SubItems.Add(andItem);

            var orItem = new DevComponents.DotNetBar.ButtonItem();
            orItem.Text = "Or";
            orItem.Tag = tagIndex;
            orItem.AutoCheckOnClick = true;
            orItem.OptionGroup = "Conjunction";
            orItem.Click += new EventHandler(ConditionDropDownButton_Click);
            if (condition.Conjunction == ConditionConjunction.Or)
                orItem.Checked = true;
            button.SubItems.Add(orItem);

            // Shows "AND" or "OR" in upper case; with no conjunction the button text stays empty.
            if (condition.Conjunction != ConditionConjunction.Nothing)
                button.Text = condition.Conjunction.ToString().ToUpper();

            return button;
        }
        #endregion

        #region Sub control events
        /// <summary>
        /// Splits the chosen entry on ':' into layer and field; for example "Roads:* (any object)"
        /// gives Layer "Roads" and Field "*". The rebuild then enables or disables the operator and
        /// value controls to match, and any failure such as a null selection is swallowed.
        /// </summary>
        void ConditionFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            var box = sender as ComboBox;
            var index = (int)box.Tag;
            try
            {
                var condition = _perimeter.Conditions[index];
                var tokens = box.SelectedItem.ToString().Split(new char[] {':'});
                condition.Layer = tokens[0];
                condition.Field = tokens[1];
                if (condition.Field == "* (any object)") // hack for all features case
                    condition.Field = "*";
                PopulateConditions();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared by operator and conjunction items: the parent button shows the picked text, and
        /// that text, lowercased, decides which condition property changes.
        /// </summary>
        void ConditionDropDownButton_Click(object sender, EventArgs e)
        {
            var item = (DevComponents.DotNetBar.ButtonItem)sender;
            var mainButton = item.Parent;
            mainButton.Text = item.Text;

            var index = (int)item.Tag;
            try
            {
                // An in-range tag updates the existing condition; a blank conjunction removes it
                // and rebuilds so remaining tags are renumbered.
                if (index < _perimeter.Conditions.Count)
                {
                    var condition = _perimeter.Conditions[index];
                    switch (mainButton.Text.ToLower())
                    {
                        case "=": condition.Operator = ConditionOperator.Equal; break;
                        case "!=": condition.Operator = ConditionOperator.NotEqual; break;
                        case "<": condition.Operator = ConditionOperator.LessThan; break;
                        case ">": condition.Operator = ConditionOperator.GreaterThan; break;
                        case "<=": condition.Operator = ConditionOperator.LessThanOrEqual; break;
                        case ">=": condition.Operator = ConditionOperator.GreaterThanOrEqual; break;

                        case "and": condition.Conjunction = ConditionConjunction.And; break;
                        case "or": condition.Conjunction = ConditionConjunction.Or; break;
                        // Only conjunction menus have a blank item, so this case never comes from
                        // the operator button.
                        case "": 
                            condition.Conjunction = ConditionConjunction.Nothing;
                            _perimeter.Conditions.RemoveAt(index);
                            PopulateConditions();
                            break;
                    }
                }
                else
                {
                    // A tag past the end of the list appends a new condition carrying the picked
                    // conjunction, then rebuilds.
                    var cond = new PerimeterCondition();
                    if (mainButton.Text.ToLower() == "and")
                        cond.Conjunction = ConditionConjunction.And;
                    else if (mainButton.Text.ToLower() == "or")
                        cond.Conjunction = ConditionConjunction.Or;
                    _perimeter.Conditions.Add(cond);
                    PopulateConditions();
                }
            }
            catch { }
        }

        /// <summary>
        /// Keeps conditions in step with layer checks: a newly checked layer gets one condition
        /// unless it already has one, and an unchecked layer loses all its conditions. The rebuild
        /// also refreshes every field combo, since those list only checked layers.
        /// </summary>
        void LayersCheckedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = (NameValue)LayersCheckedListBox.SelectedItem;
            if (LayersCheckedListBox.CheckedIndices.Contains(LayersCheckedListBox.SelectedIndex))
            {
                if (!_perimeter.UsingLayer(item.Name))
                {
                    _perimeter.AppendCondition(item.Name);
                }
            }
            else
            {
                _perimeter.RemoveConditionsUsingLayer(item.Name);
            }

            PopulateConditions();
        }
        #endregion

        // Returns actual gis object from its name
        TatukGIS_DK.IXGIS_LayerAbstract GetGisLayer(string layerName)
        {
            // Linear search by exact, case-sensitive name; the first match wins and null is
            // returned when none matches.
            for (int i = 0; i < _gisLayers.Count; i++)
            {                
                TatukGIS_DK.XGIS_LayerAbstract xLayerGis = _gisLayers[i] as TatukGIS_DK.XGIS_LayerAbstract;
                if (xLayerGis.Name == layerName)
                    return xLayerGis;
            }

            return null;
        }

        /// <summary>
        /// Abort tells the caller to drop the advanced settings, distinct from OK and Cancel.
        /// </summary>
        private void ClearAdvancedButton_Click(object sender, EventArgs e)
        {
            // This value replaces the Cancel value the designer assigns to this button, so the
            // caller sees Abort.
            DialogResult = DialogResult.Abort;
            Close();
        }
    }
}
