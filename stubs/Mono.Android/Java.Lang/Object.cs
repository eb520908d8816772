// Stand-in for Java.Lang.Object and Java.Lang.Exception: the base of the platform's objects and errors.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Exception : System.Exception
    {
    }
}
