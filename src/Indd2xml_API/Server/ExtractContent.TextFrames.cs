/*
 * Writes an empty "textFrame" XML element for each qualifying text container of an InDesign story,
 * carrying its lock state, position from AddPositionInfo, and the story's id and index. Containers
 * that are not TextFrame objects are marked as text paths and replaced by their parent. After
 * writing, InddManager.UnlockParentItem is called on the frame unless the Melody preference is
 * set.
 */
namespace Indd2xml_API.Server
{
    using IXVEZO_Library;
    using IXVEZO_Library.Server;
    using InDesignServer;
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Xml;

    public partial class ExtractContent
    {
        private void AddTextFrames(XmlWriter xmlWriter, Story story)
        {
            int containerCount = story.TextContainers.Count;
            // InDesign collections are 1-based, so the loop runs from 1 to Count inclusive.
            for (int i = 1; i <= containerCount; i++)
            {
                bool isTextPath = false;
                dynamic tf = story.TextContainers[i];
                if (!(tf is TextFrame))
                {
                    isTextPath = true;
                    tf = tf.Parent;
                }
                // Frames without a parent page are skipped and produce no element.
                if (tf.ParentPage != null)
                {
                    // A frame qualifies if it is a text path, has content type 0 or unassigned,
                    // holds any text, or overflows; an empty, non-overflowing frame of another
                    // content type is left out.
                    if (isTextPath || (InddManager.GetContentType(tf) == 0) || InddManager.GetContentType(tf).Equals(idContentType.idUnassigned) || (tf.Contents.Length > 0) || tf.Overflows)
                    {
                        xmlWriter.WriteStartElement("textFrame");
                        xmlWriter.WriteAttributeString("fixed", tf.Locked.ToString());
                        if (isTextPath)
                        {
                            xmlWriter.WriteAttributeString("textPath", isTextPath.ToString());
                        }
                        this.AddPositionInfo(xmlWriter, tf);
                        xmlWriter.WriteAttributeString("storyId", story.Id.ToString());
                        xmlWriter.WriteAttributeString("storyIndex", story.Index.ToString());
                        xmlWriter.WriteEndElement();
                        if (!this.Preferences.GlobalPreferences.UseMelody)
                        {
                            InddManager.UnlockParentItem(tf);
                        }
                    }
                }
            }
        }
    }
}
