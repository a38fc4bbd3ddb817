using System.Collections.Generic;
using System.Linq;

namespace DAJ_Library.Server.Structure
{
    /// <summary>
    /// The containers of one article and the box that bounds them. Articles.AddContainer creates
    /// an article with its first container, so it is never empty.
    /// </summary>
    public class Article : List<Container>
    {
        public int ArticleIndex { get; set; }

        public double Left => this.Min(c => c.MinLeft);

        public double Top => this.Min(c => c.MinTop);

        public double Width => this.Max(c => c.MinLeft + c.Width) - Left;

        public double Height => this.Max(c => c.MinTop + c.Height) - Top;
    }
}
