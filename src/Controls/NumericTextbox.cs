using System.Windows.Forms;

namespace Reaction_Editor.Controls
{
    /// <summary>
    /// A text box that takes only what can be part of a number: digits, sign, decimal point,
    /// exponent and percent. Control keys such as backspace still pass.
    /// </summary>
    public class NumericTextbox : TextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && "+-.,eE%".IndexOf(e.KeyChar) < 0)
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }
}
