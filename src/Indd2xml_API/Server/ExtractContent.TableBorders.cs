/*
 * Writes the four border sides of an InDesign table as attributes on the XML element being
 * written, giving one stroke type and one weight for each side.
 */
using InDesignServer;
using Indd2xml_PlugIn;
using System;
using System.Xml;

namespace Indd2xml_API.Server
{
    public partial class ExtractContent
    {
        /// <summary>
        /// Call this while an element's start tag is still open, before any content or child
        /// element is written, because XmlWriter accepts attributes only at that point.
        /// </summary>
        private void AddBorderTableInformations(XmlWriter xmlWriter, Table table)
        {
            // A side with no stroke type gets the literal text "null" rather than a missing
            // attribute.
            xmlWriter.WriteAttributeString("borderTopType", (table.TopBorderStrokeType != null ? table.TopBorderStrokeType.Name : "null"));
            // For a fractional weight, Convert.ToInt32 rounds to the nearest integer and sends
            // halves to the even neighbour, so 2.5 becomes 2 and 1.5 becomes 2.
            xmlWriter.WriteAttributeString("borderTopWeight", Convert.ToInt32(table.TopBorderStrokeWeight).ToString());
            xmlWriter.WriteAttributeString("borderLeftType", (table.LeftBorderStrokeType != null ? table.LeftBorderStrokeType.Name : "null"));
            xmlWriter.WriteAttributeString("borderLeftWeight", Convert.ToInt32(table.LeftBorderStrokeWeight).ToString());
            xmlWriter.WriteAttributeString("borderBottomType", (table.BottomBorderStrokeType != null ? table.BottomBorderStrokeType.Name : "null"));
            xmlWriter.WriteAttributeString("borderBottomWeight", Convert.ToInt32(table.BottomBorderStrokeWeight).ToString());
            xmlWriter.WriteAttributeString("borderRightType", (table.RightBorderStrokeType != null ? table.RightBorderStrokeType.Name : "null"));
            xmlWriter.WriteAttributeString("borderRightWeight", Convert.ToInt32(table.RightBorderStrokeWeight).ToString());
        }
    }
}
