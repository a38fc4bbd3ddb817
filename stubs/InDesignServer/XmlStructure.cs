// Stand-in for the layout server (a host program that is not rebuilt): the document's XML
// structure, kept in memory. An element marks up a whole story, a range of a story's text, or
// holds text of its own. A string added under an element that marks up story text is inserted
// into the story at the end of that element's range: the text and every markup range after it
// move along.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace InDesignServer.Stub
{
    public class XmlTagNode : XMLTag, INamed
    {
        public string Name { get; set; }
        public dynamic TagColor { get; set; }
    }

    public class XmlTagsColl : XMLTags
    {
        private readonly List<XmlTagNode> tags = new List<XmlTagNode>();

        public int Count => tags.Count;
        public dynamic this[object Index] => new Coll(tags)[Index];
        public IEnumerator GetEnumerator() => tags.GetEnumerator();

        // Adding a name that exists gives the existing tag.
        public XMLTag Add(object Name = null, object TagColor = null)
        {
            var tag = Get((string)Name);
            if (TagColor != null && !(TagColor is Missing))
                tag.TagColor = TagColor;
            return tag;
        }

        internal XmlTagNode Get(string name)
        {
            var tag = tags.Find(t => t.Name == name);
            if (tag == null)
            {
                XmlConvert.VerifyName(name);
                tags.Add(tag = new XmlTagNode { Name = name, TagColor = idUIColors.idLightBlue });
            }
            return tag;
        }
    }

    public class XmlElementNode : XMLElement, INamed
    {
        internal readonly Doc Doc;
        internal readonly XmlElementNode Up;
        internal readonly List<XmlElementNode> Children = new List<XmlElementNode>();
        internal StoryNode Story;
        internal bool WholeStory;
        internal int S, E;
        internal string Own;

        internal XmlElementNode(Doc doc, XmlTagNode tag, XmlElementNode up)
        {
            Doc = doc;
            MarkupTag = tag;
            Up = up;
        }

        public XmlTagNode MarkupTag { get; }
        string INamed.Name => MarkupTag.Name;
        public dynamic Parent => (object)Up ?? Doc;
        public XMLElements XMLElements => new XmlElementsColl(Doc, this);
        public XMLAttributes XMLAttributes => new Coll(new object[0]);

        // The marked-up text, or the element's own text, or its children's.
        public dynamic Contents => Story != null ? Story.Text(Start, End) : Own ?? string.Concat(Children.Select(c => (string)c.Contents));

        internal int Start => WholeStory ? 0 : S;
        internal int End => WholeStory ? Story.Chars.Count : E;

        internal bool Contains(XmlElementNode e)
        {
            for (; e != null; e = e.Up)
                if (e == this)
                    return true;
            return false;
        }
    }

    public class XmlElementsColl : XMLElements
    {
        private readonly Doc doc;
        private readonly XmlElementNode owner; // null: the document's elements, Root alone

        internal XmlElementsColl(Doc doc, XmlElementNode owner)
        {
            this.doc = doc;
            this.owner = owner;
        }

        private List<XmlElementNode> List => owner?.Children ?? new List<XmlElementNode> { doc.Root };

        public int Count => List.Count;
        public dynamic this[object Index] => new Coll(List)[Index];
        public IEnumerator GetEnumerator() => List.GetEnumerator();

        // Content: nothing, a string, a story, or a text range (character, paragraph, ...).
        public XMLElement Add(object MarkupTag, object XMLContent = null)
        {
            if (owner == null)
                throw new InvalidOperationException("A document has one root element");
            var tag = MarkupTag as XmlTagNode ?? doc.XMLTags.Get((string)MarkupTag);
            var e = new XmlElementNode(doc, tag, owner);
            var story = owner.Story;
            switch (XMLContent is Missing ? null : XMLContent)
            {
                case null:
                    e.Story = story;
                    e.S = e.E = story != null ? owner.End : 0;
                    break;
                case string text when story != null:
                    e.Story = story;
                    e.S = e.E = owner.End;
                    story.Insert(e.S, text);
                    foreach (var m in doc.Elements.Where(m => m.Story == story && !m.WholeStory))
                    {
                        if (m.Contains(owner))
                            m.E += text.Length;
                        else if (m.S >= e.S)
                        {
                            m.S += text.Length;
                            m.E += text.Length;
                        }
                        else if (m.E > e.S)
                            m.E += text.Length;
                    }
                    e.E += text.Length;
                    break;
                case string text:
                    e.Own = text;
                    break;
                case StoryNode s:
                    if (s.AssociatedXMLElement != null)
                        throw new InvalidOperationException("The story is already tagged");
                    e.Story = s;
                    e.WholeStory = true;
                    s.AssociatedXMLElement = e;
                    break;
                case Range r:
                    if (story != null && (story != r.Story || r.Start < owner.Start || r.End > owner.End))
                        throw new ArgumentException("The text lies outside the parent element's text");
                    e.Story = r.Story;
                    e.S = r.Start;
                    e.E = r.End;
                    break;
                default:
                    throw new NotSupportedException("stand-in: cannot mark up " + XMLContent.GetType().Name);
            }

            // Elements marking up text keep the text's order.
            int at = e.Story == null ? -1 : owner.Children.FindIndex(c => c.Story == e.Story && c.Start > e.Start);
            owner.Children.Insert(at < 0 ? owner.Children.Count : at, e);
            doc.Elements.Add(e);
            return e;
        }
    }
}
