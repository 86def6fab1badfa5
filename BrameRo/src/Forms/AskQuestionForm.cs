using System;
using System.Net.Mail;
using System.Windows.Forms;
using BrameRo.Properties;
using BrameRo.Utilities;

namespace BrameRo.Forms
{
    /// <summary>
    /// Sends a question to support by e-mail, through the SMTP server of the settings
    /// (SupportSmtpServer, SupportSmtpPort) to SupportEmailAddress, with the member's name and
    /// the program's version added. Send requires a reply address and a question.
    /// </summary>
    public class AskQuestionForm : Form
    {
        private TextBox FromTextBox;
        private TextBox SubjectTextBox;
        private TextBox QuestionTextBox;

        public AskQuestionForm()
        {
            DialogLayout.AddLabel(this, "Your e-mail:", 12, 15);
            this.FromTextBox = DialogLayout.AddTextBox(this, 90, 12, 318);
            DialogLayout.AddLabel(this, "Subject:", 12, 43);
            this.SubjectTextBox = DialogLayout.AddTextBox(this, 90, 40, 318);
            this.SubjectTextBox.MaxLength = 100;
            DialogLayout.AddLabel(this, "Question:", 12, 70);
            this.QuestionTextBox = DialogLayout.Add(this, new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical }, null, 12, 88, 396);
            this.QuestionTextBox.Height = 160;
            DialogLayout.AddButton(this, "Send", 252, 258, 75, new EventHandler(this.SendButton_Click));
            Button cancelButton = DialogLayout.AddButton(this, "Cancel", 333, 258, 75, new EventHandler(this.CancelQuestionButton_Click));
            // There is no accept button, so Enter in the multiline question box adds a line
            // instead of sending.
            DialogLayout.SetUpDialog(this, "Ask a Question", 420, 293, null, cancelButton);
            this.ShowInTaskbar = true;
        }

        private void SendButton_Click(object sender, EventArgs e)
        {
            MailAddress from;
            try
            {
                // A FormatException here means the text is not a well-formed e-mail address.
                from = new MailAddress(this.FromTextBox.Text.Trim());
            }
            catch (FormatException)
            {
                MessageBox.Show(this, "Please enter the e-mail address the answer should go to.", "Ask a Question");
                this.FromTextBox.Focus();
                return;
            }
            if (this.QuestionTextBox.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Please enter your question.", "Ask a Question");
                this.QuestionTextBox.Focus();
                return;
            }

            string subject = this.SubjectTextBox.Text.Trim();
            MailMessage message = new MailMessage(from, new MailAddress(Settings.Default.SupportEmailAddress));
            message.Subject = "Question: " + (subject.Length > 0 ? subject : "(no subject)");
            // The footer lets support see which member and program version the question came from.
            message.Body = this.QuestionTextBox.Text.Trim() + "\r\n\r\n--\r\nMember: " + Settings.Default.Username
                + "\r\nVersion: " + Application.ProductVersion;

            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The using block closes the SMTP connection even when Send throws.
                using (SmtpClient client = new SmtpClient(Settings.Default.SupportSmtpServer, Settings.Default.SupportSmtpPort))
                {
                    client.Send(message);
                }
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(new Exception("Error sending a support question:", ex));
                MessageBox.Show(this, "Your question could not be sent. Please try again later.", "Ask a Question");
                // Returning keeps the dialog open with its text, so the user can send again.
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
                // The message is disposed whether or not it was sent.
                message.Dispose();
            }

            MessageBox.Show(this, "Thank you. Your question has been sent.", "Ask a Question");
            this.Close();
        }

        private void CancelQuestionButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
