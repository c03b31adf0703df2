// Stand-in of Java.Lang.Object: the base of every Java peer (contexts, listeners, bindings).
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
