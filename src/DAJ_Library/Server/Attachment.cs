using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace DAJ_Library.Server
{
    /// <summary>
    /// Links frames (captions, credits) to the image they belong to.
    /// </summary>
    public class Attachment
    {
        private readonly Logger _log;

        public Attachment(Logger log)
        {
            _log = log;
        }

        public List<Bloc> ImageList { get; } = new List<Bloc>();

        public List<Bloc> AttachedList { get; } = new List<Bloc>();

        /// <summary>
        /// Grows each attached frame by step on each side, again and again up to a page width,
        /// until it meets one or more images, and links it to the nearest of them. Returns false
        /// when there is nothing to attach or no image.
        /// </summary>
        public bool MakeAttachment(double step, double pageWidth)
        {
            if (AttachedList.Count == 0 || ImageList.Count == 0)
                return false;

            foreach (var attached in AttachedList)
            {
                Bloc image = null;
                for (var grow = step; image == null && grow <= pageWidth; grow += step)
                    image = ImageList.Where(i => i.Left <= attached.Right + grow && i.Right >= attached.Left - grow && i.Top <= attached.Bottom + grow && i.Bottom >= attached.Top - grow)
                        .OrderBy(i => Distance(i, attached)).FirstOrDefault();

                if (image == null)
                    _log.Warn("The frame {0} meets no image", attached.Id);
                else
                    image.LinkedItem.Add(attached);
            }

            return true;
        }

        /// <summary>
        /// Squared gap between two boxes, 0 when they overlap.
        /// </summary>
        private static double Distance(Bloc a, Bloc b)
        {
            var x = Math.Max(0, Math.Max(a.Left - b.Right, b.Left - a.Right));
            var y = Math.Max(0, Math.Max(a.Top - b.Bottom, b.Top - a.Bottom));
            return x * x + y * y;
        }
    }
}
