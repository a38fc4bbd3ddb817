using Indd2xml_PlugIn.Server;
using System.Xml;
using InDesignServer;
using System.Xml.Serialization;

namespace Indd2xml_API.Server
{
    public partial class ExtractContent
    {
        /// <summary>
        /// Adds an image frame entry to the XML for each text container of the story.
        /// </summary>
        private void AddImageFromTextFrame(XmlWriter xmlWriter, Story story)
        {
            dynamic containerArray = story.TextContainers;
            int containerCount = containerArray.Count;
            // Indices run 1 through Count because this collection is indexed from 1; starting at 0
            // or stopping below Count would misread or drop a container.
            for (int i = 1; i <= containerCount; i++)
            {
                dynamic currentContainer = containerArray[i];

                // Each entry carries the story's Id, linking every container back to one story.
                AddImageFrame(xmlWriter, currentContainer, "TextFrame", story.Id);

            }//end of textContainer loop


        }//End of method AddImageFromTextFrame
    }
}
