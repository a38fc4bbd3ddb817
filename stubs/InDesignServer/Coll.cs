// Stand-in for the layout server (a host program that is not rebuilt): one collection type for
// every collection interface the library reads. Indexes are 1-based as on the server; a negative
// index counts from the end, a string picks the first item of that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace InDesignServer.Stub
{
    internal interface INamed
    {
        string Name { get; }
    }

    internal static class Fail
    {
        // What the library never changes is read-only here.
        public static Exception ReadOnly => new NotSupportedException("stand-in: read-only");
    }

    public class Coll : Tables, TextFrames, TextStyleRanges, Words, XMLAttributes, Cells, Characters, Groups, Lines,
        NestedStyles, Objects, PageItems, Pages, Paragraphs, Rows, Spreads, Texts
    {
        private readonly Func<int> count;
        private readonly Func<int, object> at;

        public Coll(Func<int> count, Func<int, object> at)
        {
            this.count = count;
            this.at = at;
        }

        public Coll(IEnumerable items)
        {
            var list = items.Cast<object>().ToList();
            count = () => list.Count;
            at = i => list[i];
        }

        public int Count => count();

        public dynamic this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    var found = this.Cast<object>().FirstOrDefault(o => (o as INamed)?.Name == name);
                    return found ?? throw new ArgumentException("No object named " + name);
                }

                int n = Count, i = Convert.ToInt32(Index);
                if (i < 0)
                    i += n + 1;
                if (i < 1 || i > n)
                    throw new ArgumentOutOfRangeException(nameof(Index), Index, "Index out of range 1.." + n);
                return at(i - 1);
            }
        }

        public dynamic ItemByID(object ID) => this.Cast<dynamic>().FirstOrDefault(o => o.Id == Convert.ToInt32(ID)) ?? throw new ArgumentException("No object with id " + ID);

        public dynamic FirstItem() => this[1];

        public dynamic LastItem() => this[-1];

        // Texts: the text from the start of From to the end of To, both text objects of one story.
        public Objects ItemByRange(object From, object To)
        {
            var from = (Range)From;
            var to = (Range)To;
            if (from.Story != to.Story)
                throw new ArgumentException("Both ends must lie in the same story");
            return new Coll(new[] { new Range(from.Story, Math.Min(from.Start, to.Start), Math.Max(from.End, to.End), RangeKind.Text) });
        }

        public IEnumerator GetEnumerator()
        {
            int n = Count;
            for (int i = 0; i < n; i++)
                yield return at(i);
        }
    }
}
