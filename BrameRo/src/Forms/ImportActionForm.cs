using System;
using System.IO;
using System.Windows.Forms;
using BrameRo.Utilities.Classes;

namespace BrameRo.Forms
{
    /// <summary>
    /// Adds a program to the perimeter alert actions: its name in the list, the program file and
    /// the arguments put before the alert's own. OK requires a name and an existing program, and
    /// gives the new PerimeterAction.
    /// </summary>
    public class ImportActionForm : Form
    {
        private TextBox NameTextBox;
        private TextBox PathTextBox;
        private TextBox ArgumentsTextBox;
        private OpenFileDialog openFileDialog1;
        private PerimeterAction _perimeterAction;

        public ImportActionForm()
        {
            DialogLayout.AddLabel(this, "Name:", 12, 15);
            this.NameTextBox = DialogLayout.AddTextBox(this, 85, 12, 200);
            this.NameTextBox.MaxLength = 50;
            DialogLayout.AddLabel(this, "Program:", 12, 43);
            this.PathTextBox = DialogLayout.AddTextBox(this, 85, 40, 250);
            DialogLayout.AddButton(this, "...", 341, 38, 27, new EventHandler(this.BrowseButton_Click));
            DialogLayout.AddLabel(this, "Arguments:", 12, 71);
            this.ArgumentsTextBox = DialogLayout.AddTextBox(this, 85, 68, 283);
            Button okButton = DialogLayout.AddButton(this, "OK", 212, 104, 75, new EventHandler(this.OkButton_Click));
            Button cancelButton = DialogLayout.AddButton(this, "Cancel", 293, 104, 75, null);
            DialogLayout.SetUpDialog(this, "New Alert Action", 380, 139, okButton, cancelButton);
            this.openFileDialog1 = new OpenFileDialog();
            // "All Files" allows a program type the first filter does not list.
            this.openFileDialog1.Filter = "Programs (*.exe;*.bat;*.cmd;*.sh)|*.exe;*.bat;*.cmd;*.sh|All Files (*.*)|*.*";
            this.openFileDialog1.Title = "Select the Action's Program";
        }

        public PerimeterAction PerimeterAction
        {
            get { return _perimeterAction; }
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                this.PathTextBox.Text = this.openFileDialog1.FileName;
                // The name is filled in from the file only when the name box is empty, so a typed
                // name is kept: "C:\Tools\beep.exe" gives "beep".
                if (this.NameTextBox.Text.Trim().Length == 0)
                    this.NameTextBox.Text = Path.GetFileNameWithoutExtension(this.openFileDialog1.FileName);
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            string name = this.NameTextBox.Text.Trim();
            string path = this.PathTextBox.Text.Trim();

            // "Other..." is refused just like an empty name.
            if (name.Length == 0 || name == "Other...")
            {
                MessageBox.Show(this, "Please give the action a name.", "New Alert Action");
                this.NameTextBox.Focus();
                return;
            }
            // File.Exists is false for an empty path or a folder. The check holds only at this
            // moment; the file may move later.
            if (!File.Exists(path))
            {
                MessageBox.Show(this, "The program \"" + path + "\" does not exist.", "New Alert Action");
                this.PathTextBox.Focus();
                return;
            }

            // Created only here, so PerimeterAction is null after Cancel.
            _perimeterAction = new PerimeterAction();
            _perimeterAction.Name = name;
            _perimeterAction.Path = path;
            // The arguments are trimmed but not checked.
            _perimeterAction.Arguments = this.ArgumentsTextBox.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
