/*
 * A modal dialog for editing one map perimeter: its name, alert conditions, alert action, minimum
 * delay between alerts and on-screen highlighting. The constructor builds a private Perimeter from
 * the passed shape, loads checkable alert presets from an XML file and a list of saved actions,
 * then fills the controls. Conditions come either from the checked presets or, once the advanced
 * settings dialog has set them, from that dialog, in which case the preset list is disabled. On
 * OK, SaveFields writes the controls back into the perimeter and raises ApplySettings. Callers
 * then read Perimeter, RequiredLayers and RemovePerimeter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TatukGIS_DK;
using BrameRo.Utilities.Classes;
using BrameRo.Utilities;
using System.Xml;
using System.Drawing.Imaging;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Forms
{
	public partial class PerimeterSettingsForm : Form
	{
		private Perimeter _perimeter;
		private PerimeterActionCollection _perimeterActionCollection;
		/// <summary>
		/// Passed through to PerimeterAdvancedSettingsForm and searched by GetGisLayer.
		/// </summary>
		private XList _gisLayers;
		private LayerList _mapLayers;
        /// <summary>
        /// Rebuilt by EvaluateConditionsFromPresets from the layer lists stored in each checked
        /// preset's Tag, and read by AddRequiredLayersToMap subscribers through RequiredLayers.
        /// </summary>
        private List<LayerDefinition> _requiredLayers = new List<LayerDefinition>();
		public event EventHandler ApplySettings;
		public event EventHandler AddRequiredLayersToMap;

		/// <summary>
		/// When true, presets marked trialVersion are greyed and cannot be checked, and the Email
		/// Alert action is refused.
		/// </summary>
		private bool _isTrialUser = false;

		[Browsable(false)]
		public bool RemovePerimeter
		{
			get { return _removePerimeter; }
			set { _removePerimeter = value; }
		}

		[Browsable(false)]
		public string LayerName
		{
			get { return _layerName; }
			set { _layerName = value; }
		}

		[Browsable(false)]
		public int Miles
		{
			get { return _miles; }
			set { _miles = value; }
		}

		private int _miles;
		private string _layerName;
		private bool _removePerimeter = false;

		[Browsable(false)]
		public Perimeter Perimeter
		{
			get { return _perimeter; }
			set { _perimeter = value; }
		}

        [Browsable(false)]
        public List<LayerDefinition> RequiredLayers
        {
            get { return _requiredLayers; }
            set { _requiredLayers = value; }
        }

		public PerimeterSettingsForm(XList gisLayers,
			string layerName,
			LayerList mapLayers,
			Perimeter p,
			bool isTrialUser)
		{
			InitializeComponent();

			_isTrialUser = isTrialUser;
			_gisLayers = gisLayers;
			_layerName = layerName;
			_mapLayers = mapLayers;

			//Create copy of perimeter - this is done so this dialog contains its own perimeter object
			_perimeter = new Perimeter(p.Shape);

			LoadFields();
		}

		private void LoadFields()
		{
			NameTextBox.Text = _perimeter.Name;

			// Presets must be loaded before HasAdvancedSettings runs, because that check compares
			// the conditions against the preset items' condition text.
			PopulatePresetConditions();
			if (HasAdvancedSettings())
			{
				AlertPresetsListView.Enabled = false;
			}

			_perimeterActionCollection = new PerimeterActionCollection();
			// Selecting the stored action here raises ActionListBox_SelectedIndexChanged, so for a
			// trial user a stored Email Alert action shows the license message and is deselected.
			PopulateActionsComboBox();

			MinDelayNumericUpDown.Value = _perimeter.MinDelay;
			HighlightCheckBox.Checked = _perimeter.Highlight;
			RangeLabelCaption.Text = GisUtility.DistanceInMiles(_perimeter.Range, _perimeter.CenterPoint).ToString() + " miles";
		}

		/// <summary>
		/// Returns true as soon as one condition's text contains none of the presets' condition
		/// strings. The match is case-insensitive and by substring. A perimeter with no conditions
		/// returns false.
		/// </summary>
		private bool HasAdvancedSettings()
		{
			bool anyAlertMatches = false;
			string conditionCheck = "";
			foreach (PerimeterCondition pc in _perimeter.Conditions)
			{
				conditionCheck = pc.ToString().ToLower();
				anyAlertMatches = false;
				foreach (ListViewItem item in AlertPresetsListView.Items)
				{
					if (conditionCheck.Contains(item.SubItems[1].Text.ToLower()))
					{
						anyAlertMatches = true;
						break;
					}
				}

				if (!anyAlertMatches)
				{
					return true;
				}
			}

			return false;
		}

		private void PopulatePresetConditions()
		{
			AlertPresetsListView.Items.Clear();
			AlertPresetsListView.Groups.Clear();

			XmlDocument presets = new XmlDocument();
			// With a null resolver, the XmlDocument does not resolve external resources referenced
			// by the presets file.
			presets.XmlResolver = null;
			presets.Load(IOUtility.GetAlertPresetsFile());

			// Each child of the root element is a group with a name attribute. Each child of a
			// group is one preset, which may hold desc, conditions and layers elements.
			foreach (XmlElement group in presets.DocumentElement.ChildNodes)
			{
				string groupName = group.GetAttribute("name");

				ListViewGroup listViewGroup = AlertPresetsListView.Groups.Add(groupName, groupName);

				foreach (XmlElement el in group.ChildNodes)
				{
					string desc = "";
					string conditions = "";
					bool trialVersion = false;
					// A missing or unparsable trialVersion attribute leaves the preset available
					// to all users.
					bool.TryParse(el.GetAttribute("trialVersion"), out trialVersion);

                    List<LayerDefinition> layers = new List<LayerDefinition>();
					foreach (XmlElement subEl in el.ChildNodes)
					{
						switch (subEl.Name)
						{
							case "desc":
								desc = subEl.InnerText;
								break;
							case "conditions":
								conditions = subEl.InnerText;
								break;
							case "layers":
								foreach (XmlElement layer in subEl.ChildNodes)
								{
                                    LayerDefinition lDef = new LayerDefinition();
									lDef.Definition = layer.OuterXml;

                                    try
                                    {
                                        lDef.LoadDefinition();
                                        layers.Add(lDef);
                                    }
                                    catch (Exception e)
                                    {
                                        ErrorUtility.LogError(new Exception("Error occured while trying to load Alert Presets: ", e));
                                        MessageBox.Show("Error occurred while loading Alert Presets. Please contact support.");
                                    }
								}
								break;
						}
					}

					ListViewItem item = new ListViewItem(desc, listViewGroup);

					if (trialVersion && _isTrialUser)
					{
						item.ForeColor = Color.Gray;
					}

					// A preset starts checked when its condition string appears anywhere in the
					// perimeter's current query. SubItems[1] keeps that string for
					// HasAdvancedSettings and EvaluateConditionsFromPresets.
					item.Checked = _perimeter.GetConditionsQuery().Contains(conditions);
					item.SubItems.Add(conditions);
                    item.Tag = layers;

					AlertPresetsListView.Items.Add(item);
				}
			}
		}

		private void PopulateActionsComboBox()
		{
			ActionListBox.Items.Clear();

			foreach (PerimeterAction action in _perimeterActionCollection.Actions)
			{
				ActionListBox.Items.Add(action);

				// If several actions share the stored name, the last one added stays selected.
				if (_perimeter.Action == action.Name)
				{
					ActionListBox.SelectedIndex = ActionListBox.Items.Count - 1;
				}
			}

			// This entry stands for importing a new action rather than an action itself. The
			// handlers test for its text and skip it.
			ActionListBox.Items.Add("Other...");

			if (ActionListBox.SelectedIndex == -1)
			{
				ActionListBox.Text = _perimeter.Action;
			}

		}

		private void SaveFields()
		{
			_perimeter.Name = NameTextBox.Text;

			// A disabled preset list means the conditions came from the advanced dialog, so they
			// are kept rather than rebuilt from the checkboxes.
			if (AlertPresetsListView.Enabled)
			{
				EvaluateConditionsFromPresets();
			}

			PerimeterAction action = new PerimeterAction();
			action.Path = ActionListBox.Text;

			// Clearing the selection keeps the placeholder from being cast to PerimeterAction
			// below.
			if(ActionListBox.Text == "Other...")
			{
				ActionListBox.SelectedIndex = -1;
			}

			if (ActionListBox.SelectedItem != null)
			{
				action = (PerimeterAction)ActionListBox.SelectedItem;
			}

			_perimeter.Action = action.Name;
			_perimeter.MinDelay = (int)MinDelayNumericUpDown.Value;
			_perimeter.Highlight = HighlightCheckBox.Checked;
			_perimeter.RecordID = "";


			// Raised on every save, including when OKButton_Click then rejects the form for having
			// no action.
			if (this.ApplySettings != null)
			{
				ApplySettings(this, EventArgs.Empty);
			}

		}

		private IXGIS_LayerAbstract GetGisLayer(string layerName)
		{
			for (int i = 0; i < _gisLayers.Count; i++)
			{
				XGIS_LayerAbstract lay = _gisLayers[i] as XGIS_LayerAbstract;
				if(lay.Name == layerName)
				{
					return lay;
				}
			}

			return null;
		}

		private void ActionsButton_Click(object sender, EventArgs e)
		{
			tabControl1.SelectTab(1);
		}

		private void CancelBtn_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void OKButton_Click(object sender, EventArgs e)
		{
			// Settings are saved and ApplySettings raised before the action check, so the error
			// icon appears after the perimeter is already updated.
			SaveFields();

			if (ActionListBox.SelectedItem == null)
			{
				errorProvider1.SetError(label4, "Please specify an action");
				return;
			}

			Close();
		}

		private void PerimeterSettingsForm_Load(object sender, EventArgs e)
		{
			this.ActiveControl = NameTextBox;
			NameTextBox.SelectAll();
		}

		private void ActionSettingsButton_Click(object sender, EventArgs e)
		{
			if (ActionListBox.SelectedItem != null && ActionListBox.Text != "Other...")
			{
				// The name and the selected action are pushed into the perimeter first, so
				// InitiateActionSettings works with what the form shows now.
				_perimeter.Name = NameTextBox.Text;
				_perimeter.Action = ((PerimeterAction)ActionListBox.SelectedItem).Name;
				_perimeter.InitiateActionSettings();
			}
		}

		private void ActionPreviewButton_Click(object sender, EventArgs e)
		{
			if (ActionListBox.SelectedItem != null && ActionListBox.Text != "Other...")
			{
				_perimeter.Name = NameTextBox.Text;
				_perimeter.Action = ((PerimeterAction)ActionListBox.SelectedItem).Name;
				
				_perimeter.InitiateActionPreview();
			}
		}

		private void ActionListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListBox cb = sender as ListBox;

			if (cb.Text == "Email Alert" && _isTrialUser)
			{
				MessageBox.Show("Your license does not permit E-mail Alerts.", "License Restriction");
				// Resetting the index raises this handler again with empty text, and that pass
				// does nothing.
				cb.SelectedIndex = -1;
				return;
			}

			if (cb.Text == "Other...")
			{
				ImportActionForm f = new ImportActionForm();

				if (f.ShowDialog() == DialogResult.OK)
				{
					// The imported action is persisted, made the perimeter's action and reselected
					// by PopulateActionsComboBox. If the import is cancelled, the placeholder
					// stays selected until SaveFields clears it.
					_perimeterActionCollection.Actions.Add(f.PerimeterAction);
					_perimeterActionCollection.SaveActions();

					_perimeter.Action = f.PerimeterAction.Name;
					PopulateActionsComboBox();
				}
			}
		}

		private void AdvancedSettingsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Checked presets are committed first so the advanced dialog opens with the conditions
			// the user currently sees.
			if (AlertPresetsListView.Enabled)
			{
				EvaluateConditionsFromPresets();
			}

			PerimeterAdvancedSettingsForm pasf = new PerimeterAdvancedSettingsForm(_gisLayers, _mapLayers, _perimeter);
			if (pasf.ShowDialog() == DialogResult.OK)
			{
				//update shape property values
				_perimeter.Shape.SetField("Conditions", pasf.Perimeter.GetConditionsQuery());
				_perimeter.Conditions = pasf.Perimeter.Conditions;

				// Conditions are now custom, so the presets are unchecked and locked.
				// HasAdvancedSettings does the same on the next load.
				if (AlertPresetsListView.Enabled)
				{
					foreach (ListViewItem lvi in AlertPresetsListView.CheckedItems)
					{
						lvi.Checked = false;
					}

					AlertPresetsListView.Enabled = false;
				}
			}
			else
			{
				// Abort means the advanced conditions were discarded. Both the shape field and the
				// condition list are emptied, and the presets are reloaded and unlocked.
				if (pasf.DialogResult == DialogResult.Abort)
				{
					_perimeter.Shape.SetField("Conditions", "");
					_perimeter.Conditions.Clear();
					PopulatePresetConditions(); //populate to get the checkboxes that might need to be checked
					AlertPresetsListView.Enabled = true;
					return;
				}
				else //is cancel
				{
					//setting properties to initial state, if not already, incase anything changed
					Perimeter originalPerimeter = new Perimeter(_perimeter.Shape);
					_perimeter.Conditions = originalPerimeter.Conditions; //set back to original condition settings
				}
			}
		}


		private void DeleteActionButton_Click(object sender, EventArgs e)
		{
			if (ActionListBox.SelectedItem != null && MessageBox.Show("Are you sure you want to delete this action?", "Please Confirm", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
			{
				int custIndex = -1;
				custIndex = 0;

				// The search leaves custIndex equal to Count when no action matches, for example
				// with Other... selected, and the bound check then skips the removal.
				for (; custIndex < _perimeterActionCollection.Actions.Count; custIndex++)
				{
					if (_perimeterActionCollection.Actions[custIndex].Name == ActionListBox.SelectedItem.ToString())
					{
						break;
					}
				}

				if (custIndex > -1 && custIndex < _perimeterActionCollection.Actions.Count)
				{
					_perimeterActionCollection.Actions.RemoveAt(custIndex);
					_perimeterActionCollection.SaveActions();

					PopulateActionsComboBox();
				}
			}
		}

        private void EvaluateConditionsFromPresets()
        {
            _perimeter.Conditions.Clear();
            _requiredLayers.Clear();

            bool isFirst = true;

            // Every checked preset's conditions are joined after the previous ones. For presets A
            // with two conditions and B with one, the list becomes A1, A2, B1, and B1's
            // conjunction is set to And so B is combined with A.
            foreach (ListViewItem lvi in AlertPresetsListView.CheckedItems)
            {
                List<PerimeterCondition> preConditions = _perimeter.ParseConditions(lvi.SubItems[1].Text);
                if (!isFirst && preConditions.Count > 0)
                {
                    preConditions[0].Conjunction = ConditionConjunction.And;
                }

                _perimeter.Conditions.AddRange(preConditions);
                _requiredLayers.AddRange((List<LayerDefinition>)lvi.Tag);

                isFirst = false;
            }

            // Subscribers read RequiredLayers, so this event must fire after the layer list is
            // rebuilt.
            if (this.AddRequiredLayersToMap != null)
            {
                AddRequiredLayersToMap(this, EventArgs.Empty);
            }

            // A failure to write the shape field is only logged. The in-memory conditions still
            // hold the new list.
            try
            {
                _perimeter.Shape.SetField("Conditions", _perimeter.GetConditionsQuery());
            }
            catch (Exception err)
            {
                ErrorUtility.LogError(new Exception("Error setting Perimeter 'Conditions' field", err));
            }
        }

		private void AlertPresetsListView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			ListViewItem lvi = e.Item;

			// Grey marks a trial-restricted preset for a trial user. Unchecking raises this event
			// again, but with Checked false it does nothing.
			if (lvi.Checked && lvi.ForeColor == Color.Gray)
			{
				MessageBox.Show("This alert is not available in the trial version.", "License Restriction");
				lvi.Checked = false;
			}
		}

		private void RemoveBtn_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Are you sure you want to remove '"+NameTextBox.Text+"' Perimeter?", "Please Confirm", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
			{
				// The flag is read by the caller after the dialog closes, and removing the
				// perimeter is left to that caller.
				_removePerimeter = true;
				Close();
			}
		}

	}
}
