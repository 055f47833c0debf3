namespace Reaction_Editor.Controls
{
    partial class CtrlExtentFinalElemConc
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._comboBasis = new System.Windows.Forms.ComboBox();
            this._lblExtentValue = new System.Windows.Forms.Label();
            this._numExtentValue = new NumericTextbox();
            this._lblExtentUnits = new System.Windows.Forms.Label();
            this._comboExtentElem = new System.Windows.Forms.ComboBox();
            this._lblAsPhase = new System.Windows.Forms.Label();
            this._comboPhaseAs = new System.Windows.Forms.ComboBox();
            this._lblInPhase = new System.Windows.Forms.Label();
            this._comboPhaseIn = new System.Windows.Forms.ComboBox();
            this._lblTemp = new System.Windows.Forms.Label();
            this._numTemperature = new NumericTextbox();
            this._lblExtent3 = new System.Windows.Forms.Label();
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
            this.flowLayoutPanel1.Controls.Add(this._lblExtentUnits);
            this.flowLayoutPanel1.Controls.Add(this._comboExtentElem);
            this.flowLayoutPanel1.Controls.Add(this._lblAsPhase);
            this.flowLayoutPanel1.Controls.Add(this._comboPhaseAs);
            this.flowLayoutPanel1.Controls.Add(this._lblInPhase);
            this.flowLayoutPanel1.Controls.Add(this._comboPhaseIn);
            this.flowLayoutPanel1.Controls.Add(this._lblTemp);
            this.flowLayoutPanel1.Controls.Add(this._numTemperature);
            this.flowLayoutPanel1.Controls.Add(this._lblExtent3);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(832, 27);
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
            this._lblExtentValue.Size = new System.Drawing.Size(34, 13);
            this._lblExtentValue.TabIndex = 9;
            this._lblExtentValue.Text = "Value";
            // 
            // _numExtentValue
            // 
            this._numExtentValue.Location = new System.Drawing.Point(144, 3);
            this._numExtentValue.Name = "_numExtentValue";
            this._numExtentValue.Size = new System.Drawing.Size(44, 20);
            this._numExtentValue.TabIndex = 2;
            // 
            // _lblExtentUnits
            // 
            this._lblExtentUnits.Location = new System.Drawing.Point(194, 6);
            this._lblExtentUnits.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblExtentUnits.Name = "_lblExtentUnits";
            this._lblExtentUnits.Size = new System.Drawing.Size(51, 16);
            this._lblExtentUnits.TabIndex = 7;
            this._lblExtentUnits.Text = "mol/L of";
            this._lblExtentUnits.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _comboExtentElem
            // 
            this._comboExtentElem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboExtentElem.FormattingEnabled = true;
            this._comboExtentElem.Location = new System.Drawing.Point(251, 3);
            this._comboExtentElem.Name = "_comboExtentElem";
            this._comboExtentElem.Size = new System.Drawing.Size(149, 21);
            this._comboExtentElem.TabIndex = 8;
            this._comboExtentElem.SelectedIndexChanged += new System.EventHandler(this._comboExtentElem_SelectedIndexChanged);
            // 
            // _lblAsPhase
            // 
            this._lblAsPhase.AutoSize = true;
            this._lblAsPhase.Location = new System.Drawing.Point(406, 6);
            this._lblAsPhase.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblAsPhase.Name = "_lblAsPhase";
            this._lblAsPhase.Size = new System.Drawing.Size(18, 13);
            this._lblAsPhase.TabIndex = 22;
            this._lblAsPhase.Text = "as";
            // 
            // _comboPhaseAs
            // 
            this._comboPhaseAs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboPhaseAs.Location = new System.Drawing.Point(430, 3);
            this._comboPhaseAs.Name = "_comboPhaseAs";
            this._comboPhaseAs.Size = new System.Drawing.Size(95, 21);
            this._comboPhaseAs.TabIndex = 20;
            this._comboPhaseAs.SelectedIndexChanged += new System.EventHandler(this._comboPhaseAs_SelectedIndexChanged);
            // 
            // _lblInPhase
            // 
            this._lblInPhase.AutoSize = true;
            this._lblInPhase.Location = new System.Drawing.Point(531, 6);
            this._lblInPhase.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblInPhase.Name = "_lblInPhase";
            this._lblInPhase.Size = new System.Drawing.Size(15, 13);
            this._lblInPhase.TabIndex = 23;
            this._lblInPhase.Text = "in";
            // 
            // _comboPhaseIn
            // 
            this._comboPhaseIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboPhaseIn.Location = new System.Drawing.Point(552, 3);
            this._comboPhaseIn.Name = "_comboPhaseIn";
            this._comboPhaseIn.Size = new System.Drawing.Size(95, 21);
            this._comboPhaseIn.TabIndex = 21;
            this._comboPhaseIn.SelectedIndexChanged += new System.EventHandler(this._comboPhaseIn_SelectedIndexChanged);
            // 
            // _lblTemp
            // 
            this._lblTemp.AutoSize = true;
            this._lblTemp.Location = new System.Drawing.Point(653, 6);
            this._lblTemp.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblTemp.Name = "_lblTemp";
            this._lblTemp.Size = new System.Drawing.Size(80, 13);
            this._lblTemp.TabIndex = 16;
            this._lblTemp.Text = "At Temperature";
            // 
            // _numTemperature
            // 
            this._numTemperature.Location = new System.Drawing.Point(739, 3);
            this._numTemperature.Name = "_numTemperature";
            this._numTemperature.Size = new System.Drawing.Size(49, 20);
            this._numTemperature.TabIndex = 17;
            this._numTemperature.TextChanged += new System.EventHandler(this._numTemperature_TextChanged);
            // 
            // _lblExtent3
            // 
            this._lblExtent3.AutoSize = true;
            this._lblExtent3.Location = new System.Drawing.Point(794, 6);
            this._lblExtent3.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblExtent3.Name = "_lblExtent3";
            this._lblExtent3.Size = new System.Drawing.Size(35, 13);
            this._lblExtent3.TabIndex = 18;
            this._lblExtent3.Text = "deg C";
            // 
            // CtrlExtentFinalElemConc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "CtrlExtentFinalElemConc";
            this.Size = new System.Drawing.Size(832, 27);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label _lblExtentValue;
        private NumericTextbox _numExtentValue;
        private System.Windows.Forms.Label _lblExtentUnits;
        private System.Windows.Forms.ComboBox _comboExtentElem;
        private System.Windows.Forms.ComboBox _comboBasis;
        private System.Windows.Forms.Label _lblTemp;
        private NumericTextbox _numTemperature;
        private System.Windows.Forms.Label _lblExtent3;
        private System.Windows.Forms.ComboBox _comboPhaseAs;
        private System.Windows.Forms.ComboBox _comboPhaseIn;
        private System.Windows.Forms.Label _lblAsPhase;
        private System.Windows.Forms.Label _lblInPhase;
    }
}
