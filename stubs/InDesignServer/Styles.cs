// Stand-in for the layout server (a host program that is not rebuilt): swatches, fonts, styles and
// the character attributes every character of a story carries.
using System;

namespace InDesignServer.Stub
{
    // A swatch without colour values ("None").
    public class Swatch : INamed
    {
        public Swatch(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class ColorSwatch : Swatch, Color
    {
        public ColorSwatch(string name, double[] values) : base(name)
        {
            Values = values;
        }

        internal double[] Values { get; }

        // Four CMYK percentages or three RGB values.
        public object[] ColorValue => Array.ConvertAll(Values, v => (object)v);
    }

    // A gradient swatch: the colour swatches of its stops, in order.
    public class GradientSwatch : Swatch, Gradient
    {
        public GradientSwatch(string name, ColorSwatch[] stops) : base(name)
        {
            GradientStops = new Coll(Array.ConvertAll(stops, s => new GradientStop { StopColor = s }));
        }

        public Coll GradientStops { get; }
    }

    public class GradientStop
    {
        public ColorSwatch StopColor { get; set; }
    }

    public class FontNode : Font
    {
        public FontNode(string family, string style)
        {
            FontFamily = family;
            FontStyleName = style;
        }

        public string FontFamily { get; }
        public string FontStyleName { get; }
    }

    public class StrokeStyleNode : INamed
    {
        public StrokeStyleNode(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class CharStyle : CharacterStyle, INamed
    {
        public string Name { get; set; }

        // Attributes the style sets; null leaves the paragraph's.
        internal string Font, FontStyle, Color, Capitalization, Position;
        internal double? Size, Skew;
        internal bool? Underline;
    }

    public class NestedStyleNode : NestedStyle
    {
        public dynamic AppliedCharacterStyle { get; set; }

        // A literal string, or an idNestedStyleDelimiters value.
        public dynamic Delimiter { get; set; }

        public int Repetition { get; set; }
        public bool Inclusive { get; set; }
    }

    public class ParaStyle : ParagraphStyle, INamed
    {
        public string Name { get; set; }
        public idJustification Justification { get; set; } = idJustification.idLeftAlign;
        public short DropCapLines { get; set; }
        public short DropCapCharacters { get; set; }
        public Coll NestedStyles => new Coll(Nested);

        internal readonly System.Collections.Generic.List<NestedStyleNode> Nested = new System.Collections.Generic.List<NestedStyleNode>();
        internal CharStyle Defaults = new CharStyle();
    }

    // The resolved attributes of one character; runs of equal attributes make a text style range.
    internal sealed class Attr : IEquatable<Attr>
    {
        public ParaStyle Para;
        public CharStyle Char;
        public string Font, FontStyle;
        public double Size, Skew;
        public Swatch Color;
        public idCapitalization Caps;
        public idPosition Pos;
        public bool Underline;

        public bool Equals(Attr o) => o != null && Para == o.Para && Char == o.Char && Font == o.Font && FontStyle == o.FontStyle && Size == o.Size
            && Skew == o.Skew && Color == o.Color && Caps == o.Caps && Pos == o.Pos && Underline == o.Underline;

        public override bool Equals(object obj) => Equals(obj as Attr);

        public override int GetHashCode() => (Font ?? "").GetHashCode() ^ Size.GetHashCode();
    }
}
