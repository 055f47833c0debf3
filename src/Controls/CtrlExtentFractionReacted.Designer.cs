namespace Reaction_Editor.Controls {
    partial class CtrlExtentFractionReacted {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._lblExtentValue = new System.Windows.Forms.Label();
            this._numExtentValue = new NumericTextbox();
            this._lblExtentUnits = new System.Windows.Forms.Label();
            this._comboExtentSpecie = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this._lblExtentValue);
            this.flowLayoutPanel1.Controls.Add(this._numExtentValue);
            this.flowLayoutPanel1.Controls.Add(this._lblExtentUnits);
            this.flowLayoutPanel1.Controls.Add(this._comboExtentSpecie);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(302, 27);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // _lblExtentValue
            // 
            this._lblExtentValue.AutoSize = true;
            this._lblExtentValue.Location = new System.Drawing.Point(3, 6);
            this._lblExtentValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblExtentValue.Name = "_lblExtentValue";
            this._lblExtentValue.Size = new System.Drawing.Size(34, 13);
            this._lblExtentValue.TabIndex = 9;
            this._lblExtentValue.Text = "Value";
            // 
            // _numExtentValue
            // 
            this._numExtentValue.Location = new System.Drawing.Point(43, 3);
            this._numExtentValue.Name = "_numExtentValue";
            this._numExtentValue.Size = new System.Drawing.Size(44, 20);
            this._numExtentValue.TabIndex = 2;
            // 
            // _lblExtentUnits
            // 
            this._lblExtentUnits.Location = new System.Drawing.Point(93, 6);
            this._lblExtentUnits.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblExtentUnits.Name = "_lblExtentUnits";
            this._lblExtentUnits.Size = new System.Drawing.Size(51, 16);
            this._lblExtentUnits.TabIndex = 7;
            this._lblExtentUnits.Text = "of";
            this._lblExtentUnits.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _comboExtentSpecie
            // 
            this._comboExtentSpecie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboExtentSpecie.Enabled = true;
            this._comboExtentSpecie.FormattingEnabled = true;
            this._comboExtentSpecie.Location = new System.Drawing.Point(150, 3);
            this._comboExtentSpecie.Name = "_comboExtentSpecie";
            this._comboExtentSpecie.Size = new System.Drawing.Size(149, 21);
            this._comboExtentSpecie.TabIndex = 8;
            // 
            // CtrlExtentFractionReacted
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "CtrlExtentFraction";
            this.Size = new System.Drawing.Size(302, 27);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private NumericTextbox _numExtentValue;
        private System.Windows.Forms.Label _lblExtentUnits;
        private System.Windows.Forms.ComboBox _comboExtentSpecie;
        private System.Windows.Forms.Label _lblExtentValue;
    }
}
