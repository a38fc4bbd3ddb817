/*
 * Tags the stories of an InDesign Server document with an XML structure described by an analysis
 * XML file. DrawStructure loads that file and an optional file of tag names, then DrawXmlStructure
 * walks the article elements recursively. For each text child it looks up the story by its
 * storyId, computes a character range from the paragraph index and length attributes, and adds XML
 * elements over those characters beneath a per-story element under Root. Stories used by several
 * articles are checked so that overlapping article ranges are not tagged as one block. Visual
 * attributes become metadata elements. DrawStructure creates the arrayStory cache, and the
 * range-tagging methods read position offsets from it, so it must exist before any range is
 * tagged.
 */
using System;
using System.Linq;
using System.Xml;
using System.Collections;
using System.Runtime.Serialization.Json;

using NLog;
using DAJ_Library.Server.Structure;
using InDesignServer;

namespace Indd2xml_API.Server
{
    partial class DrawArticleStructure
    {
        private Logger log;

        /// <summary>
        /// The InDesign document whose tag list, stories and XML structure are changed in place.
        /// </summary>
        private InDesignServer.Document document;
        private InDesignServer.Application application;

        /// <summary>
        /// Supplies UserPreferences.TagsFileName, the optional list of tag names added before
        /// drawing.
        /// </summary>
        private Preferences Preferences { get; set; }
        private Indd2xml_PlugIn.Server.IPlugIn PlugIn { get; set; }

        /// <summary>
        /// Maps a story id to its CStory wrapper, which holds offsets for the whole drawing run;
        /// DrawXmlStructure adds an entry before either range method casts it.
        /// </summary>
        private Hashtable arrayStory;

        private XMLElement lastCreatedObject;

        public DrawArticleStructure(Preferences preferences, InDesignServer.Document document, InDesignServer.Application application, Logger log, Indd2xml_PlugIn.Server.IPlugIn plugIn = null)
        {
            this.log = log;
            this.Preferences = preferences;
            this.document = document;
            this.application = application;
            this.PlugIn = plugIn;
        }

