/*
 * Reads an open InDesign Server document through its scripting collections, which are indexed from
 * 1, and writes its layout to an XML file. CreateXml is the entry point. It empties the set of
 * stories already written and records the page width and the first page's number. It then writes
 * the pagination, first copying master items onto each page when preferences ask for it, and
 * finally lists every page's items inside a frames element. Stories are tracked by Id, so a story
 * running through several frames is written once per CreateXml call.
 */
using System;
using System.Linq;
using System.Xml;
using NLog;
using IXVEZO_Library.Server;
using System.Collections;
using Indd2xml_PlugIn.Server;

namespace Indd2xml_API.Server
{
    /// <summary>
    /// Provides methods to extract the content from InDesign documents.
    /// </summary>
    public partial class ExtractContent
    {
        private Logger log;

        private Preferences Preferences { get; set; }
        private IPlugIn PlugIn { get; set; }

        private string DocumentName { get; set; }

        /// <summary>
        /// Ids of the stories already written. It is null until CreateXml runs, so
        /// AddStoryFromTextFrame must only be called from within CreateXml.
        /// </summary>
        ArrayList storyTreated;

        /// <summary>
        /// Parsed from the first page's name, so page names must be numeric; otherwise
        /// Convert.ToInt32 throws and CreateXml returns false.
        /// </summary>
        int pageStart;
        double pageWidth;

        private InDesignServer.Document document;
        private InDesignServer.Application application;

        /// <summary>
        /// Only stores references and makes no calls on the document, so nothing is checked until
        /// CreateXml; plugIn and documentName may be null.
        /// </summary>
        public ExtractContent(Preferences preferences, InDesignServer.Document document, InDesignServer.Application application, Logger log, IPlugIn plugIn = null, string documentName = null)
        {
            this.log = log;
            this.Preferences = preferences;
            this.document = document;
            this.application = application;
            this.PlugIn = plugIn;
            this.DocumentName = documentName;
        }

        /// <summary>
        /// Starts the recursion with the page as source, target and parent, so the page's own
        /// master items are matched against its applied master.
        /// </summary>
        private bool OverRideFromMaster(InDesignServer.Page page, int index, System.Xml.XmlWriter xmlWriter)
        {
            return OverRideItems(page, page, page, index, xmlWriter);
        }

