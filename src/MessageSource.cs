using System;

namespace Reaction_Editor
{
    /// <summary>
    /// Names where a logged message came from. Whoever creates the source may set a callback,
    /// which the log runs when the message is double-clicked.
    /// </summary>
    public class MessageSource
    {
        public MessageSource(string source)
        {
            Source = source;
        }

        public string Source { get; private set; }

        public Action Callback { get; set; }

        public void DoCallback()
        {
            Callback?.Invoke();
        }
    }
}
