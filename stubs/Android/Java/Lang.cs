// Stand-in for Java.Lang: Java.Lang.Object, the base of the bound Java classes (disposable, as the head's
// `using (File ...)` needs).
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}
