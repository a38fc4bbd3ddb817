using System.Collections.Generic;

namespace DAJ_Library.Server
{
    /// <summary>
    /// A frame's box for Attachment: an image (or table) and the frames attached to it, or a frame
    /// to attach. index is the bloc's place in its list.
    /// </summary>
    public class Bloc
    {
        public Bloc(int index)
        {
            Index = index;
        }

        public int Index { get; }

        public int Id { get; set; }

        public double Top { get; set; }

        public double Left { get; set; }

        public double Bottom { get; set; }

        public double Right { get; set; }

        public List<Bloc> LinkedItem { get; } = new List<Bloc>();
    }
}
