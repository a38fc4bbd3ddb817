/*
 * Writes the items on an InDesign page to an XML writer, first classifying each by content type
 * and then by runtime type. Graphic frames go to AddImageFrame and text frames go to
 * AddStoryFromTextFrame. Groups are walked recursively, so their children are written in place of
 * the group. Unless UseMelody is set, every named item also goes to AddPathText.
 */
using IXVEZO_Library.Server;
using System;
using System.Xml;
using NLog;

namespace Indd2xml_API.Server
{
    public partial class ExtractContent
    {
        private void EnumItems(XmlWriter xmlWriter, dynamic page)
        {
            InDesignServer.PageItems pageItems = page.PageItems;
            // The collection is indexed from 1, so the loop runs from 1 through Count inclusive.
            for (var pi = 1; pi <= pageItems.Count; pi++)
            {
                dynamic pageItem = pageItems[pi];

                // Items with no parent page are skipped and produce no output.
                if (pageItem != null && pageItem.ParentPage != null)
                {
                    // A null name means nothing is written for this item. This covers groups and
                    // graphic or text items of any other shape.
                    string currentItemName = null;

                    log.Debug(String.Concat("Start treating pageItem : ", pageItem.Id.ToString()));

                    switch ((InDesignServer.idContentType)InddManager.GetContentType(pageItem))
                    {
                        case InDesignServer.idContentType.idGraphicType:
                            if (pageItem is InDesignServer.Rectangle)
                                currentItemName = "Rectangle";

                            else if (pageItem is InDesignServer.Oval)
                                currentItemName = "Oval";

                            else if (pageItem is InDesignServer.Polygon)
                                currentItemName = "Polygon";

                            break;

                        case InDesignServer.idContentType.idTextType:
                            if (pageItem is InDesignServer.TextFrame)
                                currentItemName = "TextFrame";
                            break;

                        case InDesignServer.idContentType.idUnassigned:
                            currentItemName = "Other";
                            break;

                        default:
                            // The group is passed as the page argument because it also exposes
                            // PageItems, and each child is checked against ParentPage again.
                            if (pageItem is InDesignServer.Group)
                                EnumItems(xmlWriter, pageItem);
                            else
                                currentItemName = "Other";
                            break;
                    }

                    if (currentItemName != null)
                    {
                        if (currentItemName.Equals("Rectangle") || currentItemName.Equals("Oval") || currentItemName.Equals("Polygon"))
                        {
                            // Frames with no placed graphic are written only when UseEmptyImage is
                            // on.
                            if (Preferences.GlobalPreferences.UseEmptyImage || pageItem.AllGraphics.Count > 0)
                                 AddImageFrame(xmlWriter, pageItem, currentItemName);
                        }
                        else if (currentItemName.Equals("TextFrame"))
                        {
                            AddStoryFromTextFrame(xmlWriter, pageItem);
                        }

                        // This applies to every named item, including text frames and "Other".
                        if (!Preferences.GlobalPreferences.UseMelody)
                        {
                            AddPathText(xmlWriter, pageItem);
                        }
                    }
                }
            }
        }


    }

}
