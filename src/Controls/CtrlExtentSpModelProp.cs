/*
 * Edits an extent tied to a species-model property. The user picks a model from
 * SpModel.LoadedModels, then one of that model's AvailableProps, then enters the value in the
 * property's display units. The property's Cnv converts between display and stored values in both
 * directions. The _loadingCombos counter stops the combo handlers from writing back while the code
 * rebuilds the property list. When no models are loaded, a placeholder string stands in the model
 * combo instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Reaction_Editor.Controls
{
    public class CtrlExtentSpModelProp : CtrlExtentBase
    {
        /// <summary>
        /// The only item shown when no models are loaded, so the model combo never opens empty.
        /// </summary>
        private const string NoModelsAvaiable = "<No Models Available!>";
        /// <summary>
        /// Any value above zero means the property combo is being refilled, and both selection
        /// handlers then skip their write-back.
        /// </summary>
        int _loadingCombos = 0;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label _lblExtentValue;
        private NumericTextbox _numExtentValue;
        private System.Windows.Forms.ComboBox _comboModel;
        private Label _lblProperty;
        private ComboBox _comboProperty;
        private Label _lblUnits;

        bool ModelsAvailable => SpModel.LoadedModels.Any();

        public CtrlExtentSpModelProp()
        {
            this.InitializeComponent();
            // The model list is filled once, at construction.
            if (ModelsAvailable)
                _comboModel.Items.AddRange(SpModel.LoadedModels.Values.ToArray());
            else
                _comboModel.Items.Add(NoModelsAvaiable);
        }

        SpModelPropExtent TypedExtent { get { return CurrentExtent as SpModelPropExtent; } }

        public override ReactionExtent CurrentExtent
        {
            get { return base.CurrentExtent; }
            set
            {
                // The same extent returns before the type check and the combo updates.
                if (value == CurrentExtent)
                    return;

                if (value != null && !(value is SpModelPropExtent))
                    throw new ArgumentException($"CtrlExtentSpModelProp expects SpModelPropExtent. " +
                        $"{value.GetType()} provided.");

                base.CurrentExtent = value;
                if (value != null)
                {
                    // The model handler is unguarded here, so selecting the model writes the same
                    // model back to the extent.
                    if (ModelsAvailable)
                        _comboModel.SelectedItem = TypedExtent.SpModel;
                    else
                        _comboModel.SelectedItem = NoModelsAvaiable;

                    // The property list depends on the model, so it is rebuilt after the model is
                    // selected.
                    LoadProperties();
                    UpdateUnitsLabel();
                }
            }
        }

        void LoadProperties()
        {
            // The counter is raised before Clear, because clearing fires SelectedIndexChanged.
            // Otherwise the property handler would store a null property.
            _loadingCombos++;
            try
            {
                _comboProperty.Items.Clear();
                // With no model the list stays empty. The finally block still lowers the counter
                // on this early return.
                if (TypedExtent == null || TypedExtent.SpModel == null)
                    return;

                _comboProperty.Items.AddRange(TypedExtent.SpModel.AvailableProps.Values.ToArray());
                _comboProperty.SelectedItem = TypedExtent.Property;
            }
            finally
            {
                _loadingCombos--;
            }
        }

        void UpdateUnitsLabel()
        {
            // With no extent the label keeps its last text.
            if (TypedExtent == null)
                return;

            if (TypedExtent.Property != null)
                _lblUnits.Text = TypedExtent.Property.Cnv.DisplayUnits;
            else
                _lblUnits.Text = "";
        }

        protected override void CurrentExtent_Changed(object sender, EventArgs e)
        {
            // After the base refresh, the units and the property list are rebuilt, because a
            // change of model changes which properties are available.
            base.CurrentExtent_Changed(sender, e);
            UpdateUnitsLabel();
            LoadProperties();
        }

        protected override string FormattedValue
        {
            get
            {
                // With no property the stored value is shown unconverted. With no extent the
                // result is null, and the base class shows "".
                if (TypedExtent?.Property != null)
                    return TypedExtent.Property.Cnv.GetValueForDisplay(TypedExtent.Value).ToString();
                else
                    return TypedExtent?.Value.ToString();
            }
        }

        protected override double? ParsedValue
        {
            get
            {
                // Typed text is converted from display to stored units through the property's Cnv.
                // With no property it is stored as typed.
                if (double.TryParse(_numExtentValue.Text, out double val))
                {
                    if (TypedExtent?.Property != null)
                        return TypedExtent.Property.Cnv.GetValueForStorage(val);
                    else
                        return val;
                }
                return null;
            }
        }

        private void _comboModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ModelsAvailable check keeps the placeholder string from being cast to a null model
            // and stored.
            if (_loadingCombos == 0 && TypedExtent != null && ModelsAvailable)
                TypedExtent.SpModel = (_comboModel.SelectedItem as SpModel);
        }

        private void _comboProperty_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The counter guard stops a list refill from overwriting the extent's Property.
            if (_loadingCombos == 0 && TypedExtent != null)
                TypedExtent.Property = (_comboProperty.SelectedItem as SpModel.Property);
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
        /// Lays out model, property, value and units in one row. The value box uses the
        /// "_numExtentValue" name that the base class looks up. There is no "_comboExtentSpecie",
        /// so the base species handling finds nothing to drive.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._comboModel = new System.Windows.Forms.ComboBox();
            this._lblProperty = new System.Windows.Forms.Label();
            this._comboProperty = new System.Windows.Forms.ComboBox();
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
            this.flowLayoutPanel1.Controls.Add(this._comboModel);
            this.flowLayoutPanel1.Controls.Add(this._lblProperty);
            this.flowLayoutPanel1.Controls.Add(this._comboProperty);
            this.flowLayoutPanel1.Controls.Add(this._lblExtentValue);
            this.flowLayoutPanel1.Controls.Add(this._numExtentValue);
            this.flowLayoutPanel1.Controls.Add(this._lblUnits);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(835, 27);
            this.flowLayoutPanel1.TabIndex = 2;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // _comboModel
            // 
            this._comboModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboModel.FormattingEnabled = true;
            this._comboModel.Location = new System.Drawing.Point(3, 3);
            this._comboModel.Name = "_comboModel";
            this._comboModel.Size = new System.Drawing.Size(149, 21);
            this._comboModel.TabIndex = 15;
            this._comboModel.SelectedIndexChanged += new System.EventHandler(this._comboModel_SelectedIndexChanged);
            // 
            // _lblProperty
            // 
            this._lblProperty.AutoSize = true;
            this._lblProperty.Location = new System.Drawing.Point(158, 6);
            this._lblProperty.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblProperty.Name = "_lblProperty";
            this._lblProperty.Size = new System.Drawing.Size(46, 13);
            this._lblProperty.TabIndex = 18;
            this._lblProperty.Text = "Property";
            // 
            // _comboProperty
            // 
            this._comboProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboProperty.FormattingEnabled = true;
            this._comboProperty.Location = new System.Drawing.Point(210, 3);
            this._comboProperty.Name = "_comboProperty";
            this._comboProperty.Size = new System.Drawing.Size(149, 21);
            this._comboProperty.TabIndex = 16;
            this._comboProperty.SelectedIndexChanged += new System.EventHandler(this._comboProperty_SelectedIndexChanged);
            // 
            // _lblExtentValue
            // 
            this._lblExtentValue.AutoSize = true;
            this._lblExtentValue.Location = new System.Drawing.Point(365, 6);
            this._lblExtentValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this._lblExtentValue.Name = "_lblExtentValue";
            this._lblExtentValue.Size = new System.Drawing.Size(34, 13);
            this._lblExtentValue.TabIndex = 9;
            this._lblExtentValue.Text = "Value";
            // 
            // _numExtentValue
            // 
            this._numExtentValue.Location = new System.Drawing.Point(405, 3);
            this._numExtentValue.Name = "_numExtentValue";
            this._numExtentValue.Size = new System.Drawing.Size(44, 20);
            this._numExtentValue.TabIndex = 2;
            // 
            // _lblUnits
            // 
            this._lblUnits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._lblUnits.AutoSize = true;
            this._lblUnits.Location = new System.Drawing.Point(455, 7);
            this._lblUnits.Name = "_lblUnits";
            this._lblUnits.Size = new System.Drawing.Size(37, 13);
            this._lblUnits.TabIndex = 20;
            this._lblUnits.Text = "[Units]";
            // 
            // CtrlExtentSpModelProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "CtrlExtentSpModelProp";
            this.Size = new System.Drawing.Size(835, 27);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
