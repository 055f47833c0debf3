/*
 * Lets the user edit the Basis and ByPhase settings of a FinalFracExtent, alongside whatever
 * CtrlExtentBase provides. Assigning CurrentExtent copies the extent's Basis and ByPhase into the
 * combo and the checkbox. The two change handlers then copy the user's edits back into that same
 * extent object, and both do nothing when no FinalFracExtent is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Reaction_Editor.Controls
{
    public partial class CtrlExtentFinalFrac : CtrlExtentBase
    {
        public CtrlExtentFinalFrac()
        {
            InitializeComponent();
            // The items are the Basis enum values themselves, so SelectedItem can be matched
            // against an extent's Basis and cast straight back to it.
            _comboBasis.Items.AddRange(new object[] { Basis.Mass, Basis.Molar});
        }

        FinalFracExtent TypedExtent
        {
            get { return CurrentExtent as FinalFracExtent; }
        }

        public override ReactionExtent CurrentExtent
        {
            get {
                return base.CurrentExtent;
            }
            set {
                // Null is accepted and clears both controls, while any other extent type throws
                // before the base is touched.
                if (value != null && !(value is FinalFracExtent)) {
                    throw new ArgumentException("CtrlExtentFinalFrac expects a FinalFracExtent. " + value.GetType() + " Provided.");
                }
                // The base is set first so that TypedExtent reads the new extent; setting the
                // controls afterwards raises their change handlers, which write the same values
                // back.
                base.CurrentExtent = value;
                if (TypedExtent != null)
                {
                    _comboBasis.SelectedItem = TypedExtent.Basis;
                    _chkExtentOption.Checked = TypedExtent.ByPhase;
                }
                else
                {
                    _comboBasis.SelectedItem = null;
                    _chkExtentOption.Checked = false;
                }
            }
        }

        private void _comboBasis_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TypedExtent != null && _comboBasis.SelectedItem is Basis) {
                TypedExtent.Basis = (Basis) _comboBasis.SelectedItem;
            }
        }

        private void _chkExtentOption_CheckedChanged(object sender, EventArgs e)
        {
            if (TypedExtent != null)
            {
                TypedExtent.ByPhase = _chkExtentOption.Checked;
            }
        }
    }
}
