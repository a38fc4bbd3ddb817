/*
 * Builds a CFont from a dynamically read InDesign style: name and style come from AppliedFont,
 * whether it is a plain string or a Font object; the fill color becomes a name plus either one
 * color value or one value per gradient stop; and the capitalization and position enums are stored
 * as their names.
 */
using System;
using NLog;
using System.Collections.Concurrent;

using Indd2xml_PlugIn;
using InDesignServer;

namespace Indd2xml_API.Server
{
  public partial class ExtractContent
  {
		private CFont GetFontAttributes(dynamic style)
		{
			CFont font = new CFont()
				;
			if (style.AppliedFont.GetType().Name.Equals("String"))
			{
				font.Name = style.AppliedFont;
				font.Style = style.FontStyle;
			}
			else
			{
				Font afont = style.AppliedFont;
				if (afont != null)
				{
					font.Name = afont.FontFamily;
					// If reading the style throws, the error is swallowed and the font keeps its
					// family name with no style.
					try
					{
						if (style.FontStyle is string)
						{
							font.Style = style.FontStyle;
						}
						else
						{
							font.Style = afont.FontStyleName;
						}
					}
					catch { }
				}
			}
			if (style.FillColor != null)
			{
				dynamic color = style.FillColor;
				font.Color = color.Name;
				if (!font.Color.Equals("None"))
				{
					if (color is Color)
						font.ColorValue = color.ColorValue;
					else if (color is Gradient)
					{
						font.ColorValue = new object[color.GradientStops.Count];
						// GradientStops is read from index 1 here, so stop i lands in slot i-1;
						// for example, three stops fill slots 0 to 2.
						for (int i = 1; i <= color.GradientStops.Count; i++)
						{
							font.ColorValue[i - 1] = color.GradientStops[i].StopColor.ColorValue;
						}
					}
				}
			}
			font.Capitalization = ((idCapitalization)style.Capitalization).ToString();
			font.Size = style.PointSize;
			font.Strike = style.Skew;
			font.Underline = style.Underline;
			font.Position = ((idPosition)style.Position).ToString();
			return font;
		}
	}
}