        /// <summary>
        /// Recursive: each item belonging to pageFrom's master spread is overridden onto pageTo and
        /// then searched for nested items; any other item moves the search to the next master page.
        /// The result is that of the last item visited, true for no items, and false on any
        /// exception.
        /// </summary>
        private bool OverRideItems(InDesignServer.Page pageFrom, InDesignServer.Page pageTo, dynamic parent, int indexInSpread, System.Xml.XmlWriter xmlWriter)
        {
            try
            {
                dynamic items = null;
                try
                {
                    // Objects without this property throw here; that is treated as having no
                    // items.
                    items = parent.MasterPageItems;

                }
                catch
                {
                }

                if (items == null)
                    return true;

                int count = items.Count;
                bool result = count == 0;
                for (int i = 1; i <= count; i++)
                {
                    var item = items[i];
                    if (this.GetMasterNameOfItem(item).Equals(pageFrom.AppliedMaster.Name))
                    {
                        try
                        {
                            item.Override(pageTo);
                        }
                        catch
                        {
                        }

                        result = OverRideItems(pageFrom, pageTo, item, indexInSpread, xmlWriter);
                    }
                    else
                    {
                        // Master pages are indexed from 1, so a page at place 0 in its spread goes
                        // to Pages[1] and one at place 1 goes to Pages[2].
                        InDesignServer.Page nextPage = pageFrom.AppliedMaster.Pages[indexInSpread + 1];
                        result = OverRideItems(nextPage, pageTo, nextPage, indexInSpread, xmlWriter);
                    }
                }

                return result;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Climbs the Parent chain until it reaches the enclosing master spread, so the item is
        /// assumed to sit on one.
        /// </summary>
        private string GetMasterNameOfItem(dynamic item)
        {
            var parent = item.Parent;
            while (!parent.IDMLComponentName.Contains("MasterSpread"))
            {
                parent = parent.Parent;
            }

            return parent.Name;
        }

        /// <summary>
        /// ColumnsPositions is read in pairs, and the second value of each pair, shifted by the
        /// left margin, is taken as a column's right edge. The ++i reads that edge, and the loop's
        /// own i++ skips the next pair's first value. The result is an array index, not a column
        /// number. Example: positions [0,200,212,412], margin 36, left 300: i=1 gives 236, which
        /// fails; i=3 gives 448, which passes, so 3 is returned. An empty array returns 0.
        /// </summary>
        private int GetColumnIndex(InDesignServer.Page page, double left)
        {
            InDesignServer.MarginPreference mp = page.MarginPreferences;
            double adjust = mp.Left;

            object[] colArray = mp.ColumnsPositions;
            int index = 0;
            for (int i = 0; i < colArray.Length; i++)
            {
                object rightPosition = colArray[++i];
                if (left < ((double)rightPosition + adjust) || i >= colArray.Length - 2)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private void EnumAllItems(System.Xml.XmlWriter xmlWriter)
        {
            var pages = document.Pages;
            int count = pages.Count;
            xmlWriter.WriteStartElement("frames");
            for (int i = 1; i <= count; i++)
            {
                InDesignServer.Page page = pages[i];
                this.EnumItems(xmlWriter, page);
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the basic XML: a "document" root holding the pagination (one "spread" per spread,
        /// one "page" per page), then the frames. Returns false, after logging, when the file
        /// cannot be written out.
        /// </summary>
        public bool CreateXml(string fileName)
        {
            // Cleared on every call so that a second export writes every story again.
            storyTreated = new ArrayList();
            try
            {
                pageWidth = Convert.ToDouble(document.DocumentPreferences.PageWidth);
                pageStart = Convert.ToInt32(document.Pages.FirstItem().Name);
                // The using block disposes the writer even when an exception is thrown, which is
                // then caught below; the file may be left partly written.
                using (XmlWriter xmlWriter = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
                {
                    xmlWriter.WriteStartElement("document");
                    xmlWriter.WriteStartElement("pagination");
                    var spreads = document.Spreads;
                    int count = spreads.Count;
                    for (int i = 1; i <= count; i++)
                    {
                        dynamic spread = spreads[i];
                        xmlWriter.WriteStartElement("spread");
                        xmlWriter.WriteAttributeString("index", spread.Index.ToString());
                        dynamic pages = spread.Pages;
                        int pageCount = pages.Count;
                        for (int j = 1; j <= pageCount; j++)
                        {
                            dynamic page = pages[j];
                            // The master items become the page's own items here, so EnumAllItems
                            // extracts them with the page. j - 1 is the page's place in its spread.
                            if (Preferences.UserPreferences.ExportMasterInformation && !OverRideFromMaster(page, j - 1, xmlWriter))
                                log.Warn(String.Concat("Could not override the master items of page ", page.Name));
                            xmlWriter.WriteStartElement("page");
                            // The round trip through Int32 makes "007" come out as "7"; a name
                            // that is not a number throws.
                            xmlWriter.WriteAttributeString("page", Convert.ToInt32(page.Name).ToString());
                            xmlWriter.WriteEndElement();
                        }
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();

                    // Frames are listed only after every page has had its master overrides, so the
                    // overridden items come out as page items.
                    EnumAllItems(xmlWriter);
                    xmlWriter.WriteEndElement();
                }
            }
            catch (Exception e)
            {
                log.ErrorException(String.Format("Could not write the xml file {0}: {1}", fileName, e.Message), e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the frame's story once, however many frames it runs through: a "story" element
        /// with its text frames and paragraphs, then, beside it in "frames" where the reader looks
        /// for them, the images of the graphics anchored in it.
        /// </summary>
        private void AddStoryFromTextFrame(XmlWriter xmlWriter, dynamic textFrame)
        {
            // Every frame of a threaded story gives the same ParentStory, which is why the Id
            // check below stops a second write.
            InDesignServer.Story story = textFrame.ParentStory;
            if (storyTreated.Contains(story.Id))
                return;
            storyTreated.Add(story.Id);

            // The story takes the page and spread of its first frame on a page. A container that
            // is not a TextFrame is text on a path, placed by its parent.
            dynamic frame = null;
            dynamic containers = story.TextContainers;
            int count = containers.Count;
            for (int i = 1; i <= count; i++)
            {
                dynamic tf = containers[i];
                if (!(tf is InDesignServer.TextFrame))
                    tf = tf.Parent;
                if (tf.ParentPage != null)
                {
                    frame = tf;
                    break;
                }
            }

            xmlWriter.WriteStartElement("story");
            xmlWriter.WriteAttributeString("id", story.Id.ToString());
            xmlWriter.WriteAttributeString("index", story.Index.ToString());
            xmlWriter.WriteAttributeString("page", GetPageNumber(frame).ToString());
            xmlWriter.WriteAttributeString("spreadIndex", frame.ParentPage.Parent.Index.ToString());
            AddTextFrames(xmlWriter, story);
            // The story Id, as a string, goes along as the key for its paragraph contents.
            AddParagraphContents(xmlWriter, story, story.Id.ToString());
            xmlWriter.WriteEndElement();

            // This runs after the story element has closed, so the images are written beside it
            // rather than inside it.
            if (story.AllGraphics.Count > 0)
                AddImageFromTextFrame(xmlWriter, story);
        }
    }
}
