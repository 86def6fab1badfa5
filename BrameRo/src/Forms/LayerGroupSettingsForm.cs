/*
 * Modal dialog that edits a layer group's name and picks one of three selection behaviors through
 * radio buttons. The caller reads GroupName and Behavior after the dialog closes with OK or
 * Cancel.
 */
using System;
using System.Windows.Forms;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Forms
{
    public partial class LayerGroupSettingsForm : Form
    {
		public LayerGroupSettingsForm(string groupName)
		{
			InitializeComponent();
			this.GroupNameTextBox.Text = groupName;
		}

		private void LayerGroupSettingsForm_Load(object sender, System.EventArgs e)
		{
		}

		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Setting DialogResult before Close tells the caller to read back the edited values.
		/// </summary>
		private void OKButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		public string GroupName
		{
			get 
			{
				return GroupNameTextBox.Text; 
			}
			set
			{
				GroupNameTextBox.Text = value;
			}
		}

		/// <summary>
		/// The getter checks AllNone first, then SingleSelect, and falls back to MultiSelect. The
		/// setter also maps any other value to MultiSelect.
		/// </summary>
		public GroupBehavior Behavior
		{
			get 
			{
				if (AllNoneRadioButton.Checked)
				{
					return GroupBehavior.AllNone;
				}
				else if (SingleSelectRadioButton.Checked)
				{
					return GroupBehavior.SingleSelect;
				}
				else
				{
					return GroupBehavior.MultiSelect;
				}
			}
			set 
			{
				if (value == GroupBehavior.AllNone)
				{
					AllNoneRadioButton.Checked = true;
				}
				else if (value == GroupBehavior.SingleSelect)
				{
					SingleSelectRadioButton.Checked = true;
				}
				else
				{
					MultiSelectRadioButton.Checked = true;
				}
			}
		}
    }
}
