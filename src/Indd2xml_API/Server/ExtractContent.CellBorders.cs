/*
 * Writes a table cell's four border edges as attributes on the writer's open element, in the order
 * top, left, bottom, right, with a type and then a weight for each. A missing stroke type is
 * written as the text "null" and a failed weight as "0", so every call adds all eight attributes.
 */
using System;
using System.Xml;

using NLog;

namespace Indd2xml_API.Server
{
    public partial class ExtractContent {
        /// <summary>
        /// Call only after a start element is written and before its content, since XmlWriter
        /// accepts attributes only there.
        /// </summary>
        private void AddBorderCellInformations(XmlWriter xmlWriter, InDesignServer.Cell cell) {
            xmlWriter.WriteAttributeString ("borderTopType", cell.TopEdgeStrokeType != null ? cell.TopEdgeStrokeType.Name : "null");
            try {
                // Any exception from reading or converting the weight drops to the catch.
                xmlWriter.WriteAttributeString("borderTopWeight", Convert.ToInt32 (cell.TopEdgeStrokeWeight).ToString ());
            }
            catch {
                // The fallback keeps the attribute present, so readers never find it absent.
                xmlWriter.WriteAttributeString ("borderTopWeight", "0");
            }
            xmlWriter.WriteAttributeString ("borderLeftType", cell.LeftEdgeStrokeType != null ? cell.LeftEdgeStrokeType.Name : "null");
            try {
                xmlWriter.WriteAttributeString("borderLeftWeight", Convert.ToInt32 (cell.LeftEdgeStrokeWeight).ToString ());
            }
            catch {
                xmlWriter.WriteAttributeString ("borderLeftWeight", "0");
            }
            xmlWriter.WriteAttributeString ("borderBottomType", cell.BottomEdgeStrokeType != null ? cell.BottomEdgeStrokeType.Name : "null");
            try {
                xmlWriter.WriteAttributeString("borderBottomWeight", Convert.ToInt32 (cell.BottomEdgeStrokeWeight).ToString ());
            }
            catch {
                xmlWriter.WriteAttributeString ("borderBottomWeight", "0");
            }
            xmlWriter.WriteAttributeString ("borderRightType", cell.RightEdgeStrokeType != null ? cell.RightEdgeStrokeType.Name : "null");
            try {
                xmlWriter.WriteAttributeString("borderRightWeight", Convert.ToInt32 (cell.RightEdgeStrokeWeight).ToString ());
            }
            catch {
                xmlWriter.WriteAttributeString ("borderRightWeight", "0");
            }
        }
    }
}
