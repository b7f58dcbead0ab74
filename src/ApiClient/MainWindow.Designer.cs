using System.Drawing;
using ApiClient.Themes;

namespace ApiClient
{
    partial class MainWindow
    {
        private System.ComponentModel.IContainer? components = null;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileMenu;
        private ToolStripMenuItem importMenuItem;
        private ToolStripMenuItem variablesMenuItem;
        private ToolStripMenuItem themeMenu;
        private ToolStripMenuItem helpMenu;
        private ToolStripMenuItem scriptingGuideMenuItem;
        private SplitContainer splitContainer;
        private TreeView treeView;
        private ContextMenuStrip treeContextMenu;
        private ToolStripMenuItem newFolderMenuItem;
        private ToolStripMenuItem newRequestMenuItem;
        private ToolStripMenuItem renameMenuItem;
        private ToolStripMenuItem deleteMenuItem;
        private Panel editorPanel;
        private Panel urlPanel;
        private ComboBox methodComboBox;
        private TextBox urlTextBox;
        private Button sendButton;
        private SplitContainer requestSplit;
        private ThemedTabControl requestTabs;
        private DataGridView paramsGrid;
        private DataGridView headersGrid;
        private DataGridView cookiesGrid;
        private ComboBox bodyModeComboBox;
        private DataGridView formDataGrid;
        private DataGridView urlEncodedGrid;
        private TextBox rawBodyTextBox;
        private TableLayoutPanel scriptsLayout;
        private TextBox preRequestTextBox;
        private TextBox postResponseTextBox;
        private TextBox consoleTextBox;
        private Label statusLabel;
        private ThemedTabControl responseTabs;
        private TextBox responseBodyTextBox;
        private DataGridView responseHeadersGrid;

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
            components = new System.ComponentModel.Container();
            menuStrip = new MenuStrip();
            fileMenu = new ToolStripMenuItem();
            importMenuItem = new ToolStripMenuItem();
            variablesMenuItem = new ToolStripMenuItem();
            themeMenu = new ToolStripMenuItem();
            helpMenu = new ToolStripMenuItem();
            scriptingGuideMenuItem = new ToolStripMenuItem();
            splitContainer = new SplitContainer();
            treeView = new TreeView();
            treeContextMenu = new ContextMenuStrip(components);
            newFolderMenuItem = new ToolStripMenuItem();
            newRequestMenuItem = new ToolStripMenuItem();
            renameMenuItem = new ToolStripMenuItem();
            deleteMenuItem = new ToolStripMenuItem();
            editorPanel = new Panel();
            urlPanel = new Panel();
            methodComboBox = new ComboBox();
            urlTextBox = new TextBox();
            sendButton = new Button();
            requestSplit = new SplitContainer();
            requestTabs = new ThemedTabControl();
            paramsGrid = CreateKeyValueGrid("paramsGrid");
            headersGrid = CreateKeyValueGrid("headersGrid");
            cookiesGrid = CreateKeyValueGrid("cookiesGrid");
            bodyModeComboBox = new ComboBox();
            formDataGrid = CreateKeyValueGrid("formDataGrid");
            urlEncodedGrid = CreateKeyValueGrid("urlEncodedGrid");
            rawBodyTextBox = CreateTextBox("rawBodyTextBox");
            scriptsLayout = new TableLayoutPanel();
            preRequestTextBox = CreateTextBox("preRequestTextBox");
            postResponseTextBox = CreateTextBox("postResponseTextBox");
            consoleTextBox = CreateTextBox("consoleTextBox");
            statusLabel = new Label();
            responseTabs = new ThemedTabControl();
            responseBodyTextBox = CreateTextBox("responseBodyTextBox");
            responseHeadersGrid = CreateKeyValueGrid("responseHeadersGrid");
            menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            treeContextMenu.SuspendLayout();
            editorPanel.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip
            // 
            menuStrip.Items.AddRange(new ToolStripItem[] { fileMenu, variablesMenuItem, themeMenu, helpMenu });
            menuStrip.Name = "menuStrip";
            fileMenu.DropDownItems.Add(importMenuItem);
            fileMenu.Name = "fileMenu";
            fileMenu.Text = "File";
            importMenuItem.Name = "importMenuItem";
            importMenuItem.Text = "Import...";
            importMenuItem.Click += importMenuItem_Click;
            variablesMenuItem.Name = "variablesMenuItem";
            variablesMenuItem.Text = "Variables...";
            variablesMenuItem.Click += variablesMenuItem_Click;
            themeMenu.Name = "themeMenu";
            themeMenu.Text = "Theme";
            helpMenu.DropDownItems.Add(scriptingGuideMenuItem);
            helpMenu.Name = "helpMenu";
            helpMenu.Text = "Help";
            scriptingGuideMenuItem.Name = "scriptingGuideMenuItem";
            scriptingGuideMenuItem.Text = "Scripting Guide";
            scriptingGuideMenuItem.Click += scriptingGuideMenuItem_Click;
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Name = "splitContainer";
            splitContainer.Panel1.Controls.Add(treeView);
            splitContainer.Panel2.Controls.Add(editorPanel);
            splitContainer.Size = new Size(1100, 676);
            splitContainer.SplitterDistance = 260;
            // 
            // treeView
            // 
            treeView.ContextMenuStrip = treeContextMenu;
            treeView.Dock = DockStyle.Fill;
            treeView.HideSelection = false;
            treeView.LabelEdit = true;
            treeView.Name = "treeView";
            treeView.AfterSelect += treeView_AfterSelect;
            treeView.AfterLabelEdit += treeView_AfterLabelEdit;
            treeView.NodeMouseClick += treeView_NodeMouseClick;
            // 
            // treeContextMenu
            // 
            treeContextMenu.Items.AddRange(new ToolStripItem[] { newFolderMenuItem, newRequestMenuItem, renameMenuItem, deleteMenuItem });
            treeContextMenu.Name = "treeContextMenu";
            newFolderMenuItem.Name = "newFolderMenuItem";
            newFolderMenuItem.Text = "New Folder";
            newFolderMenuItem.Click += newFolderMenuItem_Click;
            newRequestMenuItem.Name = "newRequestMenuItem";
            newRequestMenuItem.Text = "New Request";
            newRequestMenuItem.Click += newRequestMenuItem_Click;
            renameMenuItem.Name = "renameMenuItem";
            renameMenuItem.Text = "Rename";
            renameMenuItem.Click += renameMenuItem_Click;
            deleteMenuItem.Name = "deleteMenuItem";
            deleteMenuItem.Text = "Delete";
            deleteMenuItem.Click += deleteMenuItem_Click;
            // 
            // editorPanel
            // 
            editorPanel.Controls.Add(requestSplit);
            editorPanel.Controls.Add(urlPanel);
            editorPanel.Dock = DockStyle.Fill;
            editorPanel.Name = "editorPanel";
            // 
            // urlPanel
            // 
            urlPanel.Controls.Add(urlTextBox);
            urlPanel.Controls.Add(methodComboBox);
            urlPanel.Controls.Add(sendButton);
            urlPanel.Dock = DockStyle.Top;
            urlPanel.Height = 50;
            urlPanel.Name = "urlPanel";
            methodComboBox.Dock = DockStyle.Left;
            methodComboBox.Items.AddRange(new object[] { "GET", "POST", "PUT", "PATCH", "DELETE", "HEAD", "OPTIONS" });
            methodComboBox.Name = "methodComboBox";
            methodComboBox.Width = 110;
            urlTextBox.Dock = DockStyle.Fill;
            urlTextBox.Name = "urlTextBox";
            sendButton.Dock = DockStyle.Right;
            sendButton.Name = "sendButton";
            sendButton.Text = "Send";
            sendButton.Width = 90;
            sendButton.Click += sendButton_Click;
            // 
            // requestSplit
            // 
            requestSplit.Dock = DockStyle.Fill;
            requestSplit.Name = "requestSplit";
            requestSplit.Orientation = Orientation.Horizontal;
            requestSplit.Panel1.Controls.Add(requestTabs);
            requestSplit.Panel2.Controls.Add(responseTabs);
            requestSplit.Panel2.Controls.Add(statusLabel);
            requestSplit.Size = new Size(836, 640);
            requestSplit.SplitterDistance = 320;
            // 
            // requestTabs
            // 
            requestTabs.Dock = DockStyle.Fill;
            requestTabs.Name = "requestTabs";
            requestTabs.TabPages.Add(CreateTabPage("Params", paramsGrid));
            requestTabs.TabPages.Add(CreateTabPage("Headers", headersGrid));
            requestTabs.TabPages.Add(CreateTabPage("Cookies", cookiesGrid));
            requestTabs.TabPages.Add(CreateTabPage("Body", rawBodyTextBox, urlEncodedGrid, formDataGrid, bodyModeComboBox));
            requestTabs.TabPages.Add(CreateTabPage("Scripts", scriptsLayout));
            // 
            // bodyModeComboBox
            // 
            bodyModeComboBox.Dock = DockStyle.Top;
            bodyModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            bodyModeComboBox.Items.AddRange(new object[] { "none", "form-data", "x-www-form-urlencoded", "raw" });
            bodyModeComboBox.Name = "bodyModeComboBox";
            bodyModeComboBox.SelectedIndexChanged += bodyModeComboBox_SelectedIndexChanged;
            // 
            // formDataGrid
            // 
            var typeColumn = new DataGridViewComboBoxColumn();
            typeColumn.HeaderText = "Type";
            typeColumn.Items.AddRange("Text", "File");
            typeColumn.Name = "Type";
            formDataGrid.Columns.Insert(1, typeColumn);
            // 
            // scriptsLayout
            // 
            scriptsLayout.ColumnCount = 1;
            scriptsLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            scriptsLayout.Controls.Add(new Label { AutoSize = true, Text = "Pre-request script" }, 0, 0);
            scriptsLayout.Controls.Add(preRequestTextBox, 0, 1);
            scriptsLayout.Controls.Add(new Label { AutoSize = true, Text = "Post-response script" }, 0, 2);
            scriptsLayout.Controls.Add(postResponseTextBox, 0, 3);
            scriptsLayout.Controls.Add(new Label { AutoSize = true, Text = "Console" }, 0, 4);
            scriptsLayout.Controls.Add(consoleTextBox, 0, 5);
            scriptsLayout.Dock = DockStyle.Fill;
            scriptsLayout.Name = "scriptsLayout";
            scriptsLayout.RowCount = 6;
            foreach (var height in new[] { 0f, 35f, 0f, 35f, 0f, 30f })
                scriptsLayout.RowStyles.Add(height == 0f ? new RowStyle(SizeType.AutoSize) : new RowStyle(SizeType.Percent, height));
            consoleTextBox.ReadOnly = true;
            // 
            // statusLabel
            // 
            statusLabel.AutoSize = false;
            statusLabel.Dock = DockStyle.Top;
            statusLabel.Height = 28;
            statusLabel.Name = "statusLabel";
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // responseTabs
            // 
            responseTabs.Dock = DockStyle.Fill;
            responseTabs.Name = "responseTabs";
            responseTabs.TabPages.Add(CreateTabPage("Body", responseBodyTextBox));
            responseTabs.TabPages.Add(CreateTabPage("Headers", responseHeadersGrid));
            responseBodyTextBox.ReadOnly = true;
            responseHeadersGrid.AllowUserToAddRows = false;
            responseHeadersGrid.ReadOnly = true;
            // 
            // MainWindow
            // 
            AutoScaleDimensions = new SizeF(10f, 25f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1100, 700);
            MinimumSize = new Size(700, 450);
            Controls.Add(splitContainer);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            Name = "MainWindow";
            Text = "MainWindow";
            FormClosing += MainWindow_FormClosing;
            menuStrip.ResumeLayout(false);
            menuStrip.PerformLayout();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            treeContextMenu.ResumeLayout(false);
            editorPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Params, Headers, Cookies, form data, urlencoded data and response headers all share
        /// this Key/Value layout.
        /// </summary>
        private static DataGridView CreateKeyValueGrid(string name)
        {
            var grid = new DataGridView();
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.Columns.Add("Key", "Key");
            grid.Columns.Add("Value", "Value");
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.Dock = DockStyle.Fill;
            grid.Name = name;
            grid.RowHeadersWidth = 30;
            return grid;
        }

        private static TextBox CreateTextBox(string name)
        {
            var textBox = new TextBox();
            textBox.AcceptsReturn = true;
            textBox.AcceptsTab = true;
            textBox.Dock = DockStyle.Fill;
            textBox.Multiline = true;
            textBox.Name = name;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.WordWrap = false;
            return textBox;
        }

        private static TabPage CreateTabPage(string text, params Control[] controls)
        {
            var page = new TabPage(text);
            page.Name = text.ToLowerInvariant() + "Page";
            page.Controls.AddRange(controls);
            return page;
        }
    }
}
