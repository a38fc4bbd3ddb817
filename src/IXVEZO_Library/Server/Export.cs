/*
 * Holds the export settings that InddManager.ExportItem copies onto the server's JPEG export
 * preferences before an item exports. Each enum is cast to its int on the way, and
 * ExportResolution is passed through as a plain number.
 */
namespace IXVEZO_Library.Server
{
    /// <summary>
    /// Parameters of an export. No enum member is 0: SpecificSettings takes 0 for "not set".
    /// </summary>
    public class Export
    {
        public enum ExportQualities { onQualityLowest = 1, onQualityLow, onQualityMedium, onQualityHigh, onQualityMaximum }

        public enum ExportColors { onColorsJPEG = 1, onColorsGray, onColorsCMYK }

        public enum ExportFormats { BaselineEncoding = 1, ProgressiveEncoding }

        public enum ExportRanges { ExportAll = 1, ExportPageRange }

        public ExportColors ExportColor { get; set; }
        public ExportFormats ExportFormat { get; set; }
        public ExportQualities ExportQuality { get; set; }
        public ExportRanges ExportRange { get; set; }
        public int ExportResolution { get; set; }
        public bool ExportSpread { get; set; }
    }
}
