using System.Drawing;

namespace ApiClient
{
    public class VariablesForm : Form
    {
        private System.ComponentModel.IContainer? components = null;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Key;
        private DataGridViewTextBoxColumn Value;
        private Button saveButton;
        private Label statusLabel;

        public VariablesForm()
        {
            InitializeComponent();

            this.Text = "Variables";
            this.Load += VariablesForm_Load;
            ApiClient.Themes.ThemeManager.Register(this);
            using var ms = new MemoryStream(Properties.Resources.favicon);
            this.Icon = new Icon(ms);
        }

        private void VariablesForm_Load(object sender, EventArgs e)
        {
            dataGridView1.Rows.Clear();
            foreach (var item in WorkspaceManager.Current.Variables)
            {
                dataGridView1.Rows.Add(item.Key, item.Value);
            }

            statusLabel.Text = "";
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            var vars = WorkspaceManager.Current.Variables;
            vars.Clear();
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.IsNewRow) continue;
                var key = row.Cells[0].Value?.ToString();
                if (string.IsNullOrWhiteSpace(key)) continue;
                vars[key] = row.Cells[1].Value?.ToString() ?? "";
            }

            WorkspaceManager.Save();
            statusLabel.Text = $"Saved at {DateTime.Now:HH:mm:ss}";
        }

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
            dataGridView1 = new DataGridView();
            Key = new DataGridViewTextBoxColumn();
            Value = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { Key, Value });
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.Location = new Point(0, 0);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersWidth = 62;
            dataGridView1.Size = new Size(800, 450);
            dataGridView1.TabIndex = 0;
            saveButton = new Button();
            statusLabel = new Label();
            // 
            // statusLabel
            // 
            statusLabel.Dock = DockStyle.Bottom;
            statusLabel.AutoSize = false;
            statusLabel.Height = 24;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusLabel.Text = "";
            statusLabel.Name = "statusLabel";
            // 
            // saveButton
            // 
            saveButton.Dock = DockStyle.Bottom;
            saveButton.Height = 36;
            saveButton.Text = "Save";
            saveButton.Name = "saveButton";
            saveButton.Click += saveButton_Click;
            // 
            // Key
            // 
            Key.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Key.HeaderText = "Key";
            Key.MinimumWidth = 8;
            Key.Name = "Key";
            // 
            // Value
            // 
            Value.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Value.HeaderText = "Value";
            Value.MinimumWidth = 8;
            Value.Name = "Value";
            // 
            // VariablesForm
            // 
            AutoScaleDimensions = new SizeF(10f, 25f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(dataGridView1);
            Controls.Add(statusLabel);
            Controls.Add(saveButton);
            Name = "VariablesForm";
            Text = "VariablesForm";
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }
    }
}
