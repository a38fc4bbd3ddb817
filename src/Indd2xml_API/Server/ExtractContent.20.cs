namespace Indd2xml_API.Server
{
    /// <summary>
    /// Provides methods to extract the content from InDesign documents.
    /// </summary>
    public partial class ExtractContent
    {
    }
}
