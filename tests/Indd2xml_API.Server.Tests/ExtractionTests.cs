/*
 * Checks the extraction step that writes an opened layout as basic XML. The output has pagination
 * by spread and page, then under frames each story with its text frames, paragraphs and character
 * runs, and each image. Each test builds a document from inline markup in a TestFolder, opens it,
 * calls Extract or CreateBasicXml and reads the result with XPath. Several tests change a user
 * preference between two opens of one file, and one passes a plug-in that can refuse visuals.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace Indd2xml_API.Server.Tests
{
    public class ExtractionTests
    {
        /// <summary>
        /// Joins the text of every descendant contents element in document order; gives an empty
        /// string when there is none.
        /// </summary>
        private static string Contents(XmlNode node) => string.Concat(node.SelectNodes(".//contents").Cast<XmlNode>().Select(c => c.InnerText));

        [Fact]
        public void CreateBasicXmlWritesPagesStoriesParagraphsImagesAndTables()
        {
            // Story s threads two frames on two spreads. The first frame is only 50 high, so the
            // long second paragraph runs on into the frame on page 2.
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document(@"
  <spread><page><textFrame bounds='50,36,100,300' story='s'/></page></spread>
  <spread><page>
    <textFrame bounds='50,36,400,300' story='s'/>
    <rectangle bounds='450,36,600,300' image='photo.jpg'/>
  </page></spread>
  <story name='s'>
    <p style='Titre'>Un titre</p>
    <p style='Texte'>Un texte <r charStyle='Gras'>gras</r> assez long pour passer du premier cadre au second cadre, qui est sur la page suivante, avec encore une ligne de plus.</p>
    <p style='Texte'><table columns='60,80'><row height='20'><cell fill='Ciel'>A</cell><cell>B</cell></row></table></p>
  </story>")))
            {
                XmlDocument xml = t.Extract(indd);

                // Pages are numbered across spreads, 1 then 2.
                Assert.Equal(new[] { "1", "2" }, xml.SelectNodes("/document/pagination/spread/page/@page").Cast<XmlNode>().Select(a => a.Value));
                XmlNode story = xml.SelectSingleNode("/document/frames/story");
                // The threaded story is written once. Its page is taken from its first frame, and
                // both frames are listed under it.
                Assert.Single(xml.SelectNodes("//story"));
                Assert.Equal("1", story.Attributes["page"].Value);
                Assert.Equal(2, story.SelectNodes("textFrame").Count);
                XmlNodeList paragraphs = story.SelectNodes("paragraph");
                Assert.Equal("Titre", paragraphs[0].Attributes["paraStyle"].Value);
                Assert.Equal("Un titre", Contents(paragraphs[0]));
                // A run with its own character style becomes a separate characters element.
                Assert.Equal("gras", paragraphs[1].SelectSingleNode("characters[@charStyle='Gras']/contents").InnerText);
                // The test expects a '-' in the textFrameId of the paragraph that crosses from one
                // frame to the next.
                Assert.Contains("-", paragraphs[1].Attributes["textFrameId"].Value);
                // The table sits under a characters element of its paragraph, with cells as tr/td
                // in row order.
                XmlNode table = paragraphs[2].SelectSingleNode("characters/table");
                Assert.Equal(new[] { "A", "B" }, table.SelectNodes("tr/td").Cast<XmlNode>().Select(Contents));
                // The Ciel fill is written as a hexadecimal colour, the same value the swatch test
                // expects for Ciel text.
                Assert.Equal("#3366FF", table.SelectSingleNode("tr/td").Attributes["backColor"].Value);
                XmlNode image = xml.SelectSingleNode("/document/frames/image");
                Assert.Equal("photo.jpg", image.Attributes["src"].Value);
                // src keeps the file name and pathSrc the full path in the test folder. page is
                // the page of the rectangle, 2.
                Assert.Equal(t.File("photo.jpg"), image.Attributes["pathSrc"].Value);
                Assert.Equal("2", image.Attributes["page"].Value);
            }
        }

        [Fact]
        public void NestedStylesEndAtTheirDelimiters()
        {
            using (var t = new TestFolder())
            {
                string file = t.Document(@"
  <paraStyle name='Chaine' size='10'><nested charStyle='Gras' delimiter=':' repetition='1' inclusive='true'/></paraStyle>
  <paraStyle name='Compte' size='10'><nested charStyle='Gras' delimiter='AnyCharacter' repetition='3' inclusive='true'/></paraStyle>
  <paraStyle name='Marque' size='10'><nested charStyle='Gras' delimiter='EndNestedStyle' repetition='1'/></paraStyle>
  <charStyle name='Ital' fontStyle='Italic'/>
  <paraStyle name='Suite' size='10'>
    <nested charStyle='Gras' delimiter=':' repetition='1' inclusive='true'/>
    <nested charStyle='Ital' delimiter='AnyCharacter' repetition='4' inclusive='true'/>
  </paraStyle>
  <paraStyle name='Mot' size='10'><nested charStyle='Gras' delimiter='AnyWord' repetition='1' inclusive='true'/></paraStyle>
  <paraStyle name='Avant' size='10'><nested charStyle='Gras' delimiter=':' repetition='1' inclusive='false'/></paraStyle>
  <paraStyle name='Repete' size='10'>
    <nested charStyle='Gras' delimiter='Sentence' repetition='1'/>
    <nested charStyle='Ital' delimiter='Repeat' repetition='1'/>
  </paraStyle>
  <spread><page><textFrame bounds='50,36,400,500' story='s'/></page></spread>
  <story name='s'>
    <p style='Chaine'>Brest: la suite</p>
    <p style='Compte'>Abcdef</p>
    <p style='Marque'>Avant<special name='EndNestedStyle'/>apres</p>
    <p style='Suite'>Brest: la suite</p>
    <p style='Mot'>Bonjour</p>
    <p style='Avant'>:suite</p>
    <p style='Repete'>Une phrase. Deux</p>
  </story>");
                using (var indd = t.Open(file))
                {
                    // Paragraphs come back in story order, so indexes 0 to 6 follow the seven p
                    // elements.
                    XmlNodeList paragraphs = t.Extract(indd).SelectNodes("//paragraph");

                    // Chaine: the inclusive ':' delimiter ends Gras after the colon, at 'Brest:'.
                    // The rest keeps the plain run.
                    Assert.Equal("Brest:", Contents(paragraphs[0].SelectSingleNode("characters[@charStyle='Gras']")));
                    Assert.Equal(" la suite", Contents(paragraphs[0].SelectSingleNode("characters[not(@charStyle='Gras')]")));
                    // Compte: three of AnyCharacter cover 'Abc' of 'Abcdef'.
                    Assert.Equal("Abc", Contents(paragraphs[1].SelectSingleNode("characters[@charStyle='Gras']")));
                    // Marque: the EndNestedStyle special character stops Gras at 'Avant'.
                    Assert.Equal("Avant", Contents(paragraphs[2].SelectSingleNode("characters[@charStyle='Gras']")));
                    // A count that starts after an earlier style, a single word, a style that ends
                    // before its first character, and a repeat of a style that covers nothing.
                    Assert.Equal(" la ", Contents(paragraphs[3].SelectSingleNode("characters[@charStyle='Ital']")));
                    // Suite: Ital counts four characters after 'Brest:' (space, l, a, space), so
                    // 'suite' is back to [None].
                    Assert.Equal("[None]", paragraphs[3].SelectSingleNode("characters[contents='suite']/@charStyle").Value);
                    // Mot: one AnyWord ends Gras after 'Bonjour'.
                    Assert.Equal("Bonjour", Contents(paragraphs[4].SelectSingleNode("characters[@charStyle='Gras']")));
                    // Avant: the colon is the first character and the delimiter is not inclusive,
                    // so no run carries Gras. The text still keeps the colon.
                    Assert.Null(paragraphs[5].SelectSingleNode("characters[@charStyle='Gras']"));
                    Assert.Equal(":suite", Contents(paragraphs[5]));
                    // Repete: only the paragraph's full text is checked here.
                    Assert.Equal("Une phrase. Deux", Contents(paragraphs[6]));
                }
            }
        }

        [Fact]
        public void SpecialCharactersAreElementsOnlyWhenChecked()
        {
            using (var t = new TestFolder())
            {
                string file = t.Document(@"
  <spread><page><textFrame bounds='50,36,400,500' story='s'/></page></spread>
  <story name='s'><p style='Texte'>Avant<special name='EmDash'/>apres</p></story>");
                using (var indd = t.Open(file))
                {
                    // Before the preference changes, the em dash becomes an idEmDash element and
                    // adds no character to the contents text.
                    XmlNode characters = t.Extract(indd).SelectSingleNode("//characters");
                    Assert.NotNull(characters.SelectSingleNode("idEmDash"));
                    Assert.Equal("Avantapres", Contents(characters));
                }

                // The preference is changed between two opens of the same file, so only the second
                // extraction runs without the check.
                t.Preferences.UserPreferences.CheckSpecialChar = false;
                using (var indd = t.Open(file))
                {
                    XmlNode characters = t.Extract(indd).SelectSingleNode("//characters");
                    Assert.Null(characters.SelectSingleNode("idEmDash"));
                    // Without the check the em dash shows up in the text as a space.
                    Assert.Equal("Avant apres", Contents(characters));
                }
            }
        }

        [Fact]
        public void AnchoredImagesAndTablesSitInTheirRuns()
        {
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document(@"
  <spread><page><textFrame bounds='50,36,400,500' story='s'/></page></spread>
  <story name='s'>
    <p style='Texte'>Voici <image src='but.jpg' width='80' height='60'/> puis <table columns='60'><row><cell>A</cell></row></table> fin</p>
  </story>")))
            {
                XmlDocument xml = t.Extract(indd);

                // The anchored image is found twice. The run where it sits carries an imageId, and
                // an image under frames carries the same imageId plus its story's id.
                XmlNode anchor = xml.SelectSingleNode("//characters[@imageId]");
                XmlNode image = xml.SelectSingleNode("/document/frames/image[@storyId]");
                Assert.Equal(anchor.Attributes["imageId"].Value, image.Attributes["imageId"].Value);
                Assert.Equal(xml.SelectSingleNode("//story/@id").Value, image.Attributes["storyId"].Value);
                Assert.Equal("but.jpg", image.Attributes["src"].Value);
                // An inline table stays in its run, whose tableId equals the table's own id.
                XmlNode table = xml.SelectSingleNode("//characters[@tableId]/table");
                Assert.Equal(table.Attributes["id"].Value, table.ParentNode.Attributes["tableId"].Value);
                Assert.Equal("A", Contents(table));
            }
        }

        [Fact]
        public void MasterItemsAreExtractedOnlyWhenAsked()
        {
            using (var t = new TestFolder())
            {
                string file = t.Document(@"
  <master name='A-Maquette'><page><textFrame bounds='10,36,30,300' story='folio'/></page></master>
  <spread><page master='A-Maquette'><textFrame bounds='50,36,400,500' story='s'/></page></spread>
  <story name='folio'><p style='Texte'>Folio</p></story>
  <story name='s'><p style='Texte'>Texte</p></story>");
                // By default the folio story on the master page is left out, leaving one story.
                using (var indd = t.Open(file))
                    Assert.Single(t.Extract(indd).SelectNodes("//story"));

                // With ExportMasterInformation set, the master's story is written as well, two in
                // all.
                t.Preferences.UserPreferences.ExportMasterInformation = true;
                using (var indd = t.Open(file))
                {
                    XmlDocument xml = t.Extract(indd);
                    Assert.Equal(2, xml.SelectNodes("//story").Count);
                    Assert.Equal("Folio", Contents(xml.SelectSingleNode("//story[paragraph/characters/contents='Folio']")));
                }
            }
        }

        [Fact]
        public void ThumbnailsAreWrittenForCreateThumbnail()
        {
            using (var t = new TestFolder())
            {
                // ExportFolder points at the test folder, with thumbnails and cropped thumbnails
                // on and JPG as the format.
                var user = t.Preferences.UserPreferences;
                user.ExportFolder = t.Path;
                user.CreateThumbnail = true;
                user.CroppedThumbnail = true;
                user.ExportFormat = (int)Preferences.ExportFormat.ExportFormat_JPG;
                using (var indd = t.Open(t.Document("<spread><page><rectangle bounds='50,36,150,136' image='photo.jpg'/></page></spread>")))
                {
                    XmlNode image = t.Extract(indd).SelectSingleNode("//image");

                    // exportSrc is a path without extension under document.xml_files in the export
                    // folder. The test appends .jpg and _C.jpg to find the two files.
                    string exported = image.Attributes["exportSrc"].Value;
                    Assert.StartsWith(Path.Combine(t.Path, "document.xml_files"), exported);
                    Assert.True(File.Exists(exported + ".jpg"));
                    Assert.True(File.Exists(exported + "_C.jpg"));
                    byte[] jpeg = File.ReadAllBytes(exported + ".jpg");
                    // FF D8 is the JPEG start-of-image marker, so the file holds real JPEG data
                    // rather than only carrying the name.
                    Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
                }
            }
        }

        [Fact]
        public void AMissingOrUnsetExportFolderLeavesTheExtractionWorking()
        {
            using (var t = new TestFolder())
            {
                var user = t.Preferences.UserPreferences;
                // The export folder was never created, yet CreateBasicXml still succeeds. The
                // thumbnail lands under document.xml_files in the test folder, by the file name
                // from exportSrc.
                user.ExportFolder = t.File("not-made");
                user.CreateThumbnail = true;
                user.ExportFormat = (int)Preferences.ExportFormat.ExportFormat_JPG;
                string file = t.Document("<spread><page><rectangle bounds='50,36,150,136' image='photo.jpg'/></page></spread>");
                using (var indd = t.Open(file))
                {
                    Assert.True(indd.CreateBasicXml(t.File("basic.xml")));
                    string exported = TestFolder.Load(t.File("basic.xml")).SelectSingleNode("//image/@exportSrc").Value;
                    Assert.True(File.Exists(Path.Combine(t.Path, "document.xml_files", Path.GetFileName(exported) + ".jpg")));
                }

                // With no export folder set, the image keeps its src and exportSrc is written as
                // an empty string.
                user.ExportFolder = null;
                using (var indd = t.Open(file))
                {
                    Assert.True(indd.CreateBasicXml(t.File("basic.xml")));
                    XmlNode image = TestFolder.Load(t.File("basic.xml")).SelectSingleNode("//image");
                    Assert.Equal("photo.jpg", image.Attributes["src"].Value);
                    Assert.Equal(string.Empty, image.Attributes["exportSrc"].Value);
                }
            }
        }

        [Fact]
        public void APlugInCanRefuseAVisual()
        {
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document("<spread><page><rectangle bounds='50,36,150,136' image='photo.jpg'/></page></spread>")))
            {
                // The same opened document is written to basic.xml twice, once accepting and once
                // refusing visuals.
                var plugIn = new TestPlugIn { AcceptVisuals = true };
                Assert.True(indd.CreateBasicXml(t.File("basic.xml"), plugIn));
                Assert.Equal("photo.jpg", TestFolder.Load(t.File("basic.xml")).SelectSingleNode("//image/@src").Value);

                plugIn.AcceptVisuals = false;
                Assert.True(indd.CreateBasicXml(t.File("basic.xml"), plugIn));
                XmlNode image = TestFolder.Load(t.File("basic.xml")).SelectSingleNode("//image");
                // A refused visual still gets an image element, with its shape but without src.
                Assert.Null(image.Attributes["src"]);
                Assert.Equal("Rectangle", image.Attributes["shape"].Value);
            }
        }

        [Fact]
        public void SwatchesAreWrittenAsHexadecimalColours()
        {
            // Rouge and Ciel are plain swatches. Degrade is a gradient whose stops are those two
            // and Black.
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document(@"
  <gradient name='Degrade' stops='Rouge,Ciel,Black'/>
  <spread><page><textFrame bounds='50,36,400,500' story='s'/></page></spread>
  <story name='s'><p style='Texte'><r color='Rouge'>cmyk</r> <r color='Ciel'>rgb</r> <r color='Degrade'>trois</r></p></story>")))
            {
                XmlDocument xml = t.Extract(indd);

                Assert.Equal("#FF0000", xml.SelectSingleNode("//characters[@textColorName='Rouge']/@textColor").Value);
                Assert.Equal("#3366FF", xml.SelectSingleNode("//characters[@textColorName='Ciel']/@textColor").Value);
                // A gradient lists each stop's colour in stop order, separated by ';'.
                Assert.Equal("#FF0000;#3366FF;#000000", xml.SelectSingleNode("//characters[@textColorName='Degrade']/@textColor").Value);
            }
        }

        [Fact]
        public void ALabelWithEmbeddedJsonGivesTheObjectIds()
        {
            // The &quot; entities are XML escaping, so the label text reads the word article
            // followed by a JSON object with ObjectId, ObjectName and AttachToImage.
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document(@"
  <spread><page><textFrame bounds='50,36,400,500' story='s'
    label='article {&quot;ObjectId&quot;:42,&quot;ObjectName&quot;:&quot;Une&quot;,&quot;AttachToImage&quot;:&quot;7&quot;}'/></page></spread>
  <story name='s'><p style='Texte'>Texte</p></story>")))
            {
                XmlNode frame = t.Extract(indd).SelectSingleNode("//textFrame");

                // Each JSON key becomes a frame attribute: ObjectId 42 as objectId, ObjectName as
                // objectName and AttachToImage as attachedToImage. attachedToTable is absent
                // because the label names no table.
                Assert.Equal("42", frame.Attributes["objectId"].Value);
                Assert.Equal("Une", frame.Attributes["objectName"].Value);
                Assert.Equal("7", frame.Attributes["attachedToImage"].Value);
                Assert.Null(frame.Attributes["attachedToTable"]);
            }
        }
    }
}
