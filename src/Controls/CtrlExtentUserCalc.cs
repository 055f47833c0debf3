/*
 * Edits an extent whose value comes from a user calculation chosen from
 * UserCalculation.LoadedCalcs. The chosen calculation's Cnv converts the value for display and for
 * storage, and it supplies the units label. With no calculation selected, the value box shows
 * empty text and typed values are not stored, because ParsedValue returns null. When no
 * calculations are loaded, a placeholder string fills the combo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Reaction_Editor.Controls
{
    public class CtrlExtentUserCalc : CtrlExtentBase
    {
        /// <summary>
        /// The only combo item when no calculations are loaded.
        /// </summary>
        private const string NoCalcsAvailable = "<No UserCalcs Available!>";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label _lblExtentValue;
        private NumericTextbox _numExtentValue;
        private System.Windows.Forms.ComboBox _comboCalculation;
        private Label _lblUnits;

        bool CalcsAvailable => UserCalculation.LoadedCalcs.Any();

        public CtrlExtentUserCalc()
        {
            this.InitializeComponent();
            // The list is filled once, at construction.
            if (CalcsAvailable)
                _comboCalculation.Items.AddRange(UserCalculation.LoadedCalcs.Values.ToArray());
            else
                _comboCalculation.Items.Add(NoCalcsAvailable);
        }

        UserCalcExtent TypedExtent { get { return CurrentExtent as UserCalcExtent; } }

        public override ReactionExtent CurrentExtent
        {
            get { return base.CurrentExtent; }
            set
            {
                if (value == CurrentExtent)
                    return;

                if (value != null && !(value is UserCalcExtent))
                    throw new ArgumentException($"CtrlExtentUserCalc expects UserCalcExtent. " +
                        $"{value.GetType()} provided.");
                base.CurrentExtent = value;
                if (value != null)
                {
                    // Selecting the item raises the selection handler, which writes the same
                    // calculation back. The placeholder is never written, because the handler also
                    // checks CalcsAvailable.
                    if (CalcsAvailable)
                        _comboCalculation.SelectedItem = TypedExtent.Calculation;
                    else
                        _comboCalculation.SelectedItem = NoCalcsAvailable;
                }

                // This also runs for a null extent, which clears the label.
                UpdateUnitsLabel();
            }
        }

        private void _comboCalculation_SelectedIndexChanged(object sender, EventArgs e)
        {
            // There is no loading guard here, so any programmatic selection change also writes to
            // the extent.
            if (TypedExtent != null && CalcsAvailable)
                TypedExtent.Calculation = (_comboCalculation.SelectedItem as UserCalculation);
        }

        protected override void CurrentExtent_Changed(object sender, EventArgs e)
        {
            base.CurrentExtent_Changed(sender, e);
            UpdateUnitsLabel();
        }

        void UpdateUnitsLabel()
        {
            if (TypedExtent?.Calculation != null)
                _lblUnits.Text = TypedExtent.Calculation.Cnv.DisplayUnits;
            else
                _lblUnits.Text = "";
        }

        protected override string FormattedValue
        {
            get
            {
                // Null when there is no extent or no calculation, and the base class then shows
                // "".
                var te = TypedExtent;
                if (te == null)
                    return null;
                var uc = te.Calculation;
                if (uc == null)
                    return null;

                return uc.Cnv.GetValueForDisplay(TypedExtent.Value).ToString();
            }
        }

        protected override double? ParsedValue
        {
            get
            {
                if (double.TryParse(_numExtentValue.Text, out double val))
                {
                    // With no calculation this is null, so the base handler leaves Value unchanged
                    // and the typed text is not stored.
                    return TypedExtent?.Calculation?.Cnv.GetValueForStorage(val);
                }
                return null;
            }
        }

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
        /// Lays out the calculation, value and units in one row. "_numExtentValue" matches the name
        /// the base class finds, and the lack of a species combo leaves the base species handling
        /// inactive.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._comboCalculation = new System.Windows.Forms.ComboBox();
            this._lblExtentValue = new System.Windows.Forms.Label();
            this._numExtentValue = new Reaction_Editor.Controls.NumericTextbox();
            this._lblUnits = new System.Windows.Forms.Label();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this._comboCalculation);
            this.flowLayoutPanel1.Controls.Add(this._lblExtentValue);
            this.flowLayoutPanel1.Controls.Add(this._numExtentValue);
            this.flowLayoutPanel1.Controls.Add(this._lblUnits);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(288, 27);
            this.flowLayoutPanel1.TabIndex = 2;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // _comboCalculation
            // 
            this._comboCalculation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboCalculation.FormattingEnabled = true;
            this._comboCalculation.Location = new System.Drawing.Point(3, 3);
            this._comboCalculation.Name = "_comboCalculation";
            this._comboCalculation.Size = new System.Drawing.Size(149, 21);
            this._comboCalculation.TabIndex = 15;
            this._comboCalculation.SelectedIndexChanged += new System.EventHandler(this._comboCalculation_SelectedIndexChanged);
            // 
            // _lblExtentValue
            // 
            this._lblExtentValue.AutoSize = true;
            this._lblExtentValue.Location = new System.Drawing.Point(158, 6);
            this._lblExtentValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblExtentValue.Name = "_lblExtentValue";
            this._lblExtentValue.Size = new System.Drawing.Size(34, 13);
            this._lblExtentValue.TabIndex = 9;
            this._lblExtentValue.Text = "Value";
            // 
            // _numExtentValue
            // 
            this._numExtentValue.Location = new System.Drawing.Point(198, 3);
            this._numExtentValue.Name = "_numExtentValue";
            this._numExtentValue.Size = new System.Drawing.Size(44, 20);
            this._numExtentValue.TabIndex = 2;
            // 
            // _lblUnits
            // 
            this._lblUnits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._lblUnits.AutoSize = true;
            this._lblUnits.Location = new System.Drawing.Point(248, 7);
            this._lblUnits.Name = "_lblUnits";
            this._lblUnits.Size = new System.Drawing.Size(37, 13);
            this._lblUnits.TabIndex = 16;
            this._lblUnits.Text = "[Units]";
            // 
            // CtrlExtentUserCalc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "CtrlExtentUserCalc";
            this.Size = new System.Drawing.Size(288, 27);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
