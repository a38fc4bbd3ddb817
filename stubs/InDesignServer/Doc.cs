// Stand-in for the layout server (a host program that is not rebuilt): an open document, its
// preferences, and the conversion of its inner geometry (points, spread coordinates) to the
// measurement units, ruler origin and zero point currently set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace InDesignServer.Stub
{
    public class Doc : Document
    {
        private readonly StubApplication app;
        private int nextId = 100;
        private bool saved = true;
        internal double ZeroX, ZeroY; // points from the ruler origin
        internal double PageW, PageH;
        internal int Version;         // grows with every change to a story's text
        internal readonly List<StoryNode> StoryList = new List<StoryNode>();
        internal readonly List<SpreadNode> SpreadList = new List<SpreadNode>();
        internal readonly List<SpreadNode> MasterList = new List<SpreadNode>();
        internal readonly List<XmlElementNode> Elements = new List<XmlElementNode>();
        internal readonly Dictionary<string, StrokeStyleNode> StrokeStyles = new Dictionary<string, StrokeStyleNode>();

        internal Doc(StubApplication app, string path)
        {
            this.app = app;
            Path = path;
            Name = System.IO.Path.GetFileName(path);
            XMLTags = new XmlTagsColl();
            Root = new XmlElementNode(this, XMLTags.Get("Root"), null);
            DocumentPreferences = new DocPrefs(this);
        }

        internal string Path { get; }
        internal XmlElementNode Root { get; }

        internal int NewId() => nextId++;

        internal void Untitle(string name)
        {
            Name = name;
            saved = false;
        }

        public ViewPrefs ViewPreferences { get; } = new ViewPrefs();
        ViewPreference Document.ViewPreferences => ViewPreferences;
        public GuidePrefs GuidePreferences { get; } = new GuidePrefs();
        GuidePreference Document.GuidePreferences => GuidePreferences;
        public DocPrefs DocumentPreferences { get; }
        DocumentPreference Document.DocumentPreferences => DocumentPreferences;

        public string Name { get; private set; }
        public string FullName => saved ? Path : throw new InvalidOperationException("The document has not been saved and has no file");
        public string FilePath => saved ? System.IO.Path.GetDirectoryName(Path) : throw new InvalidOperationException("The document has not been saved and has no file");
        public bool Saved => saved;
        public dynamic Parent => app;

        public dynamic ZeroPoint
        {
            get => new object[] { ZeroX / Unit(true), ZeroY / Unit(false) };
            set
            {
                var v = (IList)value;
                ZeroX = Convert.ToDouble(v[0]) * Unit(true);
                ZeroY = Convert.ToDouble(v[1]) * Unit(false);
            }
        }

        public XMLElements XMLElements => new XmlElementsColl(this, null);
        public XmlTagsColl XMLTags { get; }
        XMLTags Document.XMLTags => XMLTags;
        public Pages Pages => new Coll(SpreadList.SelectMany(s => s.PageList).ToList());
        public Spreads Spreads => new Coll(SpreadList);
        public Coll Stories => new Coll(StoryList);

        // Closing removes the document from the application's documents.
        public void Close(object SaveOptions = null, object SavingIn = null, object VersionComments = null, object ForceSave = null) => app.Closed(this);

        internal StrokeStyleNode Stroke(string name) => string.IsNullOrEmpty(name) || name == "None" ? null
            : StrokeStyles.TryGetValue(name, out var s) ? s : StrokeStyles[name] = new StrokeStyleNode(name);

        internal double Unit(bool horizontal) => Factor(horizontal ? ViewPreferences.HorizontalMeasurementUnits : ViewPreferences.VerticalMeasurementUnits);

        internal static double Factor(idMeasurementUnits u)
        {
            switch (u)
            {
                case idMeasurementUnits.idPicas: return 12;
                case idMeasurementUnits.idInches:
                case idMeasurementUnits.idInchesDecimal: return 72;
                case idMeasurementUnits.idMillimeters: return 72 / 25.4;
                case idMeasurementUnits.idCentimeters: return 72 / 2.54;
                case idMeasurementUnits.idCiceros: return 12.7872;
                case idMeasurementUnits.idQ:
                case idMeasurementUnits.idHa: return 72 / 25.4 / 4;
                default: return 1;
            }
        }

        // A horizontal position (points from the spread's left edge) as read on the rulers.
        internal double X(double x, PageNode page)
        {
            double origin = ViewPreferences.RulerOrigin == idRulerOrigin.idPageOrigin ? page.X0
                : ViewPreferences.RulerOrigin == idRulerOrigin.idSpineOrigin ? page.Spread.Spine : 0;
            return (x - origin - ZeroX) / Unit(true);
        }

        internal double Y(double y) => (y - ZeroY) / Unit(false);
        internal double LenH(double v) => v / Unit(true);
        internal double LenV(double v) => v / Unit(false);
    }

    public class ViewPrefs : ViewPreference
    {
        public idMeasurementUnits HorizontalMeasurementUnits { get; set; } = idMeasurementUnits.idPoints;
        public idMeasurementUnits VerticalMeasurementUnits { get; set; } = idMeasurementUnits.idPoints;
        public idRulerOrigin RulerOrigin { get; set; } = idRulerOrigin.idSpreadOrigin;
    }

    public class GuidePrefs : GuidePreference
    {
        public bool GuidesLocked { get; set; }
    }

    public class DocPrefs : DocumentPreference
    {
        private readonly Doc doc;

        internal DocPrefs(Doc doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// Setting the page width or height throws in this stub, whereas the server's document
        /// preferences let both be set.
        /// </summary>
        public dynamic PageWidth { get => doc.LenH(doc.PageW); set => throw Fail.ReadOnly; }
        public dynamic PageHeight { get => doc.LenV(doc.PageH); set => throw Fail.ReadOnly; }
    }
}
