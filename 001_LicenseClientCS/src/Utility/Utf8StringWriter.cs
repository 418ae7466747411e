using System.IO;
using System.Text;

namespace Utility
{
    /// <summary>
    /// A StringWriter that reports UTF-8, so an XML document saved through it declares utf-8.
    /// </summary>
    class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
