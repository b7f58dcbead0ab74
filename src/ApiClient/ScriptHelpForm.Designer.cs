using System.Drawing;

namespace ApiClient
{
    partial class ScriptHelpForm
    {
        private System.ComponentModel.IContainer? components = null;
        private RichTextBox richTextBox1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            richTextBox1 = new RichTextBox();
            SuspendLayout();
            // 
            // richTextBox1
            // 
            richTextBox1.Dock = DockStyle.Fill;
            richTextBox1.Font = new Font("Segoe UI", 10f);
            richTextBox1.Location = new Point(0, 0);
            richTextBox1.Name = "richTextBox1";
            richTextBox1.ReadOnly = true;
            richTextBox1.Size = new Size(600, 500);
            richTextBox1.TabIndex = 0;
            richTextBox1.Text = "";
            // 
            // ScriptHelpForm
            // 
            AutoScaleDimensions = new SizeF(10f, 25f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(600, 500);
            MinimumSize = new Size(400, 300);
            Controls.Add(richTextBox1);
            Name = "ScriptHelpForm";
            Text = "Scripting Guide";
            ResumeLayout(false);
        }
    }
}