        /// <summary>
        /// Returns false if the input file or the tag file fails to load, or if drawing fails;
        /// otherwise it returns true.
        /// </summary>
        public bool DrawStructure(string inputFileName)
        {
            XmlDocument xmlTags = null;
            XmlDocument xmlDocument = null;
            try
            {
                this.log.Info("Loading the xml file");
                xmlDocument = new XmlDocument();
                xmlDocument.Load(inputFileName);
            }
            catch (Exception exception)
            {
                this.log.ErrorException(string.Format("Could not load the file: {0} - error: {1}", inputFileName, exception.Message), exception);
                return false;
            }

            // Takes the first document element found anywhere in the file; if there is none, the
            // null reaches DrawXmlStructure, whose catch turns the error into false.
            XmlElement xmlDocumentElement = (XmlElement)xmlDocument.SelectSingleNode("//document");

            // The tag file is optional; with no name set, tags are created only on demand by
            // AddXmlTag.
            if (!string.IsNullOrEmpty(this.Preferences.UserPreferences.TagsFileName))
            {
                try
                {
                    this.log.Info("Loading the xml tag file");
                    xmlTags = new XmlDocument();
                    xmlTags.Load(this.Preferences.UserPreferences.TagsFileName);
                }
                catch (Exception exception)
                {
                    this.log.ErrorException(string.Format("Could not load the file: {0} - error: {1}", Preferences.UserPreferences.TagsFileName, exception.Message), exception);
                    return false;
                }

                // Each name attribute of a tag element becomes a document tag, so the tags exist
                // before any element uses them.
                foreach (XmlNode xmlTag in xmlTags.SelectNodes("//tag/@name"))
                {
                    this.document.XMLTags.Add(xmlTag.InnerText);
                }
                xmlTags = null;
            }

            //Fill the hashtable
            this.arrayStory = new Hashtable();

            // The document's existing Root element is looked up by name; new story elements are
            // added beneath it.
            XMLElement root = this.document.XMLElements["Root"];

            // Only article elements that are direct children of the document element are drawn
            // here; deeper ones are reached through recursion.
            if (!this.DrawXmlStructure(xmlDocumentElement, "Article", root))
            {
                this.log.Error("Could not draw the xml structure");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tags the articles of xmlDocument (the analysed document, or an article for its nested
        /// articles) into the stories: in each story an article uses, one element tagged tagName
        /// over the article's range, holding one element per child tag over that child's range.
        /// </summary>
        private bool DrawXmlStructure(XmlElement xmlDocument, string tagName, XMLElement root)
        {
            try
            {
                // Gets the article tag once per level, creating it if the document lacks it.
                InDesignServer.XMLTag xmlTagArticle = this.AddXmlTag(tagName, null);
                foreach (XmlElement xmlArticle in xmlDocument.SelectNodes("./article"))
                {
                    int storyId = 0;
                    // True when any of this article's stories is also used by another article;
                    // only then is an overlap check worth doing.
                    bool multiArticle = this.ProcessMultiArticleStory(xmlDocument, xmlArticle, ref storyId);

                    // The article's element in each of its stories, by story id; null when its
                    // pieces of the story are tagged one by one.
                    Hashtable xmlElementArticles = new Hashtable();
                    InDesignServer.XMLElement xmlElementFirst = null;
                    foreach (XmlElement xmlChild in xmlArticle.ChildNodes)
                    {
                        // Nested articles are drawn by the recursion below, and visuals after the
                        // loop; every other child must carry a storyId attribute, or the lookup
                        // throws and the whole draw returns false.
                        if (xmlChild.Name.Equals("article") || xmlChild.Name.Equals("visuel"))
                            continue;

                        storyId = Convert.ToInt32(xmlChild.Attributes["storyId"].Value);
                        // The dynamic cast is needed to call ItemByID on the story collection.
                        InDesignServer.Story story = ((dynamic)this.document).Stories.ItemByID(storyId);
                        if (!this.arrayStory.ContainsKey(story.Id))
                            this.arrayStory.Add(story.Id, new CStory(story));
                        // Reuses the story's existing XML element; only an untagged story gets a
                        // new Story element under Root, linked to the story.
                        InDesignServer.XMLElement xmlElementStory = ((dynamic)story).AssociatedXMLElement ?? root.XMLElements.Add(this.AddXmlTag("Story", null), story);

                        // Positions in the XML count from 0, the story's Characters from 1.
                        int startPos = 0;
                        int endPos = 0;
                        // The article's range in a story is worked out only for the first child in
                        // that story; later children in the same story reuse the stored element or
                        // null.
                        if (!xmlElementArticles.ContainsKey(storyId))
                        {
                            int articleStart = 0;
                            int articleEnd = 0;
                            this.ComputeArticleCharacterRange(xmlArticle, storyId, ref articleStart, ref articleEnd);

                            // In a story other articles use too, a range running over one of theirs
                            // cannot be tagged.
                            bool overlap = false;
                            // The overlap scan runs only when this article shares a story and this
                            // particular story is used by more than one article.
                            if (multiArticle && this.MultiArticleUsingStory(xmlDocument, storyId))
                            {
                                // Scans every article in the whole file, nested ones included, and
                                // not only this level's siblings.
                                foreach (XmlElement xmlOther in xmlArticle.OwnerDocument.SelectNodes("//article"))
                                {
                                    int otherStart = 0;
                                    int otherEnd = 0;
                                    if (xmlOther != xmlArticle && this.FindMultiArticleStory(xmlOther, storyId))
                                    {
                                        this.ComputeArticleCharacterRange(xmlOther, storyId, ref otherStart, ref otherEnd);
                                        // Inclusive ranges: article 10..20 and another 20..30
                                        // overlap, because 20 <= 20 and 30 >= 10.
                                        overlap |= otherStart <= articleEnd && otherEnd >= articleStart;
                                    }
                                }
                            }
                            // The +1 moves the 0-based analysis positions onto InDesign's 1-based
                            // Characters.
                            xmlElementArticles[storyId] = overlap ? null : this.AddCharacterRangeToXmlStructureBegin(story, xmlElementStory, xmlTagArticle, articleStart + 1, articleEnd + 1);
                        }

                        // startPos and endPos start at 0 for each child; a child with no counted
                        // paragraph stays at 0..0, which becomes 1..1 below.
                        this.ComputeCharacterRange(xmlChild, ref startPos, ref endPos);
                        // With no shared article element, each child gets its own article element
                        // over just its range, so the child is still wrapped in an article tag.
                        InDesignServer.XMLElement xmlElementArticle = (InDesignServer.XMLElement)xmlElementArticles[storyId] ?? this.AddCharacterRangeToXmlStructureBegin(story, xmlElementStory, xmlTagArticle, startPos + 1, endPos + 1);
                        // An indexPara of 0 selects the character-range path rather than tagging a
                        // whole paragraph.
                        this.AddCharacterRangeToXmlStructure(story, xmlElementArticle, this.AddXmlTag(xmlChild.Name, null), startPos + 1, endPos + 1, 0);
                        // Remembers the first article element the loop created, where the visuals
                        // are attached.
                        xmlElementFirst = xmlElementFirst ?? xmlElementArticle;
                    }

                    // A visual's attributes (not its captions) go at the end of the article's
                    // first element; that text moves what follows it in the story.
                    foreach (XmlElement xmlVisuel in xmlArticle.SelectNodes("./visuel"))
                    {
                        // When no text child produced an element, the visual metadata goes under
                        // Root instead.
                        this.DrawMetDataStructure(xmlVisuel.CloneNode(false), xmlElementFirst ?? root);
                    }

                    // Nested articles are drawn the same way.
                    if (!this.DrawXmlStructure(xmlArticle, tagName, root))
                        return false;
                }
            }
            catch (Exception exception)
            {
                // Any failure inside this level or a nested one ends the draw with false; elements
                // added before the failure are not removed.
                this.log.ErrorException(string.Format("Could not draw the structure - error: {0}", exception.Message), exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds an element tagged with the node's name under root, adds one child element per
        /// attribute, tagged by the attribute name and given its value, then repeats this for each
        /// child element.
        /// </summary>
        private void DrawMetDataStructure(XmlNode node, XMLElement root)
        {
            InDesignServer.XMLTag rootTag = this.AddXmlTag(node.Name, null);
            InDesignServer.XMLElement rootElement = root.XMLElements.Add(rootTag);

            foreach (XmlAttribute attribute in node.Attributes)
            {
                rootElement.XMLElements.Add(attribute.Name, attribute.Value);
            }

            // Only child elements are drawn; text and comment nodes are not.
            foreach (XmlElement xmlChildNode in node.SelectNodes("*"))
            {
                this.DrawMetDataStructure(xmlChildNode, rootElement);
            }
            rootTag = null;
            rootElement = null;
        }

        /// <summary>
        /// Validates if the current article insert contains a story which is already used by another article
        /// </summary>
        /// <param name="xmlArticle">xml element article</param>
        /// <param name="storyId">story id</param>
        /// <returns>true - an item has been found</returns>
        private bool ProcessMultiArticleStory(XmlElement xmlDocument, XmlElement xmlArticle, ref int storyId)
        {
            foreach (XmlElement xmlChild in xmlArticle.ChildNodes)
            {
                switch (xmlChild.Name)
                {
                    case "article":
                    case "visuel":
                        break;

                    default:
                        // Returns at the first shared story and leaves its id in storyId; if none
                        // is shared, storyId holds the last id checked.
                        storyId = Convert.ToInt32(xmlChild.Attributes["storyId"].Value);
                        if (this.MultiArticleUsingStory(xmlDocument, storyId))
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// 
        /// Find a story in an article insert
        /// </summary>
        /// <param name="xmlArticle">xml element article</param>
        /// <param name="storyId">story id</param>
        /// <returns>true: the story exist in the xml article insert else false</returns>
        private bool FindMultiArticleStory(XmlElement xmlArticle, int storyId)
        {
            foreach (XmlElement xmlChild in xmlArticle.ChildNodes)
            {
                switch (xmlChild.Name)
                {
                    case "article":
                    case "visuel":
                        break;

                    default:
                        // The comparison is numeric, so a storyId written as "07" matches story 7.
                        if (storyId.Equals(Convert.ToInt32(xmlChild.Attributes["storyId"].Value)))
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Validate if the story number is already used by another article
        /// </summary>
        private bool MultiArticleUsingStory(XmlElement xmlDocument, int storyId)
        {
            int cnt = 0;
            // The choice of start node does not limit the search, since "//article" selects from
            // the root of the whole file.
            XmlElement xmlRoot = xmlDocument.Name.Equals("document") ? xmlDocument : (XmlElement)xmlDocument.ParentNode;
            foreach (XmlElement xmlArticle in xmlRoot.SelectNodes("//article"))
            {
                if (xmlArticle.SelectNodes(".//*[@storyId='" + storyId + "']").Count > 0)
                {
                    cnt++;
                    // Stops as soon as a second article is found; one article alone gives false.
                    if (cnt > 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Create a xml tag
        /// </summary>
        private InDesignServer.XMLTag AddXmlTag(string prefix, dynamic color)
        {
            InDesignServer.XMLTags tags;
            InDesignServer.XMLTag tag = null;

            tags = this.document.XMLTags;

            tag = this.GetXmlTag(tags, prefix);

            if (tag == null)
            {
                //no Tag found let's create one
                tag = tags.Add(prefix);

                if (color != null)
                {
                    // An idUIColors value is used directly; any other object must expose a
                    // TagColor, such as another tag, and that color is copied.
                    if (color.GetType().Name.Equals("idUIColors") == true)
                        tag.TagColor = color;
                    else
                        tag.TagColor = color.TagColor;
                }


            }

            return tag;
        }

        /// <summary>
        /// InDesign collections are 1-based, so the scan runs from 1 to Count and compares names
        /// exactly; it returns null when none matches.
        /// </summary>
        private InDesignServer.XMLTag GetXmlTag(XMLTags tags, string prefix)
        {
            for (int count = tags.Count, n = 1; n <= count; n++)
            {
                if (tags[n].Name.Equals(prefix))
                {
                    return tags[n];
                }
            }
            return null;
        }

        /// <summary>
        /// Widens startPos..endPos to span every TABLE and paragraph this article has in the given
        /// story; nested articles and visuals are skipped.
        /// </summary>
        private void ComputeArticleCharacterRange(XmlElement xmlArticle, int storyId, ref int startPos, ref int endPos)
        {
            int tmpId;
            int tmpStart = 0;
            int tmpEnd = 0;
            bool boolFirstStart = false;
            foreach (XmlElement xmlChild in xmlArticle.ChildNodes)
            {
                if (!xmlChild.Name.Equals("visuel") && !xmlChild.Name.Equals("article"))
                {
                    tmpId = Convert.ToInt32(xmlChild.Attributes["storyId"].Value);
                    if (tmpId.Equals(storyId))
                    {
                        if (xmlChild.Name.Equals("TABLE"))
                        {
                            // A table (the analysis writes it as TABLE) takes a one-character
                            // range at its indexTr position, for example indexTr 7 gives 7..8. It
                            // only widens the range the caller passed in, so the caller's starting
                            // values matter.
                            tmpStart = Convert.ToInt32(xmlChild.Attributes["indexTr"].Value);
                            tmpEnd = tmpStart + 1;
                            if (tmpStart < startPos)
                            {
                                startPos = tmpStart;
                            }
                            if (tmpEnd > endPos)
                            {
                                endPos = tmpEnd;
                            }
                        }
                        else
                        {
                            foreach (XmlElement tag in xmlChild.ChildNodes)
                            {
                                foreach (XmlElement paragraph in tag.ChildNodes)
                                {
                                    tmpStart = Convert.ToInt32(paragraph.Attributes["index"].Value);
                                    // The end is inclusive: index 10 with length 5 gives 10..14.
                                    tmpEnd = tmpStart + Convert.ToInt32(paragraph.Attributes["length"].Value) - 1;
                                    // Paragraphs whose end is 0 or less are ignored, for example
                                    // index 0 with length 1.
                                    if (tmpEnd > 0)
                                    {
                                        if (!boolFirstStart)
                                        {
                                            // The first counted paragraph replaces the incoming
                                            // values outright; later paragraphs only widen them.
                                            startPos = tmpStart;
                                            endPos = tmpEnd;
                                            boolFirstStart = true;
                                        }
                                        if (tmpStart < startPos)
                                        {
                                            startPos = tmpStart;
                                        }
                                        if (tmpEnd > endPos)
                                        {
                                            endPos = tmpEnd;
                                        }
                                    }
                                }//paragraph
                            }//tag
                        }//if current node is table (before processing)
                    }//if found element with the story id
                }//if current element is not an image or an article
            }//xmlArticle
        }

        /// <summary>
        /// Computes one child's span: a visual or TABLE takes its index attribute and the next
        /// position, for example index 4 gives 4..5; text takes the lowest paragraph start and the
        /// highest inclusive end.
        /// </summary>
        private void ComputeCharacterRange(XmlElement xmlTag, ref int startPos, ref int endPos)
        {
            int tmpStart = 0;
            int tmpEnd = 0;

            bool boolFirstStart = false;

            if (xmlTag.Name.Equals("visuel") || xmlTag.Name.Equals("TABLE"))
            {
                startPos = Convert.ToInt32(xmlTag.Attributes["index"].Value);
                endPos = startPos + 1;
            }
            else
            {
                // If no paragraph is counted, the values passed in are left as they are.
                foreach (XmlElement tag in xmlTag.ChildNodes)
                {
                    foreach (XmlElement paragraph in tag.ChildNodes)
                    {
                        tmpStart = Convert.ToInt32(paragraph.Attributes["index"].Value);
                        tmpEnd = tmpStart + Convert.ToInt32(paragraph.Attributes["length"].Value) - 1;
                        if (tmpEnd > 0)
                        {
                            if (!boolFirstStart)
                            {
                                startPos = tmpStart;
                                endPos = tmpEnd;
                                boolFirstStart = true;
                            }
                            if (tmpStart < startPos)
                            {
                                startPos = tmpStart;
                            }
                            if (tmpEnd > endPos)
                            {
                                endPos = tmpEnd;
                            }
                        }
                    }//paragraph
                }//tag
            }//if not an image or an table
        }

        /// <summary>
        /// Adds an element tagged xmlTagArticle under the story element, spanning the given 1-based
        /// positions after each is shifted by the story's offset.
        /// </summary>
        private InDesignServer.XMLElement AddCharacterRangeToXmlStructureBegin(InDesignServer.Story story, InDesignServer.XMLElement xmlElementStory, InDesignServer.XMLTag xmlTagArticle, int startPos, int endPos)
        {
            ((CStory)this.arrayStory[story.Id]).UpdateStoryTagPosition();
            // The CStory positions are refreshed first, and each position then has the value
            // GetIndex returns for it added before it indexes Characters.
            int startOffset = ((CStory)this.arrayStory[story.Id]).GetIndex(startPos);
            int endOffset = ((CStory)this.arrayStory[story.Id]).GetIndex(endPos);

            var storyCharacters = story.Characters;

            InDesignServer.Character firstCharacter = storyCharacters[startPos + startOffset];
            // An end past the story is clamped to its last character: position 120 in a
            // 100-character story uses the last character. The start is not clamped.
            InDesignServer.Character secondCharacter = (endPos + endOffset) > storyCharacters.Count ? storyCharacters.LastItem() : storyCharacters[endPos + endOffset];

            // ItemByRange returns a collection, and [1] takes its first item, as InDesign
            // collections are 1-based.
            InDesignServer.Text text = story.Texts.ItemByRange(firstCharacter, secondCharacter)[1];
            InDesignServer.XMLElement xmlElementArticle = xmlElementStory.XMLElements.Add(xmlTagArticle, text);

            return xmlElementArticle;
        }

        /// <summary>
        /// Tags a range as a child of the article element, or, when indexPara is above 0, the whole
        /// paragraph with that index, without any offset.
        /// </summary>
        private void AddCharacterRangeToXmlStructure(InDesignServer.Story story, InDesignServer.XMLElement xmlElementArticle, InDesignServer.XMLTag xmlTag, int startPos, int endPos, int indexPara)
        {
            //Move factor
            int startOffset = 0;
            int endOffset = 0;

            int nbrXmlCurrentStoryChar = story.Contents.Length;

            var storyCharacters = story.Characters;
            if (indexPara > 0)
            {
                this.lastCreatedObject = xmlElementArticle.XMLElements.Add(xmlTag, story.Paragraphs[indexPara]);
                return;
            }
            else
            {
                //Update the story tag structure
                ((CStory)this.arrayStory[story.Id]).UpdateStoryTagPosition();
                startOffset = ((CStory)this.arrayStory[story.Id]).GetIndex(startPos);
                endOffset = ((CStory)this.arrayStory[story.Id]).GetIndex(endPos);
            }
            // A 1..1 range with no offset is what a child without counted paragraphs yields, so
            // nothing is tagged for it.
            if (startPos != 1 || endPos != 1 || startOffset != 0)
            {
                InDesignServer.Character firstCharacter = storyCharacters[startPos + startOffset];
                // As in the Begin method, an end past the story length falls back to the last
                // character.
                InDesignServer.Character secondCharacter = (endPos + endOffset) > storyCharacters.Count ? storyCharacters.LastItem() : storyCharacters[endPos + endOffset];

                object text = story.Texts.ItemByRange(firstCharacter, secondCharacter)[1];
                this.lastCreatedObject = xmlElementArticle.XMLElements.Add(xmlTag, text);
            }
        }
    }
}
