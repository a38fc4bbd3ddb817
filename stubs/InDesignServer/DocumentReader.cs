// Stand-in for the layout server (a host program that is not rebuilt): reads a document
// description, the small XML file the stand-in opens in place of a layout document.
//
// Lengths are points; bounds are "top,left,bottom,right" from the top-left corner of the page the
// item is on. Enum values are the interop enums' member names, with or without "id".
//
// <document pageWidth="595" pageHeight="842" start="1"       page size, first page number
//           units="Millimeters" origin="SpreadOrigin"          view preferences as opened: units,
//           zeroPoint="10,10" guidesLocked="true">             ruler origin, zero point (in those
//                                                              units), guides locked
//   <color name="Rouge" cmyk="0,100,100,0"/>                   swatches besides None, Paper,
//   <color name="Ciel" rgb="120,180,255"/>                     Black and Registration
//   <gradient name="Degrade" stops="Rouge,Ciel"/>              a gradient of colour swatches
//   <charStyle name="Gras" fontStyle="Bold"/>                  character attributes (below)
//   <paraStyle name="Texte" justification="LeftJustified" dropCapLines="2" dropCapCharacters="1"
//              font="Minion Pro" fontStyle="Regular" size="10">   + character attributes
//     <nested charStyle="Gras" delimiter=":" repetition="1" inclusive="true"/>
//   </paraStyle>                                               delimiter: an idNestedStyleDelimiters
//                                                              name (AnyWord, Dropcap, ...) or text
//   <master name="A-Maquette">                                 a master spread
//     <page margins="36,36,36,36" columns="3" gutter="12"> items </page> ...
//   </master>
//   <spread>                                                   pages side by side
//     <page master="A-Maquette" margins="top,left,bottom,right" columns="2" gutter="12"> items </page>
//   </spread>
//   <story name="une"> paragraphs </story>
// </document>
//
// Items, on a page or in a <group>: <textFrame bounds="…" story="une"/> (frames naming the same
// story are threaded in file order); <rectangle|oval|polygon bounds="…" image="photo.jpg"
// imageBounds="…" contentType="GraphicType"/> (image path relative to the file; a missing file is
// fine); <group> items </group>. Any item may have label="…", locked="true", rotation, shear,
// hscale, vscale, and a <textPath story="…"/> child: text on its path. Master items show on the
// pages using the master until a page overrides them.
//
// Paragraphs: <p style="Texte" …character attributes>text <r charStyle="Gras" …>text</r>
// <special name="EmDash"/> <tab/> <image src="a.jpg" width="80" height="60"/> (anchored)
// <table …/></p>. Runs of spaces and line breaks in the file are one space; a paragraph is
// trimmed. Character attributes: font, fontStyle, size, color (a swatch), caps (idCapitalization),
// position (idPosition), underline, skew. Special characters (the idSpecialCharacters the map in
// Text.cs knows, EndNestedStyle, AutoPageNumber, ...) can also be typed: "—" reads as idEmDash.
//
// <table columns="60,60,80" border="1" borderType="Solid">
//   <row height="20" valign="TopAlign">
//     <cell colSpan="2" rowSpan="1" fill="Ciel" stroke="0.5" strokeType="Solid" valign="CenterAlign"
//           style="Texte">text, or <p> paragraphs</cell>
//   </row>
// </table>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace InDesignServer.Stub
{
    internal sealed class DocumentReader
    {
        private readonly Doc doc;
        private readonly string dir;
        private readonly Dictionary<string, Swatch> swatches = new Dictionary<string, Swatch>();
        private readonly Dictionary<string, CharStyle> charStyles = new Dictionary<string, CharStyle>();
        private readonly Dictionary<string, ParaStyle> paraStyles = new Dictionary<string, ParaStyle>();
        private readonly Dictionary<string, XmlElement> storyDefs = new Dictionary<string, XmlElement>();
        private readonly Dictionary<string, StoryNode> stories = new Dictionary<string, StoryNode>();
        private int pageNumber;

        private DocumentReader(Doc doc, string path)
        {
            this.doc = doc;
            dir = Path.GetDirectoryName(path);
        }

        internal static Doc Read(StubApplication app, string path)
        {
            var xml = new XmlDocument();
            xml.Load(path);
            var root = xml.DocumentElement;
            if (root.Name != "document")
                throw new InvalidDataException(path + " is not a document description");
            var doc = new Doc(app, path);
            new DocumentReader(doc, path).Build(root);
            return doc;
        }

        private void Build(XmlElement root)
        {
            doc.PageW = Num(root, "pageWidth", 595);
            doc.PageH = Num(root, "pageHeight", 842);
            pageNumber = (int)Num(root, "start", 1);
            doc.ViewPreferences.HorizontalMeasurementUnits = doc.ViewPreferences.VerticalMeasurementUnits = Enum(root, "units", idMeasurementUnits.idPoints);
            doc.ViewPreferences.RulerOrigin = Enum(root, "origin", idRulerOrigin.idSpreadOrigin);
            doc.GuidePreferences.GuidesLocked = root.GetAttribute("guidesLocked") == "true";
            var zero = Nums(root, "zeroPoint") ?? new[] { 0.0, 0.0 };
            doc.ZeroPoint = new object[] { zero[0], zero[1] };

            swatches["None"] = new Swatch("None");
            swatches["Paper"] = new ColorSwatch("Paper", new double[] { 0, 0, 0, 0 });
            swatches["Black"] = new ColorSwatch("Black", new double[] { 0, 0, 0, 100 });
            swatches["Registration"] = new ColorSwatch("Registration", new double[] { 100, 100, 100, 100 });
            charStyles["[None]"] = new CharStyle { Name = "[None]" };
            paraStyles["[Basic Paragraph]"] = new ParaStyle { Name = "[Basic Paragraph]", Defaults = { Font = "Minion Pro", FontStyle = "Regular", Size = 12, Color = "Black" } };

            foreach (var e in Children(root, "color"))
                swatches[e.GetAttribute("name")] = new ColorSwatch(e.GetAttribute("name"), Nums(e, "cmyk") ?? Nums(e, "rgb"));
            foreach (var e in Children(root, "gradient"))
                swatches[e.GetAttribute("name")] = new GradientSwatch(e.GetAttribute("name"), Array.ConvertAll(e.GetAttribute("stops").Split(','), s => (ColorSwatch)swatches[s]));
            foreach (var e in Children(root, "charStyle"))
                charStyles[e.GetAttribute("name")] = CharAttributes(e, e.GetAttribute("name"));
            foreach (var e in Children(root, "paraStyle"))
                paraStyles[e.GetAttribute("name")] = ParagraphStyle(e);
            foreach (var e in Children(root, "story"))
                storyDefs[e.GetAttribute("name")] = e;

            foreach (var e in Children(root, "master"))
                doc.MasterList.Add(Spread(e, true));
            foreach (var e in Children(root, "spread"))
                doc.SpreadList.Add(Spread(e, false));
            foreach (var name in storyDefs.Keys.Where(n => !stories.ContainsKey(n)).ToList())
                Story(name, false);
        }

        private ParaStyle ParagraphStyle(XmlElement e)
        {
            var style = new ParaStyle
            {
                Name = e.GetAttribute("name"),
                Justification = Enum(e, "justification", idJustification.idLeftAlign),
                DropCapLines = (short)Num(e, "dropCapLines", 0),
                DropCapCharacters = (short)Num(e, "dropCapCharacters", 0),
                Defaults = CharAttributes(e, null),
            };
            foreach (var n in Children(e, "nested"))
            {
                string delimiter = n.GetAttribute("delimiter"), name = delimiter.StartsWith("id") ? delimiter : "id" + delimiter;
                style.Nested.Add(new NestedStyleNode
                {
                    AppliedCharacterStyle = charStyles[n.HasAttribute("charStyle") ? n.GetAttribute("charStyle") : "[None]"],
                    Delimiter = System.Enum.IsDefined(typeof(idNestedStyleDelimiters), name) ? System.Enum.Parse(typeof(idNestedStyleDelimiters), name) : delimiter,
                    Repetition = (int)Num(n, "repetition", 1),
                    Inclusive = n.GetAttribute("inclusive") != "false",
                });
            }
            return style;
        }

        private static CharStyle CharAttributes(XmlElement e, string name) => new CharStyle
        {
            Name = name,
            Font = Str(e, "font"),
            FontStyle = Str(e, "fontStyle"),
            Color = Str(e, "color"),
            Capitalization = Str(e, "caps"),
            Position = Str(e, "position"),
            Size = e.HasAttribute("size") ? Num(e, "size", 0) : (double?)null,
            Skew = e.HasAttribute("skew") ? Num(e, "skew", 0) : (double?)null,
            Underline = e.HasAttribute("underline") ? e.GetAttribute("underline") == "true" : (bool?)null,
        };

        // The attributes a, overridden by those the style (or element) sets.
        private Attr Apply(Attr a, CharStyle s, CharStyle charStyle = null) => new Attr
        {
            Para = a.Para,
            Char = charStyle ?? a.Char,
            Font = s.Font ?? a.Font,
            FontStyle = s.FontStyle ?? a.FontStyle,
            Size = s.Size ?? a.Size,
            Skew = s.Skew ?? a.Skew,
            Underline = s.Underline ?? a.Underline,
            Color = s.Color != null ? swatches[s.Color] : a.Color,
            Caps = s.Capitalization != null ? Parse<idCapitalization>(s.Capitalization) : a.Caps,
            Pos = s.Position != null ? Parse<idPosition>(s.Position) : a.Pos,
        };

        private Attr ParagraphAttr(string styleName)
        {
            var style = paraStyles[string.IsNullOrEmpty(styleName) ? "[Basic Paragraph]" : styleName];
            var a = new Attr { Para = style, Char = charStyles["[None]"], Caps = idCapitalization.idNormal, Pos = idPosition.idNormal };
            return Apply(Apply(a, paraStyles["[Basic Paragraph]"].Defaults), style.Defaults);
        }

        private SpreadNode Spread(XmlElement e, bool master)
        {
            var spread = new SpreadNode(doc, master, master ? e.GetAttribute("name") : null);
            double x = 0;
            foreach (var p in Children(e, "page"))
            {
                var page = new PageNode(spread, master ? "A" : (pageNumber++).ToString(), x, Nums(p, "margins") ?? new double[] { 36, 36, 36, 36 },
                    (int)Num(p, "columns", 1), Num(p, "gutter", 12));
                if (p.HasAttribute("master"))
                    page.AppliedMaster = doc.MasterList.Find(m => m.Name == p.GetAttribute("master")) ?? throw new InvalidDataException("No master " + p.GetAttribute("master"));
                spread.PageList.Add(page);
                foreach (var i in p.ChildNodes.OfType<XmlElement>())
                    Item(i, page, spread, spread.Items, false);
                x += doc.PageW;
            }
            return spread;
        }

        private ItemNode Item(XmlElement e, PageNode page, object parent, List<ItemNode> into, bool copy)
        {
            ItemNode item;
            switch (e.Name)
            {
                case "textFrame":
                    var frame = new TextFrameNode(doc) { StoryRef = Story(e.GetAttribute("story"), copy) };
                    frame.StoryRef.Boxes.Add(frame);
                    item = frame;
                    break;
                case "rectangle":
                case "oval":
                case "polygon":
                    var shape = e.Name == "rectangle" ? new RectangleNode(doc) : e.Name == "oval" ? (ShapeNode)new OvalNode(doc) : new PolygonNode(doc);
                    if (e.HasAttribute("image"))
                    {
                        var b = Nums(e, "bounds");
                        var ib = Nums(e, "imageBounds") ?? b;
                        shape.Graphic = new GraphicNode(shape, Path.GetFullPath(Path.Combine(dir, e.GetAttribute("image"))), ib.Select((v, k) => v - b[k]).ToArray());
                        shape.Type = idContentType.idGraphicType;
                    }
                    shape.Type = Enum(e, "contentType", shape.Type);
                    item = shape;
                    break;
                case "group":
                    var group = new GroupNode(doc);
                    foreach (var c in e.ChildNodes.OfType<XmlElement>())
                        Item(c, page, group, group.Children, copy);
                    item = group;
                    break;
                default:
                    throw new InvalidDataException("Unknown page item " + e.Name);
            }

            item.PageRef = page;
            item.ParentObj = parent;
            if (e.HasAttribute("bounds"))
            {
                var b = Nums(e, "bounds");
                item.Bounds = new[] { b[0], b[1] + page.X0, b[2], b[3] + page.X0 };
            }
            item.Label = e.GetAttribute("label");
            item.Locked = e.GetAttribute("locked") == "true";
            item.AbsoluteRotationAngle = Num(e, "rotation", 0);
            item.AbsoluteShearAngle = Num(e, "shear", 0);
            item.AbsoluteHorizontalScale = Num(e, "hscale", 100);
            item.AbsoluteVerticalScale = Num(e, "vscale", 100);
            foreach (var t in Children(e, "textPath"))
            {
                var path = new TextPathNode(item) { StoryRef = Story(t.GetAttribute("story"), copy) };
                path.StoryRef.Boxes.Add(path);
                item.Paths.Add(path);
            }
            if (page.Spread.IsMaster && parent == page.Spread)
                item.Clone = p => Item(e, p, p.Spread, p.Spread.Items, true);
            into.Add(item);
            return item;
        }

        // The story of that name; a copy (for an overridden master frame) is a new story.
        private StoryNode Story(string name, bool copy)
        {
            if (!copy && stories.TryGetValue(name, out var known))
                return known;
            if (!storyDefs.TryGetValue(name, out var def))
                throw new InvalidDataException("No story " + name);
            var story = new StoryNode(doc, ParagraphAttr(null));
            Paragraphs(def, story);
            if (!copy)
                stories[name] = story;
            return story;
        }

        // The <p> children of e, or e itself as one paragraph when it has none (a table cell).
        private void Paragraphs(XmlElement e, StoryNode story)
        {
            var ps = Children(e, "p").ToList();
            if (ps.Count == 0 && e.Name == "cell")
                ps.Add(e);
            foreach (var p in ps)
            {
                var a = Apply(ParagraphAttr(p.GetAttribute("style")), CharAttributes(p, null));
                if (story.Chars.Count > 0)
                    story.Add('\r', story.Chars[story.Chars.Count - 1].A);
                else
                    story.Default = a;
                var chars = new List<Tuple<char, Attr, object>>();
                Runs(p, a, story, chars);
                // Spaces from the file's layout: one between words, none at the ends.
                int start = story.Chars.Count;
                for (int k = 0; k < chars.Count; k++)
                {
                    var obj = chars[k].Item3;
                    if (obj == null && chars[k].Item1 == ' ' && (story.Chars.Count == start || story.Chars[story.Chars.Count - 1].C == ' ' || chars.Skip(k).All(c => c.Item1 == ' ')))
                        continue;
                    story.Add(chars[k].Item1, chars[k].Item2, obj as string == null ? obj : null);
                    var ch = story.Chars[story.Chars.Count - 1];
                    if (obj is TableNode t)
                        t.Anchor = ch;
                    else if (obj is ShapeNode shape)
                        shape.Anchor = ch;
                }
                NestedStyles(story, start, a.Para);
            }
        }

        // Gives the characters each nested style covers that style's attributes (their applied
        // character style stays theirs), one style after the other from the paragraph's start; an
        // end-nested-style character ends them all.
        private void NestedStyles(StoryNode story, int pos, ParaStyle style)
        {
            var chars = story.Chars;
            int end = chars.Count, marker = chars.FindIndex(pos, c => c.C == '\u0003');
            if (marker >= 0)
                end = marker + 1;
            foreach (var n in style.Nested)
            {
                if (pos >= end)
                    break;
                int stop = end, count = 0;
                if (n.Delimiter is string text)
                {
                    for (int k = pos; k + text.Length <= end && count < n.Repetition; k++)
                        if (story.Text(k, k + text.Length) == text && ++count == n.Repetition)
                            stop = n.Inclusive ? k + text.Length : k;
                }
                else
                {
                    var d = (idNestedStyleDelimiters)n.Delimiter;
                    Func<char, bool> at = d == idNestedStyleDelimiters.idDigits ? char.IsDigit
                        : d == idNestedStyleDelimiters.idLetters ? char.IsLetter
                        : d == idNestedStyleDelimiters.idSentence ? c => c == '.' || c == '!' || c == '?'
                        : d == idNestedStyleDelimiters.idAnyWord ? (Func<char, bool>)(c => char.IsWhiteSpace(c))
                        : d == idNestedStyleDelimiters.idAnyCharacter ? c => true
                        : d == idNestedStyleDelimiters.idTabs ? c => c == '\t'
                        : d == idNestedStyleDelimiters.idInlineGraphic ? c => c == '\uFFFC'
                        : d == idNestedStyleDelimiters.idDropcap ? (Func<char, bool>)null
                        : c => Range.IsSpecial(c) && Range.SpecialOf(c).ToString() == d.ToString();
                    if (at == null)
                        stop = Math.Min(end, pos + style.DropCapCharacters);
                    else
                        for (int k = pos; k < end && count < n.Repetition; k++)
                            if (at(chars[k].C) && (d != idNestedStyleDelimiters.idAnyWord || k > pos && !char.IsWhiteSpace(chars[k - 1].C)) && ++count == n.Repetition)
                                stop = n.Inclusive || d == idNestedStyleDelimiters.idAnyCharacter ? k + 1 : k;
                }

                var cs = (CharStyle)n.AppliedCharacterStyle;
                for (int k = pos; k < stop; k++)
                    if (chars[k].A.Char.Name == "[None]")
                        chars[k].A = Apply(chars[k].A, cs);
                pos = stop;
            }
        }

        // The characters of e with their attributes and anchored object; "hard" marks a space that
        // the file's layout does not fold.
        private void Runs(XmlElement e, Attr a, StoryNode story, List<Tuple<char, Attr, object>> chars)
        {
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n is XmlText || n is XmlWhitespace || n is XmlSignificantWhitespace || n is XmlCDataSection)
                {
                    foreach (char c in n.Value)
                        chars.Add(Tuple.Create(c == '\t' || c == '\n' || c == '\r' ? ' ' : c, a, (object)null));
                    continue;
                }
                var x = n as XmlElement;
                if (x == null)
                    continue;
                switch (x.Name)
                {
                    case "r":
                        var cs = x.HasAttribute("charStyle") ? charStyles[x.GetAttribute("charStyle")] : null;
                        var ra = cs != null ? Apply(a, cs, cs) : a;
                        Runs(x, Apply(ra, CharAttributes(x, null)), story, chars);
                        break;
                    case "special":
                        chars.Add(Tuple.Create(Range.CharOf(Parse<InDesignServer.idSpecialCharacters>(x.GetAttribute("name"))), a, (object)"hard"));
                        break;
                    case "tab":
                        chars.Add(Tuple.Create('\t', a, (object)"hard"));
                        break;
                    case "image":
                        chars.Add(Tuple.Create('\uFFFC', a, (object)AnchoredImage(x, story)));
                        break;
                    case "table":
                        chars.Add(Tuple.Create('\u0016', a, (object)Table(x, story)));
                        break;
                    default:
                        throw new InvalidDataException("Unknown text element " + x.Name);
                }
            }
        }

        private ShapeNode AnchoredImage(XmlElement x, StoryNode story)
        {
            var shape = new RectangleNode(doc) { AnchorStory = story, AnchorW = Num(x, "width", 50), AnchorH = Num(x, "height", 50), Type = idContentType.idGraphicType };
            shape.Graphic = new GraphicNode(shape, Path.GetFullPath(Path.Combine(dir, x.GetAttribute("src"))), new double[4]);
            shape.Label = x.GetAttribute("label");
            return shape;
        }

        private TableNode Table(XmlElement x, StoryNode story)
        {
            var rows = Children(x, "row").ToList();
            var table = new TableNode(doc, story)
            {
                Columns = Nums(x, "columns"),
                Heights = rows.Select(r => Num(r, "height", 20)).ToArray(),
                RowAlign = rows.Select(r => Enum(r, "valign", idVerticalJustification.idTopAlign)).ToArray(),
                Border = Num(x, "border", 1),
                BorderType = doc.Stroke(x.HasAttribute("borderType") ? x.GetAttribute("borderType") : "Solid"),
            };
            var taken = new HashSet<Tuple<int, int>>();
            for (int r = 0; r < rows.Count; r++)
            {
                int col = 0;
                foreach (var c in Children(rows[r], "cell"))
                {
                    while (taken.Contains(Tuple.Create(r, col)))
                        col++;
                    int rs = (int)Num(c, "rowSpan", 1), cs = (int)Num(c, "colSpan", 1);
                    var cell = new CellNode(table, r, col, rs, cs)
                    {
                        FillColor = swatches[c.HasAttribute("fill") ? c.GetAttribute("fill") : "None"],
                        Stroke = Num(c, "stroke", 1),
                        StrokeType = doc.Stroke(c.HasAttribute("strokeType") ? c.GetAttribute("strokeType") : "Solid"),
                        VerticalJustification = Enum(c, "valign", idVerticalJustification.idTopAlign),
                    };
                    for (int i = 0; i < rs; i++)
                        for (int k = 0; k < cs; k++)
                            taken.Add(Tuple.Create(r + i, col + k));
                    cell.Body = new StoryNode(doc, ParagraphAttr(null), false) { Host = story, Cell = cell };
                    Paragraphs(c, cell.Body);
                    table.CellList.Add(cell);
                    col += cs;
                }
            }
            return table;
        }

        private static IEnumerable<XmlElement> Children(XmlElement e, string name) => e.ChildNodes.OfType<XmlElement>().Where(c => c.Name == name);

        private static string Str(XmlElement e, string name) => e.HasAttribute(name) ? e.GetAttribute(name) : null;

        private static double Num(XmlElement e, string name, double fallback) =>
            e.HasAttribute(name) ? double.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture) : fallback;

        private static double[] Nums(XmlElement e, string name) =>
            e.HasAttribute(name) ? e.GetAttribute(name).Split(',').Select(v => double.Parse(v.Trim(), CultureInfo.InvariantCulture)).ToArray() : null;

        private static T Enum<T>(XmlElement e, string name, T fallback) => e.HasAttribute(name) ? Parse<T>(e.GetAttribute(name)) : fallback;

        private static T Parse<T>(string value) => (T)System.Enum.Parse(typeof(T), value.StartsWith("id") ? value : "id" + value, true);
    }
}
