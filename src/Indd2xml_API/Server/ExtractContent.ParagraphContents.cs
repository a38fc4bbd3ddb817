/*
 * Writes one XML element per paragraph of the given container, carrying the paragraph's page, text
 * frame ids and index along with its styled text. The location comes from the paragraph's parent
 * text frames or, if it has none, from the last text frame among its parent story's containers.
 * Paragraphs whose location lookup fails are logged and left out. Text is written either through
 * CheckNestedStyle, one nested style at a time followed by any leftover range, or through each
 * text style range in turn, with AddParagraphStyle called once and AddCharacters called for each
 * range. FirstChar and the two baseline strings are shared with these helpers by ref, and the
 * baselines carry over from one paragraph to the next.
 */
using System;

using System.Xml;
using IXVEZO_Library.Server;
using NLog;

namespace Indd2xml_API.Server {
    public partial class ExtractContent {
        /// <summary>
        /// table selects "p" instead of "paragraph" as the element name and is forwarded to the
        /// character writers. embededInformation, when given, adds object attributes to every
        /// paragraph element.
        /// </summary>
        private void AddParagraphContents(XmlWriter xmlWriter, dynamic container, string storyId, bool table = false, EmbededInformation embededInformation = null) {

            string textFrameId;
            int pageNumber = 0;
            string spreadId = string.Empty;

            // FirstChar marks that the paragraph style has not yet been written for the current
            // paragraph; it is cleared right after the first AddParagraphStyle call here.
            bool FirstChar=true;
            // Both baseline strings are declared outside the paragraph loop, so values left by one
            // paragraph's helpers are seen by the next.
            string lastEndBaseLine = string.Empty;
            string lastBaseLine = string.Empty;

            // Preferences are read once and passed to every helper call below.
            bool specialchar = this.Preferences.UserPreferences.CheckSpecialChar;
            bool textPosition = this.Preferences.UserPreferences.ExportTextPosition; // if true -> export text position

            // Paragraphs are indexed from 1 to Count, matching the loop bounds used for frames,
            // nested styles and style ranges.
            int paracount = container.Paragraphs.Count;
            for (int i = 1; i <= paracount; i++) {

                // Only textFrameId and FirstChar are reset per paragraph. pageNumber and spreadId
                // keep the previous paragraph's values when no parent page is found here.
                textFrameId = string.Empty;
                FirstChar = true;
                try {
                    // A paragraph with parent text frames takes its location from them; otherwise
                    // it is looked up through its story below.
                    if (container.Paragraphs[i].ParentTextFrames.Count > 0)  //Frames
                    {
                        int frameCount = container.Paragraphs[i].ParentTextFrames.Count;
                        for (int k = 1; k <= frameCount; k++) {
                            dynamic Frame = container.Paragraphs[i].ParentTextFrames[k];
                            // For a TextFrame, the frame itself supplies the page and id.
                            if (Frame is InDesignServer.TextFrame) {

                                if (Frame.ParentPage != null) {
                                    // A paragraph spanning several frames gets their ids joined by
                                    // "-", such as "101-102". Page and spreadId come only from the
                                    // first frame.
                                    if (k > 1) {
                                        textFrameId += "-";
                                    }
                                    else {
                                        pageNumber = GetPageNumber(Frame);
                                        spreadId = Frame.ParentPage.Parent.Id.ToString();
                                    }
                                    textFrameId += Frame.Id.ToString();
                                }

                                else {
                                    log.Error("The parent page of the Text could not be recovered.");
                                }
                            }
                            else {
                                // A parent that is not a TextFrame is resolved through its own
                                // Parent. Page and spreadId are overwritten for each such frame,
                                // and its id is appended after a "-" as well.
                                var tf = Frame.Parent;
                                if (tf.ParentPage != null) {
                                    pageNumber = GetPageNumber(tf);
                                    spreadId = tf.ParentPage.Parent.Id.ToString();
                                    if (k > 1) {
                                        textFrameId += "-";
                                    }
                                    textFrameId += tf.Id.ToString();
                                }

                                else {
                                    log.Error("The parent page of the Text could not be recovered.");
                                }

                            }
                        }
                    }

                    else   //Stories
                    {
                        InDesignServer.Story ParentStory = container.Paragraphs[i].ParentStory;

                        InDesignServer.TextFrame textFrame=null;

                        dynamic textContainers = ParentStory.TextContainers;

                        // Scans the containers from the last one backwards: with Count 3 it tries
                        // indexes 3, 2 and 1 and stops at the first TextFrame, so the story's last
                        // text frame wins. With no containers the loop does not run, and the
                        // paragraph is skipped below.
                        for (int j = 0; j < textContainers.Count; j++) {
                            if (textContainers[textContainers.Count - (j)] is InDesignServer.TextFrame) {
                                textFrame = textContainers[textContainers.Count - (j)];
                                break;
                            }
                        }

                        if (textFrame != null) {

                            pageNumber = GetPageNumber(textFrame);

                            textFrameId = textFrame.Id.ToString();

                            // If this frame has no parent page, the exception raised here is
                            // caught below and the paragraph is skipped.
                            spreadId = textFrame.ParentPage.Parent.Id.ToString(); 
                        }

                        else {
                            log.Error("The TextFrame could not be recovered");
                            // continue leaves the paragraph out of the XML entirely, since no
                            // element has been opened yet.
                            continue;
                        }


                    }
                }
                catch (Exception ex) {
                    // Any failure while resolving frames or pages drops the whole paragraph
                    // instead of writing it with partial location data.
                    log.ErrorException("The frames of the paragraph could not be recovered", ex);
                    continue;
                }

                if (table) {
                    xmlWriter.WriteStartElement("p");
                }
                else {
                    xmlWriter.WriteStartElement("paragraph");
                }
                
                // pageNumber is 0 when no page has been found for this paragraph or any earlier
                // one.
                xmlWriter.WriteAttributeString("page", pageNumber.ToString());
                xmlWriter.WriteAttributeString("textFrameId", textFrameId);
                // index is the paragraph's own Index value, and indexPara is its 1-based position
                // in this container.
                xmlWriter.WriteAttributeString("index", container.Paragraphs[i].Index.ToString());
                xmlWriter.WriteAttributeString("indexPara", i.ToString());

                if(embededInformation!=null) {
                    xmlWriter.WriteAttributeString("objectId", embededInformation.ObjectId.ToString());
                    xmlWriter.WriteAttributeString("objectName", embededInformation.ObjectName);
                    // The attachment attributes are written only when they are non-empty.
                    if (!String.IsNullOrEmpty(embededInformation.AttachToImage))
                        xmlWriter.WriteAttributeString("attachedToImage", embededInformation.AttachToImage);
                    if (!String.IsNullOrEmpty(embededInformation.AttachToTable))
                        xmlWriter.WriteAttributeString("attachedToTable", embededInformation.AttachToTable);
                }

                InDesignServer.NestedStyles nestedStyles = container.Paragraphs[i].NestedStyles;
                int nestedStylesCount = nestedStyles.Count;

                if (nestedStylesCount > 0) {

                    // positionInVector is a 1-based character cursor that CheckNestedStyle
                    // advances by ref as each nested style consumes text.
                    int positionInVector = 1;

                    int paracharcount = container.Paragraphs[i].Contents.Length;

                    for (int j = 1; j <= nestedStylesCount; j++) {
                        // Once the cursor passes the last character, the remaining nested styles
                        // have nothing to cover and are skipped.
                        if (positionInVector > paracharcount) {
                            break;
                        }
                        // FirstChar is passed by ref, so if CheckNestedStyle has already written
                        // the paragraph style, the leftover text below does not write it again.
                        CheckNestedStyle(xmlWriter, ref positionInVector, paracharcount, nestedStyles, j, container.Paragraphs[i], ref FirstChar, ref lastBaseLine, ref lastEndBaseLine, spreadId, storyId, textFrameId, pageNumber, i, specialchar, table, textPosition);
                    }

                    // Characters not covered by any nested style are written from the 1-based
                    // positionInVector through the last character. For example, 40 characters with
                    // 12 consumed leaves 13 through 40; a paragraph return left alone is not written.
                    if (positionInVector < paracharcount || positionInVector == paracharcount && !((string)container.Paragraphs[i].Contents).EndsWith("\r")) {
                        InDesignServer.Character startCharacter = container.Paragraphs[i].Characters[positionInVector];
                        InDesignServer.Character endCharacter = container.Paragraphs[i].Characters[paracharcount];

                        // ItemByRange returns a collection, and its first item is the Text
                        // spanning the uncovered characters.
                        InDesignServer.Text remainingText = container.Paragraphs[i].Texts.ItemByRange(startCharacter, endCharacter)[1];

                        InDesignServer.TextStyleRanges emptyDivisions = remainingText.TextStyleRanges;

                        int emptyDivisionsCount = emptyDivisions.Count;

                        for (int j = 1; j <= emptyDivisionsCount; j++) {
                            InDesignServer.TextStyleRange division = emptyDivisions[j];
                            //Add Paragraph Style
                            if(FirstChar==true) {
                                AddParagraphStyle(xmlWriter, division, ref lastBaseLine, ref lastEndBaseLine);
                                FirstChar = false;
                            }
                            string text = division.Contents;

                            // The first '\r' in the range marks where its written characters end;
                            // without one, the whole range length is used. For "Hello\r" the value
                            // is 5, so the paragraph return is excluded.
                            int lastIndexOfCarriageReturn = text.IndexOf('\r');
                            int positionOfLastAddedChar = 0;
                            if (lastIndexOfCarriageReturn == -1) {
                                positionOfLastAddedChar = text.Length;
                            }
                            else {
                                positionOfLastAddedChar = lastIndexOfCarriageReturn;
                            }

                            // The count is capped at the length of the leftover text: a
                            // 50-character range over 30 remaining characters gives 30.
                            if (positionOfLastAddedChar > remainingText.Contents.Length) {
                                positionOfLastAddedChar = remainingText.Contents.Length;
                            }

                            InDesignServer.Tables tables = division.Tables;

                            InDesignServer.CharacterStyle charStyle = division.AppliedCharacterStyle;

                            CFont att = GetFontAttributes(division);

                            // With UseMelody set, only the character style and font attributes are
                            // passed on, without text, tables or position data.
                            if (this.Preferences.GlobalPreferences.UseMelody == true) {
                                AddCharacters(xmlWriter, charStyle, att);
                            }
                            else {
                                AddCharacters(xmlWriter, division, tables, charStyle, att, positionOfLastAddedChar, spreadId, storyId, textFrameId, pageNumber, i, specialchar, table, textPosition);
                            }
                        }
                    }
                }
                else {
                    // Without nested styles, the paragraph is written range by range, each range
                    // being a run of uniform formatting.
                    InDesignServer.TextStyleRanges divisions = container.Paragraphs[i].TextStyleRanges;
                    int divisionCount = divisions.Count;

                    for (int j = 1; j <= divisionCount; j++) {
                        InDesignServer.TextStyleRange division = divisions[j];

                        //Add Paragraph Style
                        if (FirstChar == true) {
                            AddParagraphStyle(xmlWriter, division, ref lastBaseLine, ref lastEndBaseLine);
                            FirstChar = false;
                        }

                        string text = division.Contents;

                        int lastIndexOfCarriageReturn = text.IndexOf('\r');
                        int positionOfLastAddedChar = 0;
                        if (lastIndexOfCarriageReturn == -1) {
                            positionOfLastAddedChar = text.Length;
                        }
                        else {
                            positionOfLastAddedChar = lastIndexOfCarriageReturn;
                        }

                        // As in the leftover path, the count stops at the first '\r'. Here it is
                        // not capped against a remaining length, since the ranges come from the
                        // whole paragraph.
                        InDesignServer.Tables tables = division.Tables;

                        InDesignServer.CharacterStyle charStyle = division.AppliedCharacterStyle;

                        CFont att = GetFontAttributes(division);

                        if (this.Preferences.GlobalPreferences.UseMelody == true) {
                            AddCharacters(xmlWriter, charStyle, att);
                        }
                        else {
                            AddCharacters(xmlWriter, division, tables, charStyle, att, positionOfLastAddedChar, spreadId, storyId, textFrameId, pageNumber, i, specialchar, table, textPosition);
                        }
                    }
                }

                // Closes the element opened above. Skipped paragraphs continue before an element
                // is opened, so start and end tags stay balanced.
                xmlWriter.WriteEndElement();
            }
        }
    }
}
