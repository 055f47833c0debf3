/*
 * Wraps a StringHandler in a MarshalByRefObject and returns its DoInvoke, so the returned delegate
 * targets an object that .NET remoting passes by reference.
 */
using System;

namespace Reaction_Editor
{
    public class StringShim : MarshalByRefObject
    {
        private event StringHandler Target;

        private StringShim(StringHandler callback)
        {
            this.Target += callback;
        }

        private void DoInvoke(string dir, string[] args)
        {
            Target(dir, args);
        }

        public static StringHandler Create(StringHandler target)
        {
            return new StringShim(target).DoInvoke;
        }
    }
}
