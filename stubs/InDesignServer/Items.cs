// Stand-in for the layout server (a host program that is not rebuilt): spreads, master spreads,
// pages and page items. Geometry is kept in points from the spread's top-left corner and read out
// through the document's units and ruler origin.
using System;
using System.Collections.Generic;
using System.Linq;

namespace InDesignServer.Stub
{
    public class SpreadNode : INamed
    {
        internal readonly Doc Doc;
        internal readonly List<PageNode> PageList = new List<PageNode>();
        internal readonly List<ItemNode> Items = new List<ItemNode>();
        internal readonly bool IsMaster;

        internal SpreadNode(Doc doc, bool master, string name)
        {
            Doc = doc;
            IsMaster = master;
            Name = name;
            Id = doc.NewId();
        }

        public int Id { get; }
        public string Name { get; }
        public int Index => (IsMaster ? Doc.MasterList : Doc.SpreadList).IndexOf(this);
        public string IDMLComponentName => IsMaster ? "MasterSpread" : "Spread";
        public dynamic Parent => Doc;
        public Coll Pages => new Coll(PageList);

        // The binding: between the first two pages, or the left edge of a single page.
        internal double Spine => PageList.Count > 1 ? PageList[1].X0 : 0;
    }

    public class PageNode : Page, INamed
    {
        internal readonly SpreadNode Spread;
        internal readonly double X0;
        internal readonly HashSet<ItemNode> Overridden = new HashSet<ItemNode>();
        private readonly MarginNode margins;

        internal PageNode(SpreadNode spread, string name, double x0, double[] margins, int columns, double gutter)
        {
            Spread = spread;
            Name = name;
            X0 = x0;
            Id = spread.Doc.NewId();
            this.margins = new MarginNode(spread.Doc, margins, columns, gutter);
        }

        public string Name { get; }
        public int Id { get; }
        public int Index => Spread.PageList.IndexOf(this);
        public dynamic Parent => Spread;
        public MarginPreference MarginPreferences => margins;
        public dynamic AppliedMaster { get; set; }
        public Coll PageItems => new Coll(Spread.Items.Where(i => i.PageRef == this).ToList());

        // The items of the applied master's matching page that this page has not overridden.
        public Coll MasterPageItems
        {
            get
            {
                var master = AppliedMaster as SpreadNode;
                if (master == null || master.PageList.Count == 0)
                    return new Coll(new object[0]);
                var page = master.PageList[Math.Min(Index, master.PageList.Count - 1)];
                return new Coll(master.Items.Where(i => i.PageRef == page && !Overridden.Contains(i)).ToList());
            }
        }
    }

    public class MarginNode : MarginPreference
    {
        private readonly Doc doc;
        private readonly double top, left, bottom, right, gutter;
        private readonly int columns;

        internal MarginNode(Doc doc, double[] m, int columns, double gutter)
        {
            this.doc = doc;
            top = m[0];
            left = m[1];
            bottom = m[2];
            right = m[3];
            this.columns = Math.Max(1, columns);
            this.gutter = gutter;
        }

        public dynamic Top { get => doc.LenV(top); set => throw Fail.ReadOnly; }
        public dynamic Left { get => doc.LenH(left); set => throw Fail.ReadOnly; }
        public dynamic Bottom { get => doc.LenV(bottom); set => throw Fail.ReadOnly; }
        public dynamic Right { get => doc.LenH(right); set => throw Fail.ReadOnly; }

        // Start and end of each column, from the left margin: {0, w, w+gutter, 2w+gutter, ...}.
        public dynamic ColumnsPositions
        {
            get
            {
                double w = (doc.PageW - left - right - (columns - 1) * gutter) / columns;
                return Enumerable.Range(0, columns * 2).Select(i => (object)doc.LenH(i / 2 * (w + gutter) + (i % 2) * w)).ToArray();
            }
            set => throw Fail.ReadOnly;
        }
    }

