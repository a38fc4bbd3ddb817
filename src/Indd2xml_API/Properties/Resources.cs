using System.IO;

namespace Indd2xml_API.Properties
{
    internal static class Resources
    {
        /// <summary>
        /// The stylesheet that orders the basic XML, Properties/sort.xslt embedded in the assembly.
        /// </summary>
        internal static string sort
        {
            get
            {
                using (var reader = new StreamReader(typeof(Resources).Assembly.GetManifestResourceStream("Indd2xml_API.Properties.sort.xslt")))
                    return reader.ReadToEnd();
            }
        }
    }
}
