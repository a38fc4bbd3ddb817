// Stand-in for the layout server (a host program that is not rebuilt): tables anchored in a story
// (character U+0016). A table sits on the baseline of its anchor, at the anchor's horizontal
// offset; each cell's text is laid out in the cell's rectangle.
using System;
using System.Collections.Generic;
using System.Linq;

namespace InDesignServer.Stub
{
    public class TableNode : Table
    {
        internal readonly Doc Doc;
        internal readonly StoryNode Story;
        internal Ch Anchor;
        internal double[] Columns, Heights;
        internal idVerticalJustification[] RowAlign;
        internal readonly List<CellNode> CellList = new List<CellNode>();
        internal double Border;
        internal StrokeStyleNode BorderType;

        internal TableNode(Doc doc, StoryNode story)
        {
            Doc = doc;
            Story = story;
            Id = doc.NewId();
        }

        internal double W => Columns.Sum();
        internal double H => Heights.Sum();

        public int Id { get; }
        public int Index => Story.Chars.Select(c => c.Obj).OfType<TableNode>().ToList().IndexOf(this);
        /// <summary>
        /// Setting the width or height throws in this stub, whereas a table's width and height can
        /// be set on the server.
        /// </summary>
        public dynamic Width { get => Doc.LenH(W); set => throw Fail.ReadOnly; }
        public dynamic Height { get => Doc.LenV(H); set => throw Fail.ReadOnly; }
        public Rows Rows => new Coll(Enumerable.Range(0, Heights.Length).Select(r => new RowNode(this, r)).ToList());

        // Stroke weights are in points whatever the units.
        public dynamic TopBorderStrokeWeight { get => Border; set => throw Fail.ReadOnly; }
        public dynamic LeftBorderStrokeWeight { get => Border; set => throw Fail.ReadOnly; }
        public dynamic BottomBorderStrokeWeight { get => Border; set => throw Fail.ReadOnly; }
        public dynamic RightBorderStrokeWeight { get => Border; set => throw Fail.ReadOnly; }
        public dynamic TopBorderStrokeType { get => BorderType; set => throw Fail.ReadOnly; }
        public dynamic LeftBorderStrokeType { get => BorderType; set => throw Fail.ReadOnly; }
        public dynamic BottomBorderStrokeType { get => BorderType; set => throw Fail.ReadOnly; }
        public dynamic RightBorderStrokeType { get => BorderType; set => throw Fail.ReadOnly; }

        public void ExportFile(object Format, object To, object ShowingOptions = null, object Using = null, object VersionComments = null, object ForceSave = null)
            => Jpeg.Export(Doc, Format, To, W, H);

        // The table's top-left corner, or null when its anchor is overset.
        internal Ch Placed()
        {
            Story.Layout();
            return Anchor.Box == null ? null : Anchor;
        }
    }

    public class RowNode : Row
    {
        private readonly TableNode table;
        private readonly int row;

        internal RowNode(TableNode table, int row)
        {
            this.table = table;
            this.row = row;
        }

        /// <summary>
        /// Row height and vertical justification cannot be set in this stub, unlike the server's
        /// rows.
        /// </summary>
        public dynamic Height { get => table.Doc.LenV(table.Heights[row]); set => throw Fail.ReadOnly; }
        public idVerticalJustification VerticalJustification { get => table.RowAlign[row]; set => throw Fail.ReadOnly; }
        public Cells Cells => new Coll(table.CellList.Where(c => c.Row == row).ToList());
    }

    public class CellNode : Cell
    {
        private readonly TableNode table;
        internal int Row, Column;
        internal StoryNode Body;
        internal double Stroke;
        internal StrokeStyleNode StrokeType;

        internal CellNode(TableNode table, int row, int column, int rowSpan, int columnSpan)
        {
            this.table = table;
            Row = row;
            Column = column;
            RowSpan = rowSpan;
            ColumnSpan = columnSpan;
        }

        public int RowSpan { get; }
        public int ColumnSpan { get; }
        public dynamic Width { get => table.Doc.LenH(table.Columns.Skip(Column).Take(ColumnSpan).Sum()); set => throw Fail.ReadOnly; }
        public dynamic FillColor { get; set; }
        public idVerticalJustification VerticalJustification { get; set; } = idVerticalJustification.idTopAlign;
        /// <summary>
        /// The edge stroke weights and types are read-only in this stub, whereas the server lets a
        /// cell's edges be set.
        /// </summary>
        public dynamic LeftEdgeStrokeWeight { get => Stroke; set => throw Fail.ReadOnly; }
        public dynamic TopEdgeStrokeWeight { get => Stroke; set => throw Fail.ReadOnly; }
        public dynamic RightEdgeStrokeWeight { get => Stroke; set => throw Fail.ReadOnly; }
        public dynamic BottomEdgeStrokeWeight { get => Stroke; set => throw Fail.ReadOnly; }
        public dynamic LeftEdgeStrokeType { get => StrokeType; set => throw Fail.ReadOnly; }
        public dynamic TopEdgeStrokeType { get => StrokeType; set => throw Fail.ReadOnly; }
        public dynamic RightEdgeStrokeType { get => StrokeType; set => throw Fail.ReadOnly; }
        public dynamic BottomEdgeStrokeType { get => StrokeType; set => throw Fail.ReadOnly; }
        public Coll Paragraphs => Body.All.Paragraphs;

        // The cell's rectangle, in the frame that holds the table's anchor.
        internal IEnumerable<IBox> TextBox()
        {
            var a = table.Placed();
            if (a == null)
                yield break;
            double top = a.Base - table.H + table.Heights.Take(Row).Sum(), left = a.X + table.Columns.Take(Column).Sum();
            yield return new CellBox
            {
                Top = top,
                Left = left,
                Bottom = top + table.Heights.Skip(Row).Take(RowSpan).Sum(),
                Right = left + table.Columns.Skip(Column).Take(ColumnSpan).Sum(),
                Page = a.Box.Page,
                Frame = a.Box.Frame,
            };
        }

        private sealed class CellBox : IBox
        {
            public double Top { get; set; }
            public double Left { get; set; }
            public double Bottom { get; set; }
            public double Right { get; set; }
            public PageNode Page { get; set; }
            public object Frame { get; set; }
        }
    }
}
