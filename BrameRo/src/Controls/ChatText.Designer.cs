namespace BrameRo.Controls
{
    partial class ChatText
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScrollingText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ScrollingText";
            this.Size = new System.Drawing.Size(356, 138);
            this.Load += new System.EventHandler(this.ScrollingText_Load);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ScrollingText_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ScrollingText_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
