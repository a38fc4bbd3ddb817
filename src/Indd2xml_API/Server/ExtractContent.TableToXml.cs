/*
 * Writes one InDesign table as a "table" XML element. Its attributes come from the table, the
 * calling story, frame and page, and the text style range holding the table. Border data and the
 * table body are then written into the element by helper methods. The element is closed only after
 * they run.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using InDesignServer;


namespace Indd2xml_API.Server
{
    /// <summary>
    ///     Extracter le contenu d'un document INDD et le transforme en fichier XML
    /// </summary>
    public partial class ExtractContent
    {
        private void ExportTableToXml(XmlWriter xmlWriter, Table table, TextStyleRange style, string storyId,
            int indexPara, string fileName, string spreadId, string textFrameId, int page)
        {
            xmlWriter.WriteStartElement("table");
            xmlWriter.WriteAttributeString("id", table.Id.ToString());
            // Reading the index can throw. The attribute is then written as the string "null", so
            // it is always present.
            try
            {
                xmlWriter.WriteAttributeString("index", table.Index.ToString());
            }
            catch (Exception)
            {
                xmlWriter.WriteAttributeString("index", "null");
            }
            xmlWriter.WriteAttributeString("storyId", storyId);
            xmlWriter.WriteAttributeString("spreadId", spreadId);
            xmlWriter.WriteAttributeString("textFrameId", textFrameId);
            xmlWriter.WriteAttributeString("indexPara", indexPara.ToString());
            xmlWriter.WriteAttributeString("width", Convert.ToInt32(table.Width).ToString());
            xmlWriter.WriteAttributeString("height", Convert.ToInt32(table.Height).ToString());
            xmlWriter.WriteAttributeString("page", page.ToString());
            AddBorderTableInformations(xmlWriter, table);
            double baseline;
            try
            {
                baseline = style.Baseline;
            }
            catch (Exception)
            {
                // When the baseline cannot be read, top becomes the negative table height.
                baseline = 0;
            }
            // The table sits above its anchor baseline. For example, baseline 500 and height 120
            // give top 380 and bottom 500.
            xmlWriter.WriteAttributeString("top", Convert.ToInt32(baseline - table.Height).ToString());
            xmlWriter.WriteAttributeString("bottom", Convert.ToInt32(baseline).ToString());
            // This read has no fallback, so an exception here leaves the element open.
            double horizontalOff = style.HorizontalOffset;
            xmlWriter.WriteAttributeString("left", Convert.ToInt32(horizontalOff).ToString());
            xmlWriter.WriteAttributeString("right", Convert.ToInt32(horizontalOff + table.Width).ToString());
            if (!string.IsNullOrEmpty(fileName))
                xmlWriter.WriteAttributeString("exportSrc", fileName);
            // Child content must come after all attributes, because XmlWriter rejects attributes
            // once content has started.
            AddXmlTable(xmlWriter, table, storyId);
            xmlWriter.WriteEndElement();
        }
    }
}
