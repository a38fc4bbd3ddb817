/*
 * Checks the step that writes analysed articles back into the opened document's XML structure.
 * Each test analyses a document, calls DrawStructure with the articles file, then walks the
 * elements under Root through the dynamic XMLElements collections. The assertions show each
 * article becoming an Article element whose contents are its text with paragraphs joined by a
 * carriage return, with one child per tagged part. They also show that a tag file which fails to
 * parse stops all drawing, and that inserted metadata text leaves later articles on their own
 * text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Indd2xml_API.Server.Tests
{
    public class DrawingTests
    {
        /// <summary>The elements under element, depth first, as "tag: tagged text".</summary>
        private static IEnumerable<(string Tag, string Text, dynamic Element)> Elements(object parent)
        {
            // The collections are reached by dynamic binding. Indexes run from 1 to Count, and
            // each child is yielded before its descendants, which gives pre-order.
            dynamic element = parent;
            for (int i = 1; i <= element.XMLElements.Count; i++)
            {
                dynamic child = element.XMLElements[i];
                yield return ((string)child.MarkupTag.Name, (string)child.Contents, child);
                // The cast to object keeps this call statically bound. Passing the dynamic child
                // directly would make the call, and so this foreach, dynamic.
                foreach (var grandChild in Elements((object)child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Direct children only, in collection order. For elements marking up one story this order
        /// follows the text.
        /// </summary>
        private static List<(string Tag, string Text)> Children(object parent)
        {
            dynamic element = parent;
            var children = new List<(string, string)>();
            for (int i = 1; i <= element.XMLElements.Count; i++)
                children.Add(((string)element.XMLElements[i].MarkupTag.Name, (string)element.XMLElements[i].Contents));
            return children;
        }

        /// <summary>
        /// Looks the root element up by name in the document's element collection.
        /// </summary>
        private static object Root(Indd indd) => indd.CurrentDocument.XMLElements["Root"];

        [Fact]
        public void DrawStructureTagsEachArticleAndItsParts()
        {
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document("<spread><page>" + AnalysisTests.TwoArticles + "</page></spread>" + AnalysisTests.TwoStories)))
            {
                t.Analyse(indd);
                // DrawStructure runs after Analyse and is given the articles file path.
                indd.DrawStructure(t.File("articles.xml"));

                var articles = Elements(Root(indd)).Where(e => e.Tag == "Article").ToList();
                // An element over story text returns the story's characters between its start and
                // end. An article covering two paragraphs therefore shows them joined by the
                // story's carriage return.
                Assert.Equal(new[] { "Premier titre\rPremier texte", "Second titre\rSecond texte" }, articles.Select(a => a.Text));
                Assert.Equal(new[] { ("TITRE", "Premier titre"), ("TEXTE", "Premier texte") }, Children((object)articles[0].Element));
                Assert.Equal(new[] { ("TITRE", "Second titre"), ("TEXTE", "Second texte") }, Children((object)articles[1].Element));
            }
        }

        [Fact]
        public void TheTagFileAddsItsTagsOrNothingIsDrawn()
        {
            using (var t = new TestFolder())
            {
                // Declares two extra tags, which must appear in the document's tag list after
                // drawing.
                File.WriteAllText(t.File("tags.xml"), "<tags><tag name='Rubrique'/><tag name='Signature'/></tags>");
                string document = t.Document(@"
  <spread><page><textFrame bounds='50,36,300,290' story='s'/></page></spread>
  <story name='s'><p style='Titre'>Titre</p><p style='Texte'>Texte</p></story>");
                using (var indd = t.Open(document))
                {
                    t.Analyse(indd);
                    indd.DrawStructure(t.File("articles.xml"));

                    dynamic tags = indd.CurrentDocument.XMLTags;
                    var names = Enumerable.Range(1, (int)tags.Count).Select(i => (string)tags[i].Name).ToList();
                    Assert.Contains("Rubrique", names);
                    Assert.Contains("Signature", names);
                    Assert.Contains(Elements(Root(indd)), e => e.Tag == "Article");
                }

                // Unclosed XML: the same document, reopened fresh, must end with a single tag and
                // no element under Root.
                File.WriteAllText(t.File("tags.xml"), "<tags><tag name='Rubrique'>");
                using (var indd = t.Open(document))
                {
                    t.Analyse(indd);
                    indd.DrawStructure(t.File("articles.xml"));

                    Assert.Equal(1, (int)indd.CurrentDocument.XMLTags.Count);
                    Assert.Empty(Elements(Root(indd)));
                }
            }
        }

        [Fact]
        public void ArticlesSharingAStoryLandOnTheirTextAfterInsertedMetadata()
        {
            // One story holds both articles, and the photo lies inside its frame near the top, so
            // only the first article gains a visuel.
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document(@"
  <spread><page>
    <textFrame bounds='50,36,300,290' story='s'/>
    <rectangle bounds='55,100,75,200' image='photo.jpg'/>
  </page></spread>
  <story name='s'>
    <p style='Titre'>Premier titre</p><p style='Texte'>Premier texte</p>
    <p style='Titre'>Second titre</p><p style='Texte'>Second texte</p>
  </story>")))
            {
                t.Analyse(indd);
                indd.DrawStructure(t.File("articles.xml"));

                var articles = Elements(Root(indd)).Where(e => e.Tag == "Article").ToList();
                Assert.Equal(2, articles.Count);
                // Both articles share one parent element.
                Assert.Same((object)articles[0].Element.Parent, (object)articles[1].Element.Parent);
                var first = Children((object)articles[0].Element);
                // The visuel's text is added under the first article after its TEXTE. A string
                // added under an element over story text is inserted at that element's end, so it
                // becomes the third child.
                Assert.Equal(new[] { ("TITRE", "Premier titre"), ("TEXTE", "Premier texte") }, first.Take(2));
                Assert.Equal("visuel", first[2].Item1);
                Assert.Contains("photo.jpg", first[2].Item2);
                // The insertion shifted every later markup range by its length, so the second
                // article's parts still cover their own paragraphs. For example, 20 inserted
                // characters move a TITRE at 28..40 to 48..60.
                Assert.Equal(new[] { ("TITRE", "Second titre"), ("TEXTE", "Second texte") }, Children((object)articles[1].Element));
            }
        }
    }
}
