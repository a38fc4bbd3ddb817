/*
 * Writes paragraph-level attributes for one text style range onto the current XML element: style
 * name, drop cap settings, justification, then rounded baseline and end baseline values. The
 * baselines are passed through the caller by reference, so each call starts from the previous
 * range's values and hands its own forward.
 */
using System;
using System.Linq;
using System.Xml;
using InDesignServer;


namespace Indd2xml_API.Server
{
    public partial class ExtractContent
    {
        /// <summary>
        /// On entry previousBL and previousEBL must hold the last written baselines; both are
        /// overwritten on exit, so the caller must pass the same variables across consecutive
        /// ranges.
        /// </summary>
        private void AddParagraphStyle(XmlWriter xmlWriter, TextStyleRange style, ref string previousBL, ref string previousEBL)
        {
            ParagraphStyle paraStyle = style.AppliedParagraphStyle;
            xmlWriter.WriteAttributeString("paraStyle", paraStyle.Name);
            // Drop cap attributes are left out when the style has no drop cap characters.
            if (paraStyle.DropCapCharacters != 0)
            {
                xmlWriter.WriteAttributeString("dropCapCharacters", paraStyle.DropCapCharacters.ToString());
                xmlWriter.WriteAttributeString("dropCapLines", paraStyle.DropCapLines.ToString());
            }
            xmlWriter.WriteAttributeString("textJustification", paraStyle.Justification.ToString());
            // For contents "Hello\rWorld" this gives 5, so the end baseline is read from the
            // character at index 5.
            int returnPosition = style.Contents.IndexOf('\r');
            // If there isn't a carrige return then this is the end of the text frame
            if (returnPosition == -1)
                returnPosition = style.Characters.Count;

            string baseLine = previousBL;
            string endBaseLine = previousEBL;

            // When returnPosition is 0, the range begins with a return or is empty, so no lookups
            // run and the previous values are written again.
            if (returnPosition > 0)
            {
                try
                {
                    baseLine = Convert.ToInt32(style.Characters[1].Baseline).ToString();
                }
                catch (Exception ex)
                {
                    log.WarnException("Unable to get the base line from text", ex);
                    try
                    {
                        baseLine = Convert.ToInt32(style.Characters[returnPosition].ParentStory.TextContainers.LastItem().GeometricBounds[2]).ToString();
                    }
                    catch (Exception ex2)
                    {
                        log.WarnException("Unable to get the base line from TextFrame", ex2);
                        // Zero is written only when both lookups fail.
                        baseLine = "0";
                    }
                }

                try
                {
                    endBaseLine = Convert.ToInt32(style.Characters[returnPosition].EndBaseline).ToString();
                }
                catch (Exception ex)
                {
                    log.WarnException("Unable to get the end base line from text", ex);
                    try
                    {
                        endBaseLine = Convert.ToInt32(style.Characters[returnPosition].ParentStory.TextContainers.LastItem().GeometricBounds[2]).ToString();
                    }
                    catch (Exception ex2)
                    {
                        log.WarnException("Unable to get the end base line from TextFrame", ex2);
                        // Reuses the start baseline computed above.
                        endBaseLine = baseLine;
                    }
                }
            }
            xmlWriter.WriteAttributeString("baseLine", baseLine);
            xmlWriter.WriteAttributeString("endBaseLine", endBaseLine);
            previousBL = baseLine;
            previousEBL = endBaseLine;
        }
    }
}
