/*
 * Writes InDesign content into XML: AddCharacters writes a characters element named by its
 * character style, and AddTable converts the table with ExportTable, then passes that string and
 * the story, paragraph, spread, frame and page position to ExportTableToXml.
 */
using InDesignServer;
using NLog;
using System.Xml;
using System.Xml.Serialization;

namespace Indd2xml_API.Server
{
	public partial class ExtractContent
	{
		private void AddCharacters(XmlWriter xmlWriter, CharacterStyle characterStyle, CFont font)
		{
			xmlWriter.WriteStartElement("characters");
			xmlWriter.WriteAttributeString("charStyle", characterStyle.Name);
			// Called before WriteEndElement, so whatever it writes belongs to this characters
			// element.
			WriteFontAttributes(xmlWriter, font);
			xmlWriter.WriteEndElement();
		}

		private void AddTable(XmlWriter xmlWriter, Table table, Character character, TextStyleRange style, string storyId, int indexPara, string spreadId, string textFrameId, int page)
		{
			string exportTable = ExportTable(table, character);
			ExportTableToXml(xmlWriter, table, style, storyId, indexPara, exportTable, spreadId, textFrameId, page);
		}
	}
}
