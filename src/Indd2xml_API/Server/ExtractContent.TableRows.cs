/*
 * Writes each row of an InDesign table as a "tr" element holding one "td" element per cell, with
 * size, alignment, fill colour and span attributes. Cell borders and cell text are written by
 * other methods of this partial class.
 */
namespace Indd2xml_API.Server
{
  using System;
  using System.Xml;

  using InDesignServer;
  using Microsoft.Win32;

  using IXVEZO_Library.Server;
  using NLog;

  public partial class ExtractContent
  {
    private void AddXmlTable(XmlWriter xmlWriter, InDesignServer.Table table, string storyId)
    {
      InDesignServer.Rows rows = table.Rows;
      int rowCount = table.Rows.Count;
      // InDesign collections are indexed from 1, so the loop runs from 1 to Count inclusive.
      for (int rowIndex = 1; rowIndex <= rowCount; rowIndex++)
      {
        InDesignServer.Row row = rows[rowIndex];
        xmlWriter.WriteStartElement("tr");
        // Convert.ToInt32 rounds to the nearest even integer, so a height of 12.5 becomes 12 and
        // 13.5 becomes 14.
        xmlWriter.WriteAttributeString("height", Convert.ToInt32(row.Height).ToString());
        xmlWriter.WriteAttributeString("verticalJustification", row.VerticalJustification.ToString());
        InDesignServer.Cells cells = row.Cells;
        int cellCount = cells.Count;
        for (int cellIndex = 1; cellIndex <= cellCount; cellIndex++)
        {
          InDesignServer.Cell cell = cells[cellIndex];
          xmlWriter.WriteStartElement("td");
          // All attributes must be written before the paragraph content below, because XmlWriter
          // rejects attributes once child content has started.
          AddBorderCellInformations(xmlWriter, cell);
          xmlWriter.WriteAttributeString("width", Convert.ToInt32(cell.Width).ToString());
          xmlWriter.WriteAttributeString("verticalJustification", cell.VerticalJustification.ToString());
          // A fill swatch named "None" means no background, so both colour attributes are left
          // out.
          if (!cell.FillColor.Name.Equals("None"))
          {
            xmlWriter.WriteAttributeString("backColorName", cell.FillColor.Name);
            xmlWriter.WriteAttributeString("backColor", IXVEZO_Library.Server.InddManager.GetHexaColorFromSwatch(cell.FillColor));
          }
          // A span of 1 is left out, so readers should treat a missing span as 1.
          if (cell.RowSpan > 1)
          {
            xmlWriter.WriteAttributeString("rowSpan", cell.RowSpan.ToString());
          }
          if (cell.ColumnSpan > 1)
          {
            xmlWriter.WriteAttributeString("colSpan", cell.ColumnSpan.ToString());
          }
          AddParagraphContents(xmlWriter, cell, storyId, true, null);
          xmlWriter.WriteEndElement();
        }
        xmlWriter.WriteEndElement();
      }
    }
  }
}