    // A page item. Bounds are points in spread coordinates: top, left, bottom, right.
    public abstract class ItemNode
    {
        internal readonly Doc Doc;
        internal PageNode PageRef;
        internal object ParentObj;
        internal double[] Bounds;
        internal Func<PageNode, ItemNode> Clone; // set on master items: builds the page's copy

        protected ItemNode(Doc doc)
        {
            Doc = doc;
            Id = doc.NewId();
        }

        public int Id { get; }
        public string Label { get; set; } = "";
        public bool Locked { get; set; }
        public double AbsoluteRotationAngle { get; set; }
        public double AbsoluteShearAngle { get; set; }
        public double AbsoluteHorizontalScale { get; set; } = 100;
        public double AbsoluteVerticalScale { get; set; } = 100;
        public virtual dynamic Parent => ParentObj;
        public virtual dynamic ParentPage => PageRef;
        internal readonly List<TextPathNode> Paths = new List<TextPathNode>();
        public Coll TextPaths => new Coll(Paths);
        public virtual Coll AllGraphics => new Coll(new object[0]);

        public int Index
        {
            get
            {
                var parent = ParentObj as SpreadNode;
                return parent != null ? parent.Items.IndexOf(this) : ParentObj is GroupNode g ? g.Children.IndexOf(this) : 0;
            }
        }

        internal virtual double[] Box() => Bounds;

        public dynamic GeometricBounds
        {
            get
            {
                var b = Box();
                var page = (PageNode)ParentPage ?? PageRef;
                return new object[] { Doc.Y(b[0]), Doc.X(b[1], page), Doc.Y(b[2]), Doc.X(b[3], page) };
            }
        }

        // Copies a master item onto the page; the copy is then one of the page's items.
        public dynamic Override(object DestinationPage)
        {
            var page = (PageNode)DestinationPage;
            if (Clone == null || (object)page.AppliedMaster != ParentObj)
                throw new InvalidOperationException("Only an item of the page's master can be overridden");
            page.Overridden.Add(this);
            return Clone(page);
        }

        // Writes a blank placeholder JPEG of the item's size.
        public void ExportFile(object Format, object To, object ShowingOptions = null, object Using = null, object VersionComments = null, object ForceSave = null)
        {
            var b = Box();
            Jpeg.Export(Doc, Format, To, b[3] - b[1], b[2] - b[0]);
        }
    }

    public class TextFrameNode : ItemNode, TextFrame, IBox
    {
        internal StoryNode StoryRef;

        internal TextFrameNode(Doc doc) : base(doc)
        {
        }

        public idContentType ContentType => idContentType.idTextType;
        public dynamic ParentStory => StoryRef;
        Page TextFrame.ParentPage => PageRef;
        public string Contents => InFrame.Contents;
        public Lines Lines => new Coll(StoryRef.LineList.Where(l => StoryRef.Chars[l.Start].Box == this)
            .Select(l => new Range(StoryRef, l.Start, l.End, RangeKind.Line)).ToList());
        public override Coll AllGraphics => (Coll)InFrame.AllGraphics;

        // The story's last container overflows when text is left over.
        public bool Overflows => StoryRef.Boxes.LastOrDefault() == this && StoryRef.Chars.Count > 0 && InFrame.End < StoryRef.Chars.Count;

        private Range InFrame
        {
            get
            {
                StoryRef.Layout();
                var ks = Enumerable.Range(0, StoryRef.Chars.Count).Where(k => StoryRef.Chars[k].Box == this).ToList();
                return ks.Count == 0 ? new Range(StoryRef, 0, 0, RangeKind.Text) : new Range(StoryRef, ks[0], ks.Last() + 1, RangeKind.Text);
            }
        }

        double IBox.Top => Bounds[0];
        double IBox.Left => Bounds[1];
        double IBox.Bottom => Bounds[2];
        double IBox.Right => Bounds[3];
        PageNode IBox.Page => PageRef;
        object IBox.Frame => this;
    }

