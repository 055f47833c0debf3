/*
 * Has no logic beyond its designer layout; all other behaviour is inherited from CtrlExtentBase.
 */
using System.Windows.Forms;

namespace Reaction_Editor.Controls
{
    public partial class CtrlExtentFractionReacted : CtrlExtentBase
    {
        public CtrlExtentFractionReacted()
        {
            InitializeComponent();
        }
    }
}
