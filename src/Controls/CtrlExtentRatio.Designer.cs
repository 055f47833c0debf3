namespace Reaction_Editor.Controls {
    partial class CtrlExtentRatio {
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
            this._comboBasis = new System.Windows.Forms.ComboBox();
            this._lblExtentValue = new System.Windows.Forms.Label();
            this._numExtentValue = new NumericTextbox();
            this._lblExtentOf = new System.Windows.Forms.Label();
            this._comboExtentSpecie = new System.Windows.Forms.ComboBox();
            this._comboExtentSpecie2 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this._comboBasis);
            this.flowLayoutPanel1.Controls.Add(this._lblExtentValue);
            this.flowLayoutPanel1.Controls.Add(this._numExtentValue);
            this.flowLayoutPanel1.Controls.Add(this._lblExtentOf);
            this.flowLayoutPanel1.Controls.Add(this._comboExtentSpecie);
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this._comboExtentSpecie2);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(568, 27);
            this.flowLayoutPanel1.TabIndex = 1;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // _comboBasis
            // 
            this._comboBasis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBasis.Location = new System.Drawing.Point(3, 3);
            this._comboBasis.Name = "_comboBasis";
            this._comboBasis.Size = new System.Drawing.Size(95, 21);
            this._comboBasis.TabIndex = 15;
            this._comboBasis.SelectedIndexChanged += new System.EventHandler(this._comboBasis_SelectedIndexChanged);
            // 
            // _lblExtentValue
            // 
            this._lblExtentValue.AutoSize = true;
            this._lblExtentValue.Location = new System.Drawing.Point(104, 6);
            this._lblExtentValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblExtentValue.Name = "_lblExtentValue";
            this._lblExtentValue.Size = new System.Drawing.Size(49, 13);
            this._lblExtentValue.TabIndex = 9;
            this._lblExtentValue.Text = "Value 1 :";
            // 
            // _numExtentValue
            // 
            this._numExtentValue.Location = new System.Drawing.Point(159, 3);
            this._numExtentValue.Name = "_numExtentValue";
            this._numExtentValue.Size = new System.Drawing.Size(44, 20);
            this._numExtentValue.TabIndex = 2;
            // 
            // _lblExtentOf
            // 
            this._lblExtentOf.Location = new System.Drawing.Point(209, 6);
            this._lblExtentOf.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblExtentOf.Name = "_lblExtentOf";
            this._lblExtentOf.Size = new System.Drawing.Size(30, 16);
            this._lblExtentOf.TabIndex = 7;
            this._lblExtentOf.Text = "of";
            this._lblExtentOf.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _comboExtentSpecie
            // 
            this._comboExtentSpecie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboExtentSpecie.FormattingEnabled = true;
            this._comboExtentSpecie.Location = new System.Drawing.Point(245, 3);
            this._comboExtentSpecie.Name = "_comboExtentSpecie";
            this._comboExtentSpecie.Size = new System.Drawing.Size(149, 21);
            this._comboExtentSpecie.TabIndex = 8;
            // 
            // _comboExtentSpecie2
            // 
            this._comboExtentSpecie2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboExtentSpecie2.FormattingEnabled = true;
            this._comboExtentSpecie2.Location = new System.Drawing.Point(416, 3);
            this._comboExtentSpecie2.Name = "_comboExtentSpecie2";
            this._comboExtentSpecie2.Size = new System.Drawing.Size(149, 21);
            this._comboExtentSpecie2.TabIndex = 16;
            this._comboExtentSpecie2.SelectedIndexChanged += new System.EventHandler(this._comboExtentSpecie2_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(400, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = ":";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // CtrlExtentRatio
            // 
            this.AllowSpecieSelection = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "CtrlExtentRatio";
            this.Size = new System.Drawing.Size(568, 27);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label _lblExtentValue;
        private NumericTextbox _numExtentValue;
        private System.Windows.Forms.Label _lblExtentOf;
        private System.Windows.Forms.ComboBox _comboExtentSpecie;
        private System.Windows.Forms.ComboBox _comboBasis;
        private System.Windows.Forms.ComboBox _comboExtentSpecie2;
        private System.Windows.Forms.Label label1;
    }
}
