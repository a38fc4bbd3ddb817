using System;
using Microsoft.CSharp.RuntimeBinder;

namespace IXVEZO_Library.Server
{
    /// <summary>
    /// Helpers over the layout server's objects, all reached late-bound.
    /// </summary>
    public static class InddManager
    {
        /// <summary>
        /// The server's export formats.
        /// </summary>
        public enum idExport { idJpeg = 1246775072 }

        /// <summary>
        /// Gets the item's content type as an int; an item without one, such as a group, gives 0.
        /// </summary>
        public static int GetContentType(dynamic item)
        {
            try
            {
                return (int)item.ContentType;
            }
            catch (RuntimeBinderException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Unlocks the item and then its parents, up to the first parent that has no Locked
        /// member (a page, a spread).
        /// </summary>
        public static void UnlockParentItem(dynamic item)
        {
            try
            {
                while (item != null)
                {
                    if (item.Locked)
                    {
                        item.Locked = false;
                    }
                    item = item.Parent;
                }
            }
            catch (RuntimeBinderException)
            {
            }
        }

        /// <summary>
        /// True when the label carries a JSON object, "{...}".
        /// </summary>
        public static bool IsMelodyItem(string label)
        {
            return !string.IsNullOrEmpty(label) && label.IndexOf('{') >= 0 && label.LastIndexOf('}') > label.IndexOf('{');
        }

        /// <summary>
        /// Gets the JSON object of the label: from its first "{" to its last "}".
        /// </summary>
        public static string GetJsonString(string label)
        {
            int start = label.IndexOf('{');
            return label.Substring(start, label.LastIndexOf('}') - start + 1);
        }

        /// <summary>
        /// Gets "#RRGGBB" of a colour swatch; a swatch without colour values ("None", a gradient)
        /// gives an empty string.
        /// </summary>
        public static string GetHexaColorFromSwatch(dynamic swatch)
        {
            try
            {
                return GetHexaColorFromCMYKorRGB((object[])swatch.ColorValue);
            }
            catch (RuntimeBinderException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets "#RRGGBB" of four CMYK percentages (0-100) or three RGB values (0-255); any other
        /// count gives an empty string.
        /// </summary>
        public static string GetHexaColorFromCMYKorRGB(object[] values)
        {
            double r, g, b;
            switch (values == null ? 0 : values.Length)
            {
                case 4:
                    double k = 1 - Convert.ToDouble(values[3]) / 100;
                    r = 255 * (1 - Convert.ToDouble(values[0]) / 100) * k;
                    g = 255 * (1 - Convert.ToDouble(values[1]) / 100) * k;
                    b = 255 * (1 - Convert.ToDouble(values[2]) / 100) * k;
                    break;
                case 3:
                    r = Convert.ToDouble(values[0]);
                    g = Convert.ToDouble(values[1]);
                    b = Convert.ToDouble(values[2]);
                    break;
                default:
                    return string.Empty;
            }

            return string.Format("#{0:X2}{1:X2}{2:X2}", (int)Math.Round(r, MidpointRounding.AwayFromZero), (int)Math.Round(g, MidpointRounding.AwayFromZero), (int)Math.Round(b, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Exports the item to fileName in the given format, with the parameters set on the
        /// server's JPEG export preferences first.
        /// </summary>
        public static void ExportItem(InDesignServer.Document document, dynamic item, string fileName, idExport format, Export exportParameter = null)
        {
            if (exportParameter != null)
            {
                dynamic application = ((dynamic)document).Parent;
                dynamic preferences = application.JPEGExportPreferences;
                preferences.JPEGQuality = (int)exportParameter.ExportQuality;
                preferences.JPEGRenderingStyle = (int)exportParameter.ExportFormat;
                preferences.JPEGExportRange = (int)exportParameter.ExportRange;
                preferences.ExportingSpread = exportParameter.ExportSpread;
                preferences.ExportResolution = exportParameter.ExportResolution;
                preferences.JPEGColorSpace = (int)exportParameter.ExportColor;
            }

            item.ExportFile((int)format, fileName);
        }
    }
}
