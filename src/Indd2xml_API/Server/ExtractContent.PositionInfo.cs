/*
 * Writes the layout position of one InDesign page item as attributes on the element the caller has
 * already opened in the XmlWriter. It reads the item's geometric bounds, which the code indexes as
 * top, left, bottom, right, and rounds each value to an integer. It then adds transform values,
 * page and spread identity, and a column index from helper methods of the partial class. Items
 * whose label passes the melody check also get fields parsed from JSON held in that label.
 */
namespace Indd2xml_API.Server
{
    using IXVEZO_Library.Server;
    using InDesignServer;
    using Indd2xml_PlugIn.Server;
    using System;
    using System.Xml;

    public partial class ExtractContent
    {
        // Methods
        private void AddPositionInfo(XmlWriter xmlWriter, dynamic item)
        {
            // Only text frames get topText, an estimate of where their visible text begins as
            // opposed to where the frame itself begins.
            double topText;
            xmlWriter.WriteAttributeString("id", item.Id.ToString());
            xmlWriter.WriteAttributeString("index", item.Index.ToString());
            dynamic geometricBounds = item.GeometricBounds;
            xmlWriter.WriteAttributeString("left", Convert.ToInt32(geometricBounds[1]).ToString());
            if (item is TextFrame)
            {
                if (item.Lines.Count > 0)
                {
                    // Index 1 is used as the first line, as InDesign scripting collections are
                    // 1-based.
                    dynamic firstLine = item.Lines[1];
                    try
                    {
                        // The top of the first line's glyphs is its baseline minus its ascent. For
                        // example, a baseline of 120.5 and an ascent of 8.5 give 112. If reading
                        // either property throws, the frame top is used instead.
                        topText = firstLine.EndBaseline - firstLine.Ascent;
                    }
                    catch
                    {
                        topText = (double)geometricBounds[0];
                    }
                }
                else
                {
                    // A frame with no lines falls back to the frame top.
                    topText = (double)geometricBounds[0];
                }
                // Convert.ToInt32 rounds halves to even, so 112.5 is written as 112.
                xmlWriter.WriteAttributeString("topText", Convert.ToInt32(topText).ToString());
            }
            xmlWriter.WriteAttributeString("top", Convert.ToInt32(geometricBounds[0]).ToString());
            xmlWriter.WriteAttributeString("right", Convert.ToInt32(geometricBounds[3]).ToString());
            xmlWriter.WriteAttributeString("bottom", Convert.ToInt32(geometricBounds[2]).ToString());
            xmlWriter.WriteAttributeString("absoluteHorizontalScale", Convert.ToInt32(item.AbsoluteHorizontalScale).ToString());
            xmlWriter.WriteAttributeString("absoluteRotationAngle", Convert.ToInt32(item.AbsoluteRotationAngle).ToString());
            xmlWriter.WriteAttributeString("absoluteShearAngle", Convert.ToInt32(item.AbsoluteShearAngle).ToString());
            xmlWriter.WriteAttributeString("absoluteVerticalScale", Convert.ToInt32(item.AbsoluteVerticalScale).ToString());
            Page page = item.ParentPage;
            xmlWriter.WriteAttributeString("pageId", page.Id.ToString());
            xmlWriter.WriteAttributeString("pageIndex", this.GetPageIndex(item).ToString());
            xmlWriter.WriteAttributeString("page", this.GetPageNumber(item).ToString());
            // The page's Parent supplies both the spread id and the spread index.
            xmlWriter.WriteAttributeString("spreadId", page.Parent.Id.ToString());
            xmlWriter.WriteAttributeString("spreadIndex", page.Parent.Index.ToString());
            // The column is chosen from the item's left edge within the page.
            xmlWriter.WriteAttributeString("columnIndex", this.GetColumnIndex(page, geometricBounds[1]).ToString());
            if (InddManager.IsMelodyItem(item.Label))
            {
                dynamic jsonString = InddManager.GetJsonString(item.Label);
                EmbededInformation embededInformation = JsonHelper.JsonDeserialize<EmbededInformation>(jsonString);
                xmlWriter.WriteAttributeString("objectId", embededInformation.ObjectId.ToString());
                xmlWriter.WriteAttributeString("objectName", embededInformation.ObjectName);
                xmlWriter.WriteAttributeString("melodyPhotoId", embededInformation.MelodyPhotoId.ToString());
                xmlWriter.WriteAttributeString("melodyPhotoReference", embededInformation.MelodyPhotoReference);
                // The attached attributes are left out entirely when empty, rather than written as
                // empty strings.
                if (!string.IsNullOrEmpty(embededInformation.AttachToImage))
                {
                    xmlWriter.WriteAttributeString("attachedToImage", embededInformation.AttachToImage);
                }
                if (!string.IsNullOrEmpty(embededInformation.AttachToTable))
                {
                    xmlWriter.WriteAttributeString("attachedToTable", embededInformation.AttachToTable);
                }
            }
        }

    }
}
