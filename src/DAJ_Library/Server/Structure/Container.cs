namespace DAJ_Library.Server.Structure
{
    /// <summary>
    /// One text frame or visual as a box on a single plane on which the pages lie side by side.
    /// Page n after the first starts 2n page widths to the right, so a page width of gap lies
    /// between two pages and boxes on different pages never meet, even when they overhang.
    /// </summary>
    public class Container
    {
        private readonly double _pageWidth;
        private double _bottom;

        public Container(double pageWidth, int objectId)
        {
            _pageWidth = pageWidth;
            ObjectId = objectId;
        }

        public int ArticleIndex { get; set; }

        public int ObjectId { get; }

        public double MinLeft { get; private set; }

        public double MinTop { get; private set; }

        public double Width { get; private set; }

        public double Height => _bottom - MinTop;

        /// <summary>
        /// Places the box. Only pageRelative (the page minus the first page) sets where the page
        /// lies; the bounds are relative to the page. margin widens the box on every side; the
        /// callers pass 0, so the box is the frame's bounds.
        /// </summary>
        public void AddInformations(int spreadIndex, int pageIndex, int pageRelative, int page, double left, double top, double right, double bottom, int margin)
        {
            MinLeft = pageRelative * 2 * _pageWidth + left - margin;
            MinTop = top - margin;
            Width = right - left + 2 * margin;
            _bottom = bottom + margin;
        }

        /// <summary>
        /// Cuts the box at the baseline, where the next article starts in the same frame.
        /// </summary>
        public void UpdateBottom(double baseLine)
        {
            _bottom = baseLine;
        }
    }
}
