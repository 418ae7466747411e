/*
 * An Exception that carries only a message, with no inner exception.
 */
using System;

namespace LicenseClientCS.Local
{
    public class LicenseScriptException : Exception
    {
        public LicenseScriptException(string message) : base(message)
        {
        }
    }
}
