namespace Reaction_Editor
{
    partial class FrmReaction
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstLog = new System.Windows.Forms.ListView();
            this.colLogSource = new System.Windows.Forms.ColumnHeader();
            this.colLogMessage = new System.Windows.Forms.ColumnHeader();
            this.lstSpecies = new System.Windows.Forms.ListBox();
            this.grpReaction = new System.Windows.Forms.GroupBox();
            this.tableReaction = new System.Windows.Forms.TableLayoutPanel();
            this.lblReactants = new System.Windows.Forms.Label();
            this.txtReactants = new System.Windows.Forms.TextBox();
            this.lblProducts = new System.Windows.Forms.Label();
            this.txtProducts = new System.Windows.Forms.TextBox();
            this.lblExtentType = new System.Windows.Forms.Label();
            this.comboExtentType = new System.Windows.Forms.ComboBox();
            this.pnlExtent = new System.Windows.Forms.FlowLayoutPanel();
            this.txtExtent = new System.Windows.Forms.TextBox();
            this.lblExtentDisplay = new System.Windows.Forms.Label();
            this.grpEntries = new System.Windows.Forms.GroupBox();
            this.lstEntries = new System.Windows.Forms.ListView();
            this.colEntryNumber = new System.Windows.Forms.ColumnHeader();
            this.colEntry = new System.Windows.Forms.ColumnHeader();
            this.pnlEntryLine = new System.Windows.Forms.Panel();
            this.txtEntry = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnRevert = new System.Windows.Forms.Button();
            this.grpReaction.SuspendLayout();
            this.tableReaction.SuspendLayout();
            this.grpEntries.SuspendLayout();
            this.pnlEntryLine.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstLog
            // 
            this.lstLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLogSource,
            this.colLogMessage});
            this.lstLog.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lstLog.FullRowSelect = true;
            this.lstLog.HideSelection = false;
            this.lstLog.Location = new System.Drawing.Point(0, 512);
            this.lstLog.Name = "lstLog";
            this.lstLog.Size = new System.Drawing.Size(984, 150);
            this.lstLog.TabIndex = 3;
            this.lstLog.UseCompatibleStateImageBehavior = false;
            this.lstLog.View = System.Windows.Forms.View.Details;
            this.lstLog.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstLog_KeyDown);
            // 
            // colLogSource
            // 
            this.colLogSource.Text = "Source";
            this.colLogSource.Width = 180;
            // 
            // colLogMessage
            // 
            this.colLogMessage.Text = "Message";
            this.colLogMessage.Width = 780;
            // 
            // lstSpecies
            // 
            this.lstSpecies.Dock = System.Windows.Forms.DockStyle.Left;
            this.lstSpecies.Location = new System.Drawing.Point(0, 0);
            this.lstSpecies.Name = "lstSpecies";
            this.lstSpecies.Size = new System.Drawing.Size(160, 512);
            this.lstSpecies.TabIndex = 0;
            this.lstSpecies.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstSpecies_MouseDown);
            // 
            // grpReaction
            // 
            this.grpReaction.AutoSize = true;
            this.grpReaction.Controls.Add(this.tableReaction);
            this.grpReaction.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpReaction.Location = new System.Drawing.Point(160, 0);
            this.grpReaction.Name = "grpReaction";
            this.grpReaction.Size = new System.Drawing.Size(824, 200);
            this.grpReaction.TabIndex = 1;
            this.grpReaction.TabStop = false;
            this.grpReaction.Text = "Reaction";
            // 
            // tableReaction
            // 
            this.tableReaction.AutoSize = true;
            this.tableReaction.ColumnCount = 2;
            this.tableReaction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableReaction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableReaction.Controls.Add(this.lblReactants, 0, 0);
            this.tableReaction.Controls.Add(this.txtReactants, 1, 0);
            this.tableReaction.Controls.Add(this.lblProducts, 0, 1);
            this.tableReaction.Controls.Add(this.txtProducts, 1, 1);
            this.tableReaction.Controls.Add(this.lblExtentType, 0, 2);
            this.tableReaction.Controls.Add(this.comboExtentType, 1, 2);
            this.tableReaction.Controls.Add(this.pnlExtent, 1, 3);
            this.tableReaction.Controls.Add(this.txtExtent, 1, 4);
            this.tableReaction.Controls.Add(this.lblExtentDisplay, 1, 5);
            this.tableReaction.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableReaction.Location = new System.Drawing.Point(3, 16);
            this.tableReaction.Name = "tableReaction";
            this.tableReaction.RowCount = 6;
            this.tableReaction.Size = new System.Drawing.Size(818, 180);
            this.tableReaction.TabIndex = 0;
            // 
            // lblReactants
            // 
            this.lblReactants.AutoSize = true;
            this.lblReactants.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblReactants.Name = "lblReactants";
            this.lblReactants.Text = "Reactants";
            // 
            // txtReactants
            // 
            this.txtReactants.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtReactants.Name = "txtReactants";
            this.txtReactants.TabIndex = 0;
            this.txtReactants.TextChanged += new System.EventHandler(this.txtReactants_TextChanged);
            // 
            // lblProducts
            // 
            this.lblProducts.AutoSize = true;
            this.lblProducts.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblProducts.Name = "lblProducts";
            this.lblProducts.Text = "Products";
            // 
            // txtProducts
            // 
            this.txtProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtProducts.Name = "txtProducts";
            this.txtProducts.TabIndex = 1;
            this.txtProducts.TextChanged += new System.EventHandler(this.txtProducts_TextChanged);
            // 
            // lblExtentType
            // 
            this.lblExtentType.AutoSize = true;
            this.lblExtentType.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblExtentType.Name = "lblExtentType";
            this.lblExtentType.Text = "Extent";
            // 
            // comboExtentType
            // 
            this.comboExtentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboExtentType.Name = "comboExtentType";
            this.comboExtentType.Size = new System.Drawing.Size(180, 21);
            this.comboExtentType.TabIndex = 2;
            this.comboExtentType.SelectedIndexChanged += new System.EventHandler(this.comboExtentType_SelectedIndexChanged);
            // 
            // pnlExtent
            // 
            this.pnlExtent.AutoSize = true;
            this.pnlExtent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlExtent.MinimumSize = new System.Drawing.Size(0, 30);
            this.pnlExtent.Name = "pnlExtent";
            this.pnlExtent.TabIndex = 3;
            // 
            // txtExtent
            // 
            this.txtExtent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtExtent.Name = "txtExtent";
            this.txtExtent.TabIndex = 4;
            this.txtExtent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtExtent_KeyDown);
            // 
            // lblExtentDisplay
            // 
            this.lblExtentDisplay.AutoSize = true;
            this.lblExtentDisplay.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.lblExtentDisplay.Name = "lblExtentDisplay";
            // 
            // grpEntries
            // 
            this.grpEntries.Controls.Add(this.lstEntries);
            this.grpEntries.Controls.Add(this.pnlEntryLine);
            this.grpEntries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpEntries.Location = new System.Drawing.Point(160, 200);
            this.grpEntries.Name = "grpEntries";
            this.grpEntries.Size = new System.Drawing.Size(824, 312);
            this.grpEntries.TabIndex = 2;
            this.grpEntries.TabStop = false;
            this.grpEntries.Text = "Sources, sinks and heat exchange";
            // 
            // lstEntries
            // 
            this.lstEntries.AllowDrop = true;
            this.lstEntries.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colEntryNumber,
            this.colEntry});
            this.lstEntries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstEntries.FullRowSelect = true;
            this.lstEntries.HideSelection = false;
            this.lstEntries.MultiSelect = false;
            this.lstEntries.Name = "lstEntries";
            this.lstEntries.TabIndex = 0;
            this.lstEntries.UseCompatibleStateImageBehavior = false;
            this.lstEntries.View = System.Windows.Forms.View.Details;
            this.lstEntries.SelectedIndexChanged += new System.EventHandler(this.lstEntries_SelectedIndexChanged);
            this.lstEntries.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstEntries_DragDrop);
            this.lstEntries.DragOver += new System.Windows.Forms.DragEventHandler(this.lstEntries_DragOver);
            // 
            // colEntryNumber
            // 
            this.colEntryNumber.Text = "#";
            this.colEntryNumber.Width = 40;
            // 
            // colEntry
            // 
            this.colEntry.Text = "Entry";
            this.colEntry.Width = 740;
            // 
            // pnlEntryLine
            // 
            this.pnlEntryLine.Controls.Add(this.txtEntry);
            this.pnlEntryLine.Controls.Add(this.btnAdd);
            this.pnlEntryLine.Controls.Add(this.btnApply);
            this.pnlEntryLine.Controls.Add(this.btnRevert);
            this.pnlEntryLine.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlEntryLine.Name = "pnlEntryLine";
            this.pnlEntryLine.Size = new System.Drawing.Size(818, 50);
            this.pnlEntryLine.TabIndex = 1;
            // 
            // txtEntry
            // 
            this.txtEntry.AcceptsReturn = true;
            this.txtEntry.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtEntry.Multiline = true;
            this.txtEntry.Name = "txtEntry";
            this.txtEntry.TabIndex = 0;
            // 
            // btnAdd
            // 
            this.btnAdd.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(70, 50);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnApply
            // 
            this.btnApply.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(70, 50);
            this.btnApply.TabIndex = 2;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnRevert
            // 
            this.btnRevert.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnRevert.Name = "btnRevert";
            this.btnRevert.Size = new System.Drawing.Size(70, 50);
            this.btnRevert.TabIndex = 3;
            this.btnRevert.Text = "Revert";
            this.btnRevert.Click += new System.EventHandler(this.btnRevert_Click);
            // 
            // FrmReaction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 662);
            this.Controls.Add(this.grpEntries);
            this.Controls.Add(this.grpReaction);
            this.Controls.Add(this.lstSpecies);
            this.Controls.Add(this.lstLog);
            this.Name = "FrmReaction";
            this.Text = "Reaction Editor";
            this.grpReaction.ResumeLayout(false);
            this.grpReaction.PerformLayout();
            this.tableReaction.ResumeLayout(false);
            this.tableReaction.PerformLayout();
            this.grpEntries.ResumeLayout(false);
            this.pnlEntryLine.ResumeLayout(false);
            this.pnlEntryLine.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lstLog;
        private System.Windows.Forms.ColumnHeader colLogSource;
        private System.Windows.Forms.ColumnHeader colLogMessage;
        private System.Windows.Forms.ListBox lstSpecies;
        private System.Windows.Forms.GroupBox grpReaction;
        private System.Windows.Forms.TableLayoutPanel tableReaction;
        private System.Windows.Forms.Label lblReactants;
        private System.Windows.Forms.TextBox txtReactants;
        private System.Windows.Forms.Label lblProducts;
        private System.Windows.Forms.TextBox txtProducts;
        private System.Windows.Forms.Label lblExtentType;
        private System.Windows.Forms.ComboBox comboExtentType;
        private System.Windows.Forms.FlowLayoutPanel pnlExtent;
        private System.Windows.Forms.TextBox txtExtent;
        private System.Windows.Forms.Label lblExtentDisplay;
        private System.Windows.Forms.GroupBox grpEntries;
        private System.Windows.Forms.ListView lstEntries;
        private System.Windows.Forms.ColumnHeader colEntryNumber;
        private System.Windows.Forms.ColumnHeader colEntry;
        private System.Windows.Forms.Panel pnlEntryLine;
        private System.Windows.Forms.TextBox txtEntry;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnRevert;
    }
}
