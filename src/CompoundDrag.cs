/*
 * Holds the source control, the start index and the owning reaction form for a drag of compounds.
 */
namespace Reaction_Editor
{
    using System.Windows.Forms;

    public class CompoundDrag
    {
        public Control Control;
        public int StartIndex;
        public FrmReaction FrmReaction;

        public CompoundDrag(Control control, int startIndex, FrmReaction frmReaction)
        {
            Control = control;
            StartIndex = startIndex;
            FrmReaction = frmReaction;
        }
    }
}
