using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Reaction_Editor
{
    /// <summary>
    /// Base of every entry of a reaction block that is shown as one line of a list: source and
    /// sink lists and heat exchange. Each entry owns a list item, made from the texts its
    /// constructor is given, so UpdateStatus can always write to it.
    /// </summary>
    public abstract class Reaction
    {
        private string _comment;
        private bool _enabled = true;

        protected Reaction(string[] texts)
        {
            LVI = new ListViewItem(texts);
        }

        public ListViewItem LVI { get; set; }

        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value) return;
                _comment = value;
                FireChanged();
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                FireChanged();
            }
        }

        public bool HasChanged { get; set; }
        public int ReactionNumber { get; set; }
        public int OriginalReactionNumber { get; set; }
        /// <summary>
        /// The match the entry was read from, and so the state Revert returns to.
        /// </summary>
        public Match OriginalMatch { get; set; }

        public event EventHandler NowChanged;

        protected void FireChanged()
        {
            HasChanged = true;
            NowChanged?.Invoke(this, new EventArgs());
        }

        public virtual void UpdateStatus(object sender, EventArgs e)
        {
            LVI.Text = ReactionNumber.ToString();
        }

        protected virtual RxnStatuses Status => RxnStatuses.OK;

        public abstract Reaction RevertReaction { get; }
        public abstract void Revert();
        public abstract void Backup();

        protected static string DoubleToString(double d) => ReactionExtent.DoubleToString(d);
    }
}
