using System;
using System.IO;
using System.Xml;
using Indd2xml_API.Server;
using NLog;

namespace Indd2xml_API.Server.Tests
{
    /// <summary>
    /// A temporary folder holding one test's document description, settings and outputs, with
    /// the calls a caller makes on Indd through the layout server's stand-in.
    /// </summary>
    internal sealed class TestFolder : IDisposable
    {
        internal const string StandIn = "InDesignServer.Stub.StubApplication, InDesignServer.Stub";
        internal static readonly Logger Log = LogManager.CreateNullLogger();

        // Styles shared by the test documents.
        private const string Styles = @"
  <color name='Rouge' cmyk='0,100,100,0'/>
  <color name='Ciel' rgb='51,102,255'/>
  <charStyle name='Gras' fontStyle='Bold'/>
  <paraStyle name='Titre' font='Myriad Pro' fontStyle='Bold' size='20'/>
  <paraStyle name='Texte' font='Minion Pro' fontStyle='Regular' size='10'/>
  <paraStyle name='Legende' font='Myriad Pro' fontStyle='Italic' size='8'/>
  <paraStyle name='Credit' font='Myriad Pro' fontStyle='Regular' size='6'/>
  <paraStyle name='Encadre' font='Myriad Pro' fontStyle='Regular' size='9'/>";

        // The style map and tag file of the analysis and drawing tests.
        private const string StyleMap = @"<Items>
  <Item ParaStyle='Titre' Tag='TITRE' NewArticle='True'/>
  <Item ParaStyle='Texte' Tag='TEXTE'/>
  <Item ParaStyle='Legende' Tag='LEGENDE' AttachToImage='True'/>
  <Item ParaStyle='Credit' Tag='CREDIT' AttachToImage='True'/>
  <Item ParaStyle='Encadre' Tag='ENCADRE' SubArticle='True'/>
</Items>";

        internal TestFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "indd2xml-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            System.IO.File.WriteAllText(File("styles.xml"), StyleMap);
            System.IO.File.WriteAllText(File("tags.xml"), "<tags><tag name='Article'/><tag name='TITRE'/><tag name='TEXTE'/></tags>");
            Preferences = new Preferences();
            var user = Preferences.UserPreferences;
            user.ExportFolder = string.Empty;
            user.ColCount = 3;
            user.CheckSpecialChar = true;
            user.ExportTextPosition = true;
            user.StyleFileName = File("styles.xml");
            user.TagsFileName = File("tags.xml");
        }

        internal string Path { get; }

        internal Preferences Preferences { get; }

        internal string File(string name) => System.IO.Path.Combine(Path, name);

        /// <summary>Writes a document description: the shared styles, then the given content.</summary>
        internal string Document(string content, string attributes = "")
        {
            string file = File("document.xml");
            System.IO.File.WriteAllText(file, "<document pageWidth='595' pageHeight='842' start='1' " + attributes + ">" + Styles + content + "</document>");
            return file;
        }

        /// <summary>Creates Indd with the stand-in and loads the document.</summary>
        internal Indd Open(string document)
        {
            var indd = new Indd(Preferences, Log, StandIn);
            if (!indd.LoadIndesignFile(document))
                throw new InvalidOperationException("The document was not loaded");
            return indd;
        }

        internal XmlDocument Extract(Indd indd)
        {
            string basic = File("basic.xml");
            if (!indd.CreateBasicXml(basic))
                throw new InvalidOperationException("CreateBasicXml failed");
            return Load(basic);
        }

        internal XmlDocument Analyse(Indd indd)
        {
            Extract(indd);
            if (!indd.AnalyseBasicXml(File("basic.xml"), File("sort.xml"), File("articles.xml")))
                throw new InvalidOperationException("AnalyseBasicXml failed");
            return Load(File("articles.xml"));
        }

        internal static XmlDocument Load(string file)
        {
            var xml = new XmlDocument();
            xml.Load(file);
            return xml;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
