/*
 * Checks the analysis step that turns an opened layout into article XML. Each test builds a
 * document from inline markup in a TestFolder, opens it, runs Analyse and queries the returned
 * XmlDocument with XPath. The assertions fix how frames are grouped into articles, how images,
 * captions and credits are attached by position, how a boxed story moves into the nearest article,
 * and how style rules pick a tag in file order. Frame bounds read as top, left, bottom, right,
 * which is what puts the two shared frames side by side.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace Indd2xml_API.Server.Tests
{
    public class AnalysisTests
    {
        // Two stories side by side at the top of the page, each a title and its text.
        internal const string TwoArticles = @"
    <textFrame bounds='50,36,300,290' story='premier'/>
    <textFrame bounds='50,305,300,559' story='second'/>";

        /// <summary>
        /// Paragraphs in styles Titre and Texte come out as the TITRE and TEXTE children asserted
        /// below. DrawingTests reuses both constants.
        /// </summary>
        internal const string TwoStories = @"
  <story name='premier'><p style='Titre'>Premier titre</p><p style='Texte'>Premier texte</p></story>
  <story name='second'><p style='Titre'>Second titre</p><p style='Texte'>Second texte</p></story>";

        /// <summary>
        /// Joins the text of every descendant contents element in document order, so a part whose
        /// text is split over several runs still compares as one string. Gives an empty string when
        /// there are none.
        /// </summary>
        private static string Text(XmlNode node) => string.Concat(node.SelectNodes(".//contents").Cast<XmlNode>().Select(c => c.InnerText));

        /// <summary>
        /// Finds the top-level article whose TITRE holds a contents element equal to title, or
        /// null. title is pasted inside a single-quoted XPath literal, so it must not contain an
        /// apostrophe.
        /// </summary>
        private static XmlNode Article(XmlDocument xml, string title) => xml.SelectSingleNode("/document/article[TITRE//contents='" + title + "']");

        [Fact]
        public void AnalyseBasicXmlGroupsTheRunsIntoArticles()
        {
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document("<spread><page>" + TwoArticles + @"
    <rectangle bounds='320,36,500,290' image='photo.jpg'/>
    <textFrame bounds='505,36,530,290' story='legende'/>
  </page></spread>" + TwoStories + @"
  <story name='legende'><p style='Legende'>Une legende</p></story>")))
            {
                XmlDocument xml = t.Analyse(indd);

                XmlNodeList articles = xml.SelectNodes("/document/article");
                // index numbers the articles from 1, and the left-hand frame's story comes first.
                Assert.Equal(new[] { "1", "2" }, articles.Cast<XmlNode>().Select(a => a.Attributes["index"].Value));
                Assert.Equal("Premier titre", Text(articles[0].SelectSingleNode("TITRE")));
                Assert.Equal("Premier texte", Text(articles[0].SelectSingleNode("TEXTE")));
                Assert.Equal("Second titre", Text(articles[1].SelectSingleNode("TITRE")));
                Assert.Equal("Second texte", Text(articles[1].SelectSingleNode("TEXTE")));
                // The caption frame starts 5 below the photo (505 against 500) in the same column,
                // 36 to 290. The photo's visuel is therefore marked attached and takes the caption
                // text as LEGENDE.
                XmlNode visual = xml.SelectSingleNode("//visuel[@src='photo.jpg']");
                Assert.Equal("True", visual.Attributes["attachedLEGENDE"].Value);
                Assert.Equal("Une legende", Text(visual.SelectSingleNode("LEGENDE")));
            }
        }

        [Fact]
        public void StyleRulesMatchInOrder()
        {
            using (var t = new TestFolder())
            {
                // The assertions below show that the first matching rule wins. ParaStyle without
                // UseRegEx matches part of the name regardless of case, and FontSize takes ranges
                // and single sizes separated by ';'.
                File.WriteAllText(t.File("map.xml"), @"<Items>
  <Item ParaStyle='^Titre$' UseRegEx='True' Tag='EXACT'/>
  <Item ParaStyle='titre' FontSize='8-12; 14' Tag='SMALL'/>
  <Item ParaStyle='Titre' Tag='OTHER'/>
  <Item CharStyle='Gras Fort' Tag='BOLD'/>
  <Item ParaStyle='Taille' FontSize='10' Tag='BAD'/>
</Items>");
                var styles = new CStyles(TestFolder.Log);
                Assert.True(styles.OpenStyleDefs(t.File("map.xml")));

                // Titre fits rules 1, 2 and 3; rule 1 comes first, so EXACT.
                Assert.Equal("EXACT", styles.GetStyleDefs("Titre", "[None]", "Bold", "20", "Myriad").Tag);
                // Sous Titre fails ^Titre$ but holds 'titre' when case is ignored. Size 10 lies in
                // 8-12, and 14 is listed, so both lookups give SMALL.
                Assert.Equal("SMALL", styles.GetStyleDefs("Sous Titre", "[None]", "Bold", "10", "Myriad").Tag);
                Assert.Equal("SMALL", styles.GetStyleDefs("Sous Titre", "[None]", "Bold", "14", "Myriad").Tag);
                // Size 13 is in neither 8-12 nor 14, so rule 2 fails and rule 3 gives OTHER.
                Assert.Equal("OTHER", styles.GetStyleDefs("Sous Titre", "[None]", "Bold", "13", "Myriad").Tag);
                // 'Gras Fort' matches grasfort, so spaces and case are ignored for character
                // styles.
                Assert.Equal("BOLD", styles.GetStyleDefs("Texte", "grasfort", "Bold", "10", "Myriad").Tag);
                // Regular text in Texte with no character style fits no rule and gives null.
                Assert.Null(styles.GetStyleDefs("Texte", "[None]", "Regular", "10", "Myriad"));
                // Only rule 5 matches Taille, and its size test cannot read 'grand' as a number,
                // so the lookup throws. Assert.Throws requires exactly Exception, not a subclass.
                Assert.Throws<Exception>(() => styles.GetStyleDefs("Taille", "[None]", "Regular", "grand", "Myriad"));
            }
        }

        [Fact]
        public void ACreditIsAttachedToTheNearestImage()
        {
            // The credit spans 400 to 559 across, which is inside the right image's 305 to 559 and
            // clear of the left image's 36 to 290. It starts 5 below the images' bottom of 500.
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document("<spread><page>" + TwoArticles + @"
    <rectangle bounds='320,36,500,290' image='gauche.jpg'/>
    <rectangle bounds='320,305,500,559' image='droite.jpg'/>
    <textFrame bounds='505,400,515,559' story='credit'/>
  </page></spread>" + TwoStories + @"
  <story name='credit'><p style='Credit'>Photo X</p></story>")))
            {
                XmlDocument xml = t.Analyse(indd);

                Assert.Equal("Photo X", Text(xml.SelectSingleNode("//visuel[@src='droite.jpg']/CREDIT")));
                Assert.Null(xml.SelectSingleNode("//visuel[@src='gauche.jpg']/CREDIT"));
            }
        }

        [Fact]
        public void ASubArticleMovesIntoTheNearestArticle()
        {
            // The box 310,305,400,559 starts 10 below the second frame's bottom of 300, in the
            // same column. It nests under the Second titre article instead of making a third
            // top-level one.
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document("<spread><page>" + TwoArticles + @"
    <textFrame bounds='310,305,400,559' story='encadre'/>
  </page></spread>" + TwoStories + @"
  <story name='encadre'><p style='Encadre'>Un encadre</p></story>")))
            {
                XmlDocument xml = t.Analyse(indd);

                Assert.Equal(2, xml.SelectNodes("/document/article").Count);
                XmlNode sub = Article(xml, "Second titre").SelectSingleNode("article");
                // The nested article carries subArticle and keeps its own part tag, ENCADRE.
                Assert.Equal("True", sub.Attributes["subArticle"].Value);
                Assert.Equal("Un encadre", Text(sub.SelectSingleNode("ENCADRE")));
            }
        }

        [Fact]
        public void AnImageGoesToTheArticleItOverlapsMost()
        {
            // The photo crosses the first frame over 250 to 290 (40 units) and the second over 305
            // to 500 (195 units), so the second article takes it.
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document("<spread><page>" + TwoArticles + @"
    <rectangle bounds='55,250,80,500' image='photo.jpg'/>
  </page></spread>" + TwoStories)))
            {
                XmlDocument xml = t.Analyse(indd);
                Assert.NotNull(Article(xml, "Second titre").SelectSingleNode("visuel[@src='photo.jpg']"));
                Assert.Null(Article(xml, "Premier titre").SelectSingleNode("visuel"));
            }
        }

        [Fact]
        public void TextOnAPathIsGroupedIntoAnArticle()
        {
            // The slogan story runs along an oval's path rather than sitting in a text frame, and
            // still yields an article of its own, found by its title.
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document("<spread><page>" + TwoArticles + @"
    <oval bounds='320,36,480,196'><textPath story='slogan'/></oval>
  </page></spread>" + TwoStories + @"
  <story name='slogan'><p style='Titre'>Un slogan</p></story>")))
            {
                XmlDocument xml = t.Analyse(indd);
                Assert.Equal("Un slogan", Text(Article(xml, "Un slogan").SelectSingleNode("TITRE")));
            }
        }

        [Fact]
        public void AnalyseBasicXmlFailsWithoutItsFiles()
        {
            using (var t = new TestFolder())
            using (var indd = t.Open(t.Document("<spread><page>" + TwoArticles + "</page></spread>" + TwoStories)))
            {
                t.Extract(indd);

                // missing.xml was never written in this fresh folder, so the basic XML input is
                // absent and the call returns false.
                Assert.False(indd.AnalyseBasicXml(t.File("missing.xml"), t.File("sort.xml"), t.File("articles.xml")));
                // Points the style rules at a path never written, so the second call fails on the
                // style file.
                t.Preferences.UserPreferences.StyleFileName = t.File("missing-styles.xml");
                Assert.False(indd.AnalyseBasicXml(t.File("basic.xml"), t.File("sort.xml"), t.File("articles.xml")));
                // Failed calls leave neither output file behind.
                Assert.False(File.Exists(t.File("sort.xml")) || File.Exists(t.File("articles.xml")));
            }
        }
    }
}
