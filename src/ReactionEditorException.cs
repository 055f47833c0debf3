using System;

namespace Reaction_Editor
{
    /// <summary>
    /// Raised for input the editor cannot read, such as an unknown species or extent.
    /// </summary>
    public class ReactionEditorException : Exception
    {
        public ReactionEditorException(string message) : base(message) { }
    }
}
