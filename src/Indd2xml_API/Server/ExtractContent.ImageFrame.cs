using System;
using System.Text.RegularExpressions;
using System.Xml;


using NLog;
using IXVEZO_Library.Server;
using Indd2xml_PlugIn.Server;

using InDesignServer;

namespace Indd2xml_API.Server
{
    public partial class ExtractContent
    {
        /// <summary>
        /// Traiter les images
        /// </summary>
        private void AddImageFrame(XmlWriter xmlWriter, dynamic pageItem, string pageItemName, int storyId = 0) {
            dynamic allGraphics = pageItem.AllGraphics;
            int count = allGraphics.Count;
            xmlWriter.WriteStartElement("image");

            xmlWriter.WriteAttributeString("shape", pageItemName);
            /// Ajouter la clef du Story dans le xml
            /// Si key = 0 alors il n'est pas intégré dans un story, sinon il est intégré
            if (!storyId.Equals(0)) {
                xmlWriter.WriteAttributeString("storyId", storyId.ToString());
            }

            AddPositionInfo(xmlWriter, pageItem);
            xmlWriter.WriteAttributeString("fixed", pageItem.Locked.ToString());

            if (!Preferences.GlobalPreferences.UseMelody) {
                // Every path through the body ends in break, so at most the graphic at index 1 is
                // examined.
                for (int i = 1; i <= count; i++)
                {
                    dynamic graphic = allGraphics[i];
                    InddManager.UnlockParentItem(graphic);

                    // This break, like those after the filter and the plug-in check, skips every
                    // image attribute, but the element is still closed.
                    if (graphic.ItemLink == null) {
                        break;
                    }

                    Link itemLink = graphic.ItemLink;
                    // recupérer le chemin complet de l'image
                    string pathSrc = itemLink.FilePath.ToString();
                    string src = itemLink.Name;
                    string filter = Preferences.UserPreferences.FilterRegularExpression;
                    // The pattern is matched against the full file path, ignoring case and any
                    // whitespace inside the pattern.
                    if (!string.IsNullOrEmpty(filter) && Regex.IsMatch(pathSrc, filter, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace)) {
                        break;
                    }
                    if (null != this.PlugIn) {
                        if (!this.PlugIn.ProcessingVisual(pageItem, graphic)) { log.Info("Visual ingored because the ProcessVisual return False"); break; }
                    }
                    xmlWriter.WriteAttributeString("imageId", graphic.Id.ToString());
                    xmlWriter.WriteAttributeString("pathSrc", pathSrc);
                    xmlWriter.WriteAttributeString("src", src);

                    // The bounds are read in the order top, left, bottom, right. Convert.ToInt32
                    // rounds half to even, so 10.5 becomes 10 and 11.5 becomes 12.
                    object[] imageBound = graphic.GeometricBounds;
                    xmlWriter.WriteAttributeString("imageLeft", Convert.ToInt32(imageBound[1]).ToString());
                    xmlWriter.WriteAttributeString("imageTop", Convert.ToInt32(imageBound[0]).ToString());
                    xmlWriter.WriteAttributeString("imageRight", Convert.ToInt32(imageBound[3]).ToString());
                    xmlWriter.WriteAttributeString("imageBottom", Convert.ToInt32(imageBound[2]).ToString());

                    string exportSrc = ExportPicture(graphic, pageItem);
                    xmlWriter.WriteAttributeString("exportSrc", exportSrc);

                    break;
                }
            }
            xmlWriter.WriteEndElement();
        }
    }
}
