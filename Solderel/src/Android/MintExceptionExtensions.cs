using System;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// ex.MintException(class, method): reports a caught exception as Comman.MintException does.
    /// </summary>
    public static class MintExceptionExtensions
    {
        public static void MintException(this Exception ex, string className, string methodName)
        {
            Comman.MintException(className, methodName, ex);
        }
    }
}
