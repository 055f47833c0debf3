/*
 * Edits a final element concentration reaction extent. Setting CurrentExtent copies basis,
 * element, both phases and temperature from a FinalElemConcExtent into the controls, and each
 * control's handler writes the user's change back to that same object. The element list holds
 * every element except the charge element, sorted by symbol; the "as" phase list holds all phases
 * and the "in" list only liquid ones. Handlers do nothing while no extent is set, and the units
 * label follows the extent's Basis.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;


namespace Reaction_Editor.Controls
{
    /// <summary>
    /// User control for an reaction extent based on a final element concentration
    /// </summary>
    public partial class CtrlExtentFinalElemConc : CtrlExtentBase
    {
        public CtrlExtentFinalElemConc()
        {
            InitializeComponent();

            // Add basis options
            _comboBasis.Items.AddRange(
                new object[] 
                {
                    Basis.Mass,
                    Basis.Molar
                });

            // Add element options
            _comboExtentElem.Items.AddRange(
                Element.ElementList.Values
                    .Except(new[] {Element.ChargeElement})
                    .OrderBy(e => e.Symbol).ToArray());
            
            // Add phase options
            _comboPhaseAs.Items.AddRange(IPhase.PhaseList.Values.ToArray());

            // Add phase options (liquid and its variants)
            _comboPhaseIn.Items.AddRange(
                IPhase.PhaseList.Values.Where(p => p.Phase == Phases.Liquid).ToArray());
        }

        #region Properties

        private FinalElemConcExtent TypedExtent
        {
            get { return CurrentExtent as FinalElemConcExtent; }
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
                // Re-assigning the same extent returns at once, so the controls are not refilled
                // and their handlers do not write the values back again.
                if (ReferenceEquals(value, CurrentExtent))
                    return;
                // Null passes this check; only the non-null branch below fills the controls and
                // the units label.
                if (value != null && !(value is FinalElemConcExtent))
                    throw new ArgumentException(
                        "CtrlExtentFinalElemConc expects FinalElemConcExtent. " + value.GetType() + " provided.");

                // Set before the combos so the SelectedIndexChanged handlers raised by the
                // assignments below see the new extent and write its own values back to it.
                base.CurrentExtent = value;

                if (value != null)
                {
                    _comboBasis.SelectedItem = TypedExtent.Basis;
                    _comboExtentElem.SelectedItem = TypedExtent.Element;
                    _comboPhaseAs.SelectedItem = TypedExtent.PhaseAs;
                    _comboPhaseIn.SelectedItem = TypedExtent.PhaseIn;

                    // NaN shows as an empty box, which the temperature handler turns back into
                    // NaN.
                    _numTemperature.Text = double.IsNaN(TypedExtent.Temperature) ? "" : TypedExtent.Temperature.ToString();

                    // The "in" phase selector is shown only for the FinalElemConcIPhase type; its
                    // selection is still set for other types.
                    PhaseInVisible = value.Type == ExtentTypes.FinalElemConcIPhase;
                    SetUnitsLabel();
                }
            }
        }

        #endregion

        #region Eventhandler

        protected override void CurrentExtent_Changed(object sender, EventArgs e)
        {
            base.CurrentExtent_Changed(sender, e);
            // Keeps the units label in step with the extent's Basis after the base class handles
            // the change.
            SetUnitsLabel();
        }

        private void _comboBasis_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection is not a Basis and is ignored, unlike the handlers below, which
            // store null through as when nothing is selected.
            if (TypedExtent == null || !(_comboBasis.SelectedItem is Basis))
                return;
            TypedExtent.Basis = (Basis)_comboBasis.SelectedItem;
        }

        private void _comboExtentElem_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TypedExtent != null)
                TypedExtent.Element = _comboExtentElem.SelectedItem as Element;
        }

        private void _comboPhaseAs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TypedExtent != null)
                TypedExtent.PhaseAs = _comboPhaseAs.SelectedItem as IPhase;
        }

        private void _comboPhaseIn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TypedExtent != null)
                TypedExtent.PhaseIn = _comboPhaseIn.SelectedItem as IPhase;
        }

        #region Helper for eventhandler

        private void SetUnitsLabel()
        {
            // With no extent the label is emptied rather than left showing the last extent's
            // units.
            if (TypedExtent == null)
            {
                _lblExtentUnits.Text = "";
                return;
            }

            // Any Basis other than Mass, e.g. Molar, shows mol / L.
            _lblExtentUnits.Text = TypedExtent.Basis == Basis.Mass ? "g / L" : "mol / L";
        }

        #endregion

        #region Temperature

        private void _numTemperature_TextChanged(object sender, EventArgs e)
        {
            // Parseable text is stored, blank text becomes NaN, and other text leaves the previous
            // temperature, e.g. typing "-" then "-5" stores nothing and then -5.
            if (TypedExtent == null)
                return;
            double dTemp;
            if (double.TryParse(_numTemperature.Text, out dTemp))
                TypedExtent.Temperature = dTemp;
            else if (string.IsNullOrWhiteSpace(_numTemperature.Text))
                TypedExtent.Temperature = double.NaN;
        }

        #endregion

        #endregion
    }
}
