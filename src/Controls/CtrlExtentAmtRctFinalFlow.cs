/*
 * Edits a flow-type reaction extent: the extent's stored value is shown multiplied by 3600 in the
 * "_numExtentValue" box, and typed text is divided by 3600 before it is stored. A Basis combo
 * picks mass or molar, and that choice sets the units label. The value box and the species combo
 * are wired up by CtrlExtentBase, which finds them by their names. The changes the extent raises
 * reach CurrentExtent_Changed, which refreshes the units label after the base refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Reaction_Editor.Controls
{
    public class CtrlExtentAmtRctFinalFlow : CtrlExtentBase
    {
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label _lblExtentValue;
        private NumericTextbox _numExtentValue;
        private System.Windows.Forms.Label _lblExtentUnits;
        private System.Windows.Forms.ComboBox _comboExtentSpecie;
        private System.Windows.Forms.ComboBox _comboBasis;

        public CtrlExtentAmtRctFinalFlow()
        {
            this.InitializeComponent();
            // The items are the Basis values themselves, so the selection handler can cast
            // SelectedItem straight back to Basis.
            _comboBasis.Items.AddRange(new object[] { Basis.Mass, Basis.Molar });
        }

        private FlowExtent TypedExtent { get { return CurrentExtent as FlowExtent; } }

        protected override string FormattedValue
        {
            get
            {
                // Example: a stored value of 0.5 gives "1800". With no extent the result is null,
                // and the base class then shows "".
                return (CurrentExtent?.Value * 3600)?.ToString();
            }
        }

        protected override double? ParsedValue
        {
            get
            {
                // This is the inverse of FormattedValue: "1800" gives 0.5. Text that does not
                // parse gives null, and then the base TextChanged handler leaves Value as it was.
                if (double.TryParse(_numExtentValue.Text, out double val))
                    return (val / 3600);
                return null;
            }
        }

        public override ReactionExtent CurrentExtent
        {
            get { return base.CurrentExtent; }
            set
            {
                // Null is accepted and clears the control. Any other extent type is rejected
                // before the base setter subscribes to its Changed event.
                if (value != null && !(value is FlowExtent))
                    throw new ArgumentException($"CtrlExtentAmtRctFinalFlow expects FlowExtent. " +
                        $"{value.GetType()} provided.");
                base.CurrentExtent = value;
                if (value != null)
                {
                    // Setting SelectedItem can raise SelectedIndexChanged, which writes the same
                    // Basis back to the extent.
                    _comboBasis.SelectedItem = TypedExtent.Basis;
                    SetUnitsLabel();
                }
            }
        }

        protected override void CurrentExtent_Changed(object sender, EventArgs e)
        {
            base.CurrentExtent_Changed(sender, e);
            // The base refresh of the species list and the value text runs first, then the label
            // follows the extent's current Basis.
            SetUnitsLabel();
        }

        private void SetUnitsLabel()
        {
            if (TypedExtent == null)
                _lblExtentUnits.Text = "";
            else
            {
                // Only Molar and Mass set text. Any other Basis value leaves the label as it was.
                switch (TypedExtent.Basis)
                {
                    case Basis.Molar:
                        _lblExtentUnits.Text = "kmol / h of";
                        break;
                    case Basis.Mass:
                        _lblExtentUnits.Text = "kg / h of";
                        break;
                }
            }
        }

        private void _comboBasis_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The type check skips a null selection, such as when the combo has no selected item.
            if (TypedExtent != null && _comboBasis.SelectedItem is Basis)
                TypedExtent.Basis = (Basis)_comboBasis.SelectedItem;
        }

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
            this._numExtentValue = new Reaction_Editor.Controls.NumericTextbox();
            this._lblExtentUnits = new System.Windows.Forms.Label();
            this._comboExtentSpecie = new System.Windows.Forms.ComboBox();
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
            this.flowLayoutPanel1.Controls.Add(this._comboExtentSpecie);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(416, 27);
            this.flowLayoutPanel1.TabIndex = 1;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // _comboBasis
            // 
            this._comboBasis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBasis.Location = new System.Drawing.Point(3, 3);
            this._comboBasis.Name = "_comboBasis";
            this._comboBasis.Size = new System.Drawing.Size(95, 21);
            this._comboBasis.TabIndex = 16;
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
            this._lblExtentUnits.Size = new System.Drawing.Size(64, 17);
            this._lblExtentUnits.TabIndex = 7;
            this._lblExtentUnits.Text = "kmol / h of";
            this._lblExtentUnits.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _comboExtentSpecie
            // 
            this._comboExtentSpecie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboExtentSpecie.FormattingEnabled = true;
            this._comboExtentSpecie.Location = new System.Drawing.Point(264, 3);
            this._comboExtentSpecie.Name = "_comboExtentSpecie";
            this._comboExtentSpecie.Size = new System.Drawing.Size(149, 21);
            this._comboExtentSpecie.TabIndex = 8;
            // 
            // CtrlExtentAmtRctFinalFlow
            // 
            this.AllowSpecieSelection = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "CtrlExtentAmtRctFinalFlow";
            this.Size = new System.Drawing.Size(416, 27);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
