/*
 * Shows log messages as rows in a WinForms ListView, each with a source name, the message text and
 * an image key chosen by message type. A message with no explicit source takes the one on top of a
 * stack that SetSource pushes and RemoveSource pops, so those calls must come in pairs. Each row
 * keeps its source in Tag, so a double-click or DoDoubleClick runs that source's callback, while
 * Copy puts the selected rows' text on the clipboard.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Reaction_Editor
{
    public class ListLog : ILog
    {
        private readonly ListView _listView1;
        private bool _active = true;

        public ListLog(ListView lv)
        {
            _listView1 = lv;
            _listView1.DoubleClick += ListView1DoubleClick;
            _listView1.SmallImageList = Program.Images;
        }

        private void AddMessage(string msg, MessageType msgType, MessageSource src)
        {
            // While Active is false, messages are dropped rather than queued.
            if (!_active)
            {
                //we are not on top
                return;
            }
            // Any other message type leaves the image key empty.
            string msgTypeString = "";
            switch (msgType)
            {
                case MessageType.Error:
                    msgTypeString = "Error";
                    break;
                case MessageType.Note:
                    msgTypeString = "Info";
                    break;
                case MessageType.Warning:
                    msgTypeString = "Warning";
                    break;
            }

            // A null source shows as "Global" and leaves Tag null, so double-clicking that row
            // does nothing.
            string sourceName = "Global";
            if (src != null)
            {
                sourceName = src.Source;
            }

            ListViewItem lvi = new ListViewItem(new[] { sourceName, msg }, msgTypeString) { Tag = src };
            _listView1.Items.Add(lvi);

            // Scrolls so the newest row is in view.
            _listView1.EnsureVisible(lvi.Index);
        }

        public void Message(string msg, MessageType msgType, MessageSource src)
        {
            AddMessage(msg, msgType, src);
        }

        private readonly Stack<MessageSource> _sourceStack = new Stack<MessageSource>();

        public void Message(string msg, MessageType msgType)
        {
            MessageSource src = null;
            if (_sourceStack.Count!=0)
            {
                src = _sourceStack.Peek();
            }
            AddMessage(msg, msgType, src);
        }

        public void SetSource(MessageSource src)
        {
            _sourceStack.Push(src);
        }

        public void RemoveSource()
        {
            // Each call must follow a SetSource, since Pop on an empty stack throws.
            _sourceStack.Pop();
        }

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public void DoDoubleClick()
        {
            ListView1DoubleClick(this, new System.EventArgs());
        }

        public void Copy()
        {
            StringBuilder log = new StringBuilder();
            foreach (var item in _listView1.SelectedItems.Cast<ListViewItem>())
            {
                // Joins the subitem texts with ": ", so "Global" and "Saved" become "Global:
                // Saved".
                log.AppendLine(item.SubItems.Cast<ListViewItem.ListViewSubItem>().Aggregate("", (running, cur) => (string.IsNullOrEmpty((running))?"":running + ": ") + cur.Text));
            }
            // With nothing selected, the clipboard is left untouched.
            if (log.Length != 0)
                Clipboard.SetText(log.ToString());
        }

        private void ListView1DoubleClick(object sender, System.EventArgs e)
        {
            // Only the first selected row is used.
            if (_listView1.SelectedItems.Count != 0 && _listView1.SelectedItems[0].Tag != null)
            {
                var src = (MessageSource)_listView1.SelectedItems[0].Tag;
                src.DoCallback();
            }
        }
    }
}
