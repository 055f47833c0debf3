using System;

namespace Reaction_Editor
{
    /// <summary>
    /// Names the extent types an extent class holds, so that choosing one of them makes the
    /// reaction's extent an instance of that class. Subclasses hold their own types only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ExtentHolderAttribute : Attribute
    {
        public ExtentHolderAttribute(params ExtentTypes[] types)
        {
            Types = types;
        }

        public ExtentTypes[] Types { get; private set; }
    }
}