    // Text on the path of a page item, laid out across the item's bounds.
    public class TextPathNode : TextPath, IBox
    {
        private readonly ItemNode item;
        internal StoryNode StoryRef;

        internal TextPathNode(ItemNode item)
        {
            this.item = item;
            Id = item.Doc.NewId();
        }

        public int Id { get; }
        public dynamic Parent => item;
        public dynamic ParentStory => StoryRef;
        double IBox.Top => item.Box()[0];
        double IBox.Left => item.Box()[1];
        double IBox.Bottom => item.Box()[2];
        double IBox.Right => item.Box()[3];
        PageNode IBox.Page => item.PageRef;
        object IBox.Frame => this;
    }

    public class GroupNode : ItemNode, Group
    {
        internal readonly List<ItemNode> Children = new List<ItemNode>();

        internal GroupNode(Doc doc) : base(doc)
        {
        }

        public Coll PageItems => new Coll(Children);
        public override Coll AllGraphics => new Coll(Children.SelectMany(c => c.AllGraphics.Cast<object>()).ToList());

        internal override double[] Box()
        {
            var b = Children.Select(c => c.Box()).ToList();
            return new[] { b.Min(x => x[0]), b.Min(x => x[1]), b.Max(x => x[2]), b.Max(x => x[3]) };
        }
    }

    // A rectangle, oval or polygon, holding an image or nothing. An anchored one sits on the
    // baseline of its anchor character, at that character's horizontal offset.
    public abstract class ShapeNode : ItemNode
    {
        internal GraphicNode Graphic;
        internal idContentType Type = idContentType.idUnassigned;
        internal StoryNode AnchorStory;
        internal Ch Anchor;
        internal double AnchorW, AnchorH;

        protected ShapeNode(Doc doc) : base(doc)
        {
        }

        public idContentType ContentType => Type;
        public override Coll AllGraphics => new Coll(Graphic == null ? new object[0] : new object[] { Graphic });
        public override dynamic ParentPage => Anchor == null ? PageRef : Placed()?.Box.Page;

        // An anchored item's parent is its anchor character.
        public override dynamic Parent => Anchor == null ? ParentObj : new Range(AnchorStory, AnchorStory.Chars.IndexOf(Anchor), AnchorStory.Chars.IndexOf(Anchor) + 1, RangeKind.Character);

        private Ch Placed()
        {
            AnchorStory.Layout();
            return Anchor.Box == null ? null : Anchor;
        }

        internal override double[] Box()
        {
            if (Anchor == null)
                return Bounds;
            var a = Placed() ?? throw new InvalidOperationException("The anchored item is overset");
            return new[] { a.Base - AnchorH, a.X, a.Base, a.X + AnchorW };
        }
    }

    public class RectangleNode : ShapeNode, Rectangle
    {
        internal RectangleNode(Doc doc) : base(doc)
        {
        }
    }

    public class OvalNode : ShapeNode, Oval
    {
        internal OvalNode(Doc doc) : base(doc)
        {
        }
    }

    public class PolygonNode : ShapeNode, Polygon
    {
        internal PolygonNode(Doc doc) : base(doc)
        {
        }
    }

    // A placed image: its bounds are its frame's, moved by the offsets the description gives.
    public class GraphicNode : ItemNode
    {
        private readonly ShapeNode frame;
        private readonly double[] offsets;

        internal GraphicNode(ShapeNode frame, string path, double[] offsets) : base(frame.Doc)
        {
            this.frame = frame;
            this.offsets = offsets;
            ParentObj = frame;
            ItemLink = new LinkNode(path);
        }

        public LinkNode ItemLink { get; }
        public override dynamic ParentPage => frame.ParentPage;

        internal override double[] Box()
        {
            var b = frame.Box();
            return b.Select((v, i) => v + offsets[i]).ToArray();
        }
    }

    public class LinkNode : Link
    {
        internal LinkNode(string path)
        {
            FilePath = path;
            Name = System.IO.Path.GetFileName(path);
        }

        public string Name { get; }
        public dynamic FilePath { get; }
    }
}
