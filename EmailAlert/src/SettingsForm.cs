/*
 * Settings dialog for the email alerts. OK checks the stored application settings in a fixed order
 * (From, To, recipient count, SMTP server, port). The first failure switches to the matching tab,
 * flags its field and keeps the dialog open. If all checks pass, it marks settings as entered,
 * saves them and closes. The combo box inserts the chosen field text into the body at the caret.
 */
using System;
using System.Windows.Forms;

namespace EmailAlert
{
    public partial class SettingsForm : Form
    {
        public SettingsForm()
        {
            InitializeComponent();
            // Index 0 is the resting entry; the change handler ignores it, so this selection
            // inserts nothing.
            InsertFieldComboBox.SelectedIndex = 0;
        }

        private void CancelBtn_Click( object sender, EventArgs e )
        {
            Close();
        }

        private void OKButton_Click( object sender, EventArgs e )
        {
            // Check for required fields
            if ( Properties.Settings.Default.EmailFrom == "" )
            {
                tabControl1.SelectTab( 0 );
                errorProvider1.SetError( FromTextBox, "Please specify the 'From' email address" );
                return;
            }
            if ( Properties.Settings.Default.EmailTo == "" )
            {
                tabControl1.SelectTab( 0 );
                errorProvider1.SetError( ToTextBox, "Please specify an email recipient" );
                return;
            }
            if ( Properties.Settings.Default.EmailTo.Split( new char[] { ',' } ).Length > 5 )
            {
                tabControl1.SelectTab( 0 );
                errorProvider1.SetError( ToTextBox, "Maximum of 5 E-mail Addresses allowed" );
                return;
            }
            if ( Properties.Settings.Default.SMTPServer == "" )
            {
                tabControl1.SelectTab( 1 );
                errorProvider1.SetError( SMTPServerTextBox, "Specify the outgoing mail server (SMTP)" );
                return;
            }
            if ( Properties.Settings.Default.SMTPPort == "" )
            {
                tabControl1.SelectTab( 1 );
                errorProvider1.SetError( SMTPPortTextBox, "Specify the outgoing mail server port" );
                return;
            }

            // Save settings
            Properties.Settings.Default.SettingsEntered = true;
            Properties.Settings.Default.Save();

            Close();
        }

        private void InsertFieldComboBox_SelectedIndexChanged( object sender, EventArgs e )
        {
            if( InsertFieldComboBox.SelectedIndex > 0 )
            {
                // Splits the body around the current selection, so selected text is replaced. For
                // "Hello world" with start 6 and length 5, s1 is "Hello " and s2 is "".
                string s1 = BodyTextBox.Text.Substring( 0, BodyTextBox.SelectionStart );
                string s2 = BodyTextBox.Text.Substring( BodyTextBox.SelectionStart + BodyTextBox.SelectionLength );

                BodyTextBox.Focus();
                BodyTextBox.Text = s1 + InsertFieldComboBox.SelectedItem.ToString() + s2;
                // Set after Text, because assigning Text resets the caret; places it just after
                // the inserted field.
                BodyTextBox.SelectionStart = s1.Length + InsertFieldComboBox.SelectedItem.ToString().Length;
                // Returning to 0 lets the same field be picked again; the handler fires again but
                // does nothing at index 0.
                InsertFieldComboBox.SelectedIndex = 0;
            }
        }

        private void SettingsForm_Load( object sender, EventArgs e )
        {
            VersionLabel.Text = "Version " + Application.ProductVersion;
        }
    }
}
