// Stand-in for the layout server (a host program that is not rebuilt): stories, their layout and
// the text ranges read from them (characters, words, lines, paragraphs, text style ranges).
//
// Layout model: a character is size*0.5 wide, a line is 1.2 times its largest size high (or as
// high as an anchored image or table on it), words wrap at the container's width, lines that do
// not fit go to the next threaded container, and what fits nowhere is overset (no frame, no
// position). Ascent is size*0.75, descent size*0.25; the baseline is the line's bottom less its
// descent. Centred and right-aligned paragraphs shift their lines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace InDesignServer.Stub
{
    // A rectangle text is laid out in: a text frame, a text path or a table cell.
    internal interface IBox
    {
        double Top { get; }
        double Left { get; }
        double Bottom { get; }
        double Right { get; }
        PageNode Page { get; }
        object Frame { get; }
    }

    internal sealed class Ch
    {
        public char C;
        public Attr A;
        public object Obj; // the anchored ShapeNode or TableNode of U+FFFC / U+0016
        public IBox Box;
        public int Line;
        public double X, W, Base, Asc, Desc;
    }

    internal sealed class LineInfo
    {
        public int Start, End;
        public double Asc;
    }

    public class StoryNode : Story
    {
        internal readonly Doc Doc;
        internal readonly List<Ch> Chars = new List<Ch>();
        internal readonly List<IBox> Boxes = new List<IBox>();
        internal StoryNode Host;   // for the text of a table cell: the story holding the table
        internal CellNode Cell;
        internal Attr Default;
        private int laid = -1;
        private List<LineInfo> lines;

        internal StoryNode(Doc doc, Attr defaults, bool inDocument = true)
        {
            Doc = doc;
            Default = defaults;
            if (inDocument)
            {
                Id = doc.NewId();
                doc.StoryList.Add(this);
            }
        }

        public int Id { get; }
        public int Index => Doc.StoryList.IndexOf(this);
        /// <summary>
        /// Assigning story contents throws in this stub, whereas the server replaces the story's
        /// text.
        /// </summary>
        public dynamic Contents { get => Text(0, Chars.Count); set => throw Fail.ReadOnly; }
        public dynamic TextContainers => new Coll(Boxes.Select(b => b.Frame));
        public Objects AllGraphics => All.AllGraphics;
        public Texts Texts => All.Texts;
        public Characters Characters => All.Characters;
        public Paragraphs Paragraphs => All.Paragraphs;
        public Coll Tables => All.Tables;
        public XmlElementNode AssociatedXMLElement { get; internal set; }

        internal Range All => new Range(this, 0, Chars.Count, RangeKind.Text);

        internal string Text(int start, int end) => new string(Chars.Skip(start).Take(end - start).Select(c => c.C).ToArray());

        internal Attr AttrAt(int i) => Chars.Count == 0 ? Default : Chars[Math.Min(i, Chars.Count - 1)].A;

        internal void Add(char c, Attr a, object obj = null) => Chars.Add(new Ch { C = c, A = a, Obj = obj });

        // Inserts text at pos with the attributes of the character before it.
        internal void Insert(int pos, string text)
        {
            var a = pos > 0 ? Chars[pos - 1].A : AttrAt(0);
            Chars.InsertRange(pos, text.Select(c => new Ch { C = c, A = a }));
            Doc.Version++;
        }

        internal Ch Laid(int i)
        {
            Layout();
            if (i < 0 || i >= Chars.Count || Chars[i].Box == null)
                throw new InvalidOperationException("The text is overset: it has no position");
            return Chars[i];
        }

        internal List<LineInfo> LineList
        {
            get { Layout(); return lines; }
        }

        private IEnumerable<IBox> Containers() => Cell != null ? Cell.TextBox() : Boxes;

        internal void Layout()
        {
            if (laid == Doc.Version)
                return;
            laid = Doc.Version;
            lines = new List<LineInfo>();
            foreach (var c in Chars)
                c.Box = null;
            var boxes = Containers().ToList();
            int p = 0, b = 0;
            double y = boxes.Count > 0 ? boxes[0].Top : 0;
            while (p < Chars.Count && b < boxes.Count)
            {
                var box = boxes[b];
                int e = Break(p, box.Right - box.Left);
                double asc = 0, desc = 0, size = 0, width = 0;
                for (int k = p; k < e; k++)
                {
                    var c = Chars[k];
                    c.W = Width(c);
                    c.Asc = c.Obj != null ? ObjectSize(c.Obj).Item2 : 0.75 * c.A.Size;
                    c.Desc = c.Obj != null ? 0 : 0.25 * c.A.Size;
                    asc = Math.Max(asc, c.Asc);
                    desc = Math.Max(desc, c.Desc);
                    if (c.Obj == null)
                        size = Math.Max(size, c.A.Size);
                }
                // Spaces and breaks at the end of a line take no room.
                int ink = e;
                while (ink > p && char.IsWhiteSpace(Chars[ink - 1].C))
                    ink--;
                for (int k = p; k < ink; k++)
                    width += Chars[k].W;
                double lead = Math.Max(1.2 * size, asc + desc);
                if (y + lead > box.Bottom + 1e-6)
                {
                    if (++b < boxes.Count)
                        y = boxes[b].Top;
                    continue;
                }

                double room = box.Right - box.Left - width;
                var just = Chars[p].A.Para.Justification;
                double x = box.Left + (just == idJustification.idCenterAlign ? room / 2 : just == idJustification.idRightAlign ? room : 0);
                for (int k = p; k < e; k++)
                {
                    var c = Chars[k];
                    c.Box = box;
                    c.Line = lines.Count;
                    c.X = x;
                    c.Base = y + lead - desc;
                    x += c.W;
                }
                lines.Add(new LineInfo { Start = p, End = e, Asc = asc });
                y += lead;
                p = e;
            }
        }

        // The end of the line starting at p: after a paragraph or line break, after the last space
        // that keeps the line within width, or before the first character that does not fit.
        private int Break(int p, double width)
        {
            double x = 0;
            int afterSpace = -1;
            for (int k = p; k < Chars.Count; k++)
            {
                var c = Chars[k];
                if (c.C == '\r' || c.C == '\n')
                    return k + 1;
                bool space = char.IsWhiteSpace(c.C);
                double w = Width(c);
                if (!space && k > p && x + w > width + 1e-6)
                    return afterSpace > p ? afterSpace : k;
                x += w;
                if (space)
                    afterSpace = k + 1;
            }
            return Chars.Count;
        }

        private static double Width(Ch c) => c.Obj != null ? ObjectSize(c.Obj).Item1 : c.C == '\r' || c.C == '\n' || c.C == '\u0003' ? 0 : 0.5 * c.A.Size;

        private static Tuple<double, double> ObjectSize(object o) => o is TableNode t ? Tuple.Create(t.W, t.H) : Tuple.Create(((ShapeNode)o).AnchorW, ((ShapeNode)o).AnchorH);
    }

    internal enum RangeKind { Text, Character, Word, Line, Paragraph, StyleRange }

    // Any text range: a character, word, line, paragraph, text style range or a run of text.
    public class Range : Text, Character, TextStyleRange, Paragraph
    {
        internal readonly StoryNode Story;
        internal readonly int Start, End;
        internal readonly RangeKind Kind;

        internal Range(StoryNode story, int start, int end, RangeKind kind)
        {
            Story = story;
            Start = start;
            End = end;
            Kind = kind;
        }

        private static readonly Dictionary<char, idSpecialCharacters> Specials = new Dictionary<char, idSpecialCharacters>
        {
            { '\u2014', idSpecialCharacters.idEmDash }, { '\u2013', idSpecialCharacters.idEnDash },
            { '\u2003', idSpecialCharacters.idEmSpace }, { '\u2002', idSpecialCharacters.idEnSpace },
            { '\u00A0', idSpecialCharacters.idNonbreakingSpace }, { '\u2009', idSpecialCharacters.idThinSpace },
            { '\n', idSpecialCharacters.idForcedLineBreak }, { '\u0003', idSpecialCharacters.idEndNestedStyle },
            { '\u0007', idSpecialCharacters.idIndentHereTab }, { '\u0008', idSpecialCharacters.idRightIndentTab },
            { '\u0018', idSpecialCharacters.idAutoPageNumber }, { '\u0019', idSpecialCharacters.idSectionMarker },
            { '\u2022', idSpecialCharacters.idBulletCharacter }, { '\u00A9', idSpecialCharacters.idCopyrightSymbol },
            { '\u00B0', idSpecialCharacters.idDegreeSymbol }, { '\u2026', idSpecialCharacters.idEllipsisCharacter },
            { '\u00AE', idSpecialCharacters.idRegisteredTrademark }, { '\u2122', idSpecialCharacters.idTrademarkSymbol },
            { '\u201C', idSpecialCharacters.idDoubleLeftQuote }, { '\u201D', idSpecialCharacters.idDoubleRightQuote },
            { '\u2018', idSpecialCharacters.idSingleLeftQuote }, { '\u2019', idSpecialCharacters.idSingleRightQuote },
            { '\u00AD', idSpecialCharacters.idDiscretionaryHyphen }, { '\u2011', idSpecialCharacters.idNonbreakingHyphen },
        };

        internal static char CharOf(idSpecialCharacters sc) => Specials.First(p => p.Value == sc).Key;
        internal static bool IsSpecial(char c) => Specials.ContainsKey(c);
        internal static idSpecialCharacters SpecialOf(char c) => Specials[c];

        private Doc Doc => Story.Doc;
        private Attr A => Story.AttrAt(Start);
        private Ch First => Story.Laid(Start);
        private Ch Last => Story.Laid(Math.Max(Start, End - 1));
        private IEnumerable<Ch> Chars => Story.Chars.Skip(Start).Take(End - Start);

        // A special character reads as its idSpecialCharacters number, as the server gives it.
        public dynamic Contents
        {
            get
            {
                if (Kind == RangeKind.Character && Specials.TryGetValue(Story.Chars[Start].C, out var sc))
                    return (int)sc;
                return Story.Text(Start, End);
            }
            // Assigning contents to a range throws in this stub, whereas the server replaces the
            // range's text.
            set => throw Fail.ReadOnly;
        }

        public int Index => Start;
        public dynamic ParentStory => Story.Host ?? Story;

        public dynamic Baseline => Doc.Y(First.Base);
        public dynamic EndBaseline => Doc.Y(Last.Base);
        public dynamic Ascent => Doc.LenV(Kind == RangeKind.Line ? Story.LineList[First.Line].Asc : First.Asc);
        public dynamic Descent => Doc.LenV(First.Desc);
        public dynamic HorizontalOffset => Doc.X(First.X, First.Box.Page);
        public dynamic EndHorizontalOffset => Doc.X(Last.X + Last.W, Last.Box.Page);

        public dynamic ParentTextFrames
        {
            get
            {
                Story.Layout();
                return new Coll(Chars.Where(c => c.Box != null).Select(c => c.Box.Frame).Distinct().ToList());
            }
        }

        public Characters Characters => new Coll(() => End - Start, i => new Range(Story, Start + i, Start + i + 1, RangeKind.Character));

        public Texts Texts => new Coll(new[] { new Range(Story, Start, End, RangeKind.Text) });

        public Coll Paragraphs => new Coll(Spans(c => c == '\r', true).Select(s => new Range(Story, s.Item1, s.Item2, RangeKind.Paragraph)).ToList());

        public Words Words => new Coll(Spans(c => char.IsWhiteSpace(c) || c < ' ' || c == '\uFFFC', false)
            .Select(s => new Range(Story, Math.Max(s.Item1, Start), Math.Min(s.Item2, End), RangeKind.Word)).ToList());

        public Lines Lines => new Coll(Story.LineList.Where(l => l.End > Start && l.Start < Math.Max(End, Start + 1))
            .Select(l => new Range(Story, l.Start, l.End, RangeKind.Line)).ToList());

        public TextStyleRanges TextStyleRanges
        {
            get
            {
                var list = new List<Range>();
                for (int s = Start; s < End;)
                {
                    int e = s + 1;
                    while (e < End && Story.Chars[e].A.Equals(Story.Chars[s].A))
                        e++;
                    list.Add(new Range(Story, s, e, RangeKind.StyleRange));
                    s = e;
                }
                return new Coll(list);
            }
        }

        public Objects AllGraphics => new Coll(Chars.Select(c => (c.Obj as ShapeNode)?.Graphic).Where(g => g != null).ToList());
        public Coll Tables => new Coll(Chars.Select(c => c.Obj as TableNode).Where(t => t != null).ToList());
        Tables TextStyleRange.Tables => Tables;
        /// <summary>
        /// Always empty in this stub, whereas the server lists the text frames and groups anchored
        /// in the range.
        /// </summary>
        public TextFrames TextFrames => new Coll(new object[0]);
        public Groups Groups => new Coll(new object[0]);

        /// <summary>
        /// Applying a paragraph or character style throws in this stub, whereas the server applies
        /// it to the range.
        /// </summary>
        public dynamic AppliedParagraphStyle { get => A.Para; set => throw Fail.ReadOnly; }
        public dynamic AppliedCharacterStyle { get => A.Char; set => throw Fail.ReadOnly; }
        public dynamic AppliedFont => new FontNode(A.Font, A.FontStyle);
        public string FontStyle => A.FontStyle;
        public double PointSize => A.Size;
        public dynamic FillColor => A.Color;
        public idCapitalization Capitalization => A.Caps;
        public idPosition Position => A.Pos;
        public bool Underline => A.Underline;
        public double Skew => A.Skew;

        public Coll NestedStyles => A.Para.NestedStyles;
        /// <summary>
        /// Setting drop cap characters throws in this stub, whereas on the server it is writable.
        /// </summary>
        public short DropCapCharacters { get => A.Para.DropCapCharacters; set => throw Fail.ReadOnly; }

        // The spans of the story that meet this range, cut after (inclusive) or at (exclusive) the
        // separators.
        private IEnumerable<Tuple<int, int>> Spans(Func<char, bool> separator, bool inclusive)
        {
            var chars = Story.Chars;
            int s = 0;
            for (int k = 0; k <= chars.Count; k++)
            {
                bool end = k == chars.Count || separator(chars[k].C);
                if (!end)
                    continue;
                int e = inclusive && k < chars.Count ? k + 1 : k;
                if (e > s && e > Start && s < End)
                    yield return Tuple.Create(s, e);
                s = inclusive ? e : k + 1;
            }
        }
    }
}
