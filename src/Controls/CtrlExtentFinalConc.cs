/*
 * Edits a final-concentration reaction extent through a row of controls. Setting CurrentExtent
 * copies the extent's basis, temperature and phase into the controls, and each handler copies the
 * user's edit back into that same object. The extent must be a FinalConcExtent, reached through
 * TypedExtent, and every handler does nothing while no extent is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Reaction_Editor.Controls
{
    /// <summary>
    /// User Control for an reaction extent based on a final specie concentration
    /// </summary>
    public partial class CtrlExtentFinalConc : CtrlExtentBase
    {
        public CtrlExtentFinalConc()
        {
            InitializeComponent();

            // The basis selector is hidden below version 9.3.137, e.g. 9.3.136, but CurrentExtent
            // still pushes the extent's Basis into it.
            if (Program.SysCADVersion < new Version(9, 3, 137))
                BasisVisible = false;

            // Add basis options
            _comboBasis.Items.AddRange(
                new object[]
                {
                    Basis.Mass,
                    Basis.Molar
                });

            // Add phase options (liquid and its variants)
            _comboPhaseIn.Items.AddRange(
                IPhase.PhaseList.Values.Where(p => p.Phase == Phases.Liquid).ToArray());
        }

        #region Properties

        private FinalConcExtent TypedExtent
        {
            get { return CurrentExtent as FinalConcExtent; }
        }

        private bool BasisVisible
        {
            get { return _comboBasis.Visible; }
            set { _comboBasis.Visible = value; }
        }

        private bool PhaseInVisible
        {
            get { return _comboPhaseIn.Visible; }
            set { _comboPhaseIn.Visible = _lblInPhase.Visible = value; }
        }

        public override ReactionExtent CurrentExtent
        {
            get { return base.CurrentExtent; }
            set
            {
                // Null is allowed and clears the controls; any type other than FinalConcExtent
                // throws before anything changes.
                if (value != null && !(value is FinalConcExtent))
                    throw new ArgumentException(
                        "CtrlExtentFinalConc.CurrentExtent expects FinalConcExtent. " + value.GetType() + " provided.");
                // Set before the controls are filled because assigning SelectedItem and Text
                // raises the handlers below, which read TypedExtent and so write the new extent's
                // own values back to it.
                base.CurrentExtent = value;
                SetUnitsLabel();

                if (value != null)
                {
                    _comboBasis.SelectedItem = TypedExtent.Basis;
                    // NaN means no temperature and shows as an empty box; the temperature handler
                    // turns empty text back into NaN.
                    _numTemperature.Text = double.IsNaN(TypedExtent.Temperature) ? "" : TypedExtent.Temperature.ToString();

                    _comboPhaseIn.SelectedItem = TypedExtent.PhaseIn;
                    PhaseInVisible = value.Type == ExtentTypes.FinalConcIPhase;
                }
                else
                {
                    // TypedExtent is null here, so the handlers raised by these assignments write
                    // nothing.
                    _comboBasis.SelectedItem = null;
                    _numTemperature.Text = "";
                    _comboPhaseIn.SelectedItem = null;
                }
            }
        }

        #endregion

        #region Eventhandler

        protected override void CurrentExtent_Changed(object sender, EventArgs e)
        {
            base.CurrentExtent_Changed(sender, e);
            SetUnitsLabel();
        }

        private void SetUnitsLabel()
        {
            // A Basis other than Molar or Mass leaves the previous label text in place.
            if (TypedExtent == null)
                _lblExtentUnits.Text = "";
            else switch (TypedExtent.Basis)
            {
                case Basis.Molar:
                    _lblExtentUnits.Text = "mol / l of";
                    break;
                case Basis.Mass:
                    _lblExtentUnits.Text = "g / l of";
                    break;
            }
        }

        private void _comboBasis_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The type test skips a cleared selection, where SelectedItem is null.
            if (TypedExtent != null && _comboBasis.SelectedItem is Basis)
                TypedExtent.Basis = (Basis)_comboBasis.SelectedItem;
        }

        private void _comboPhaseIn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TypedExtent != null)
                TypedExtent.PhaseIn = (IPhase)_comboPhaseIn.SelectedItem;
        }

        private void _numTemperature_TextChanged(object sender, EventArgs e)
        {
            // Blank text sets NaN; otherwise only text that parses in the current culture is
            // stored, so typing "-" keeps the last valid value.
            if (TypedExtent != null && string.IsNullOrWhiteSpace(_numTemperature.Text))
            {
                TypedExtent.Temperature = double.NaN;
                return;
            }

            double dTemp;
            if (double.TryParse(_numTemperature.Text, out dTemp) && TypedExtent != null)
                TypedExtent.Temperature = dTemp;
        }

        #endregion
    }
}
