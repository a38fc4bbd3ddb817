using System.Xml;
using InDesignServer;
using NLog;
using IXVEZO_Library.Server;


namespace Indd2xml_API.Server {
	public partial class ExtractContent {

        #region Document methods
        /// <summary>
        /// Writes the story of every text path on the item, after first unlocking its parent item
        /// so the text paths can be read.
        /// </summary>
        private void AddPathText(XmlWriter xmlWriter, dynamic pageItem) { // adiciona elemento com texto de path (texto aberto ou fechado)
            {
                // solta textframe da pathtext
                IXVEZO_Library.Server.InddManager.UnlockParentItem(pageItem);

                // for each textFrame
                dynamic textPaths = pageItem.TextPaths;
                int count = textPaths.Count;
                // InDesign collections are 1-based, so the index runs from 1 up to Count
                // inclusive.
                for (int i = 1; i <= count; i++) {
                    InDesignServer.TextPath fr = textPaths[i];
                    AddStoryFromTextFrame(xmlWriter, fr);
                }
            }
        }
        #endregion

    }
}
