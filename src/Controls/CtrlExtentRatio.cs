/*
 * Lets the user edit a RatioExtent, adding a basis combo and a second-species combo to what
 * CtrlExtentBase shows. The second combo is refilled from SecondSpeciesAvailable and then set to
 * Species2 in two cases: when a different extent is assigned, and when the base reports that the
 * extent changed. _comboSpecie2Loading brackets each refill, so the selection handler cannot push
 * intermediate selections into Species2.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Reaction_Editor.Controls
{
    public partial class CtrlExtentRatio : CtrlExtentBase
    {
        /// <summary>
        /// This is true only while code is filling _comboExtentSpecie2; during that time its
        /// SelectedIndexChanged handler ignores selection changes.
        /// </summary>
        bool _comboSpecie2Loading;

        public CtrlExtentRatio()
        {
            InitializeComponent();
            _comboBasis.Items.AddRange(new object[] { Basis.Mass, Basis.Molar });
        }

        RatioExtent TypedExtent
        {
            get { return base.CurrentExtent as RatioExtent; }
        }

        public override ReactionExtent CurrentExtent
        {
            get {
                return base.CurrentExtent;
            }
            set
            {
                // Assigning the extent that is already current returns early, so the combos are
                // not reloaded.
                if (CurrentExtent == value) {
                    return;
                }
                if (value != null && !(value is RatioExtent))
                {
                    throw new ArgumentException("CtrlExtentRatio passed a " + value.GetType() + " but requires a RatioExtent.");
                }
                base.CurrentExtent = value;
                if (value != null) {
                    _comboSpecie2Loading = true;
                    // Any selection change raised while refilling is ignored because the flag was
                    // set on the line above.
                    LoadSpecies(_comboExtentSpecie2, TypedExtent.SecondSpeciesAvailable, SelectionType.None);

                    // This assignment is not guarded by the flag, so the basis handler writes the
                    // same Basis back into the extent.
                    _comboBasis.SelectedItem = TypedExtent.Basis;
                    _comboExtentSpecie2.SelectedItem = TypedExtent.Species2;
                    _comboSpecie2Loading = false;
                }
                else {
                    _comboExtentSpecie2.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Only the second-species list and Species2 are refreshed here; Basis is synced only when
        /// a different extent is assigned.
        /// </summary>
        protected override void CurrentExtent_Changed(object sender, EventArgs e)
        {
            base.CurrentExtent_Changed(sender, e);
            if (TypedExtent != null)
            {
                _comboSpecie2Loading = true;
                LoadSpecies(_comboExtentSpecie2, TypedExtent.SecondSpeciesAvailable, SelectionType.None);
                _comboExtentSpecie2.SelectedItem = TypedExtent.Species2;
                _comboSpecie2Loading = false;
            }
            else
            {
                _comboExtentSpecie2.Items.Clear();
            }
        }

        private void _comboExtentSpecie2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only user-made selections get past this check, because both reload paths set the
            // flag first.
            if (!_comboSpecie2Loading && TypedExtent != null)
            {
                TypedExtent.Species2 = (Species) _comboExtentSpecie2.SelectedItem;
            }
        }

        private void _comboBasis_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TypedExtent != null && _comboBasis.SelectedItem is Basis) {
                TypedExtent.Basis = (Basis) _comboBasis.SelectedItem;
            }
        }
    }
}
