using System;
using System.Linq;
using System.Xml;
using NLog;
using IXVEZO_Library.Server;
using System.Collections;
using Indd2xml_PlugIn.Server;

namespace Indd2xml_API.Server
{
    public partial class ExtractContent
    {
        private Logger log;

        private Preferences Preferences { get; set; }
        private IPlugIn PlugIn { get; set; }

        private string DocumentName { get; set; }

        ArrayList storyTreated;

        int pageStart;
        double pageWidth;

        private InDesignServer.Document document;
        private InDesignServer.Application application;

        public ExtractContent(Preferences preferences, InDesignServer.Document document, InDesignServer.Application application, Logger log, IPlugIn plugIn = null, string documentName = null)
        {
            this.log = log;
            this.Preferences = preferences;
            this.document = document;
            this.application = application;
            this.PlugIn = plugIn;
            this.DocumentName = documentName;
        }

        private bool OverRideFromMaster(InDesignServer.Page page, int index, System.Xml.XmlWriter xmlWriter)
        {
            return OverRideItems(page, page, page, index, xmlWriter);
        }

        /// <summary>
        /// Returns true when there are no master items, and false if anything throws. Otherwise
        /// only the last item's result survives the loop.
        /// </summary>
        private bool OverRideItems(InDesignServer.Page pageFrom, InDesignServer.Page pageTo, dynamic parent, int indexInSpread, System.Xml.XmlWriter xmlWriter)
        {
            try
            {
                dynamic items = null;
                try
                {
                    items = parent.MasterPageItems;

                }
                catch
                {
                }

                // Some parents have no MasterPageItems, and the read then throws. Both cases count
                // as nothing to override.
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
                            // Items that cannot be overridden are passed over, but their children
                            // are still walked.
                            item.Override(pageTo);
                        }
                        catch
                        {
                        }

                        result = OverRideItems(pageFrom, pageTo, item, indexInSpread, xmlWriter);
                    }
                    else
                    {
                        // InDesign collections are 1-based, so indexInSpread + 1 picks the
                        // matching page of the applied master.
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
        /// Climbs the parent chain until it reaches the master spread that holds the item.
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
        /// Returns the index into ColumnsPositions of the first right-hand entry whose position
        /// plus the left margin lies past left, not a zero-based column number.
        /// </summary>
        private int GetColumnIndex(InDesignServer.Page page, double left)
        {
            InDesignServer.MarginPreference mp = page.MarginPreferences;
            double adjust = mp.Left;

            object[] colArray = mp.ColumnsPositions;
            int index = 0;
            // The ++i below makes each pass read only the odd entries, 1, 3, 5 and so on. For
            // example, with positions [0,100,110,210], a left margin of 36 and left 120, the
            // result is 1.
            for (int i = 0; i < colArray.Length; i++)
            {
                double x = left;
                object o = colArray[++i];
                // The second test stops the loop at the last pair, so items beyond every column
                // fall into it.
                if (x < ((double)o + adjust) || i >= colArray.Length - 2)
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
            // InDesign collections are 1-based.
            for (int i = 1; i <= count; i++)
            {
                InDesignServer.Page page = pages[i];
                this.EnumItems(xmlWriter, page);
            }

            xmlWriter.WriteEndElement();
        }
    }
}
