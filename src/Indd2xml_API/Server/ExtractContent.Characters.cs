/*
 * Turns a text style range into XML, walking its contents from offset 0 up to endPos and writing
 * one characters element (chars inside a table) per segment. Each pass looks ahead from the
 * current offset for the next table anchor (character 22) and the next inline-object anchor
 * (U+FFFC). An anchor at the current offset becomes a one-character element that points to an
 * image, group, text frame or table. Text up to the nearest table or image anchor becomes a run. A
 * run either keeps its non-ASCII characters, handing each to ShowChar, or has them flattened to
 * spaces, and it can get a position child from GetCharactersPosition.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using InDesignServer;

namespace Indd2xml_API.Server
{
    public partial class ExtractContent
    {
        #region AddCharacters
        /// <summary>
        /// endPos is the exclusive end offset in style.Contents; storyId, spreadId, textFrameId,
        /// indexParagraph and pageParagraph are used only to pass on to AddTable.
        /// </summary>
        private void AddCharacters(XmlWriter xmlWriter, TextStyleRange style, Tables tables, CharacterStyle characterStyle, CFont font, int endPos, string spreadId, string storyId, string textFrameId, int pageParagraph, int indexParagraph, bool checkSpecialCharacter, bool table, bool getCharactersPosition)
        {
            // One builder serves every run and is cleared at the start of each run that checks
            // special characters.
            StringBuilder stringBuilder = new StringBuilder();


            Objects imageObjects = style.AllGraphics;
            TextFrames textFrames = style.TextFrames;
            Groups groups = style.Groups;

            // i is the zero-based offset into style.Contents of the next segment to write.
            int i = 0;
            // These counters are one-based, matching the `<= Count` bounds below, and each
            // advances by one per anchor written, so anchors pair with collection items in order.
            int nbTable = 1;
            int nbImageObjects = 1;
            int nbGroups = 1;
            int nbTextFrames = 1;

            // The `i == 0` test makes the body run at least once; with endPos 0 an empty run is
            // written with length 1, i becomes 1 and the loop ends.
            while (i == 0 || i < endPos)
            {
                // Reset on every pass; -1 means no anchor of that kind at or after i.
                int tablePos = -1;
                int imagePos = -1;
                int inlineTextFramePos = -1;
                int inlineGroupPos = -1;
                if (tables.Count > 0)
                {
                    // The search starts at i, so an anchor already consumed is not found again.
                    tablePos = style.Contents.IndexOf(Convert.ToChar(22), i);
                }
                if (imageObjects.Count > 0 || textFrames.Count > 0 || groups.Count > 0)
                {
                    int inlinePos = style.Contents.IndexOf(Convert.ToChar(65532), i);
                    if (inlinePos != -1)
                    {
                        // The object kind is read from the character at one-based index i + 1,
                        // which is zero-based offset i; when it holds neither one text frame nor
                        // one group, the anchor is taken as an image.
                        if (style.Characters[i + 1].TextFrames.Count == 1)
                        {
                            inlineTextFramePos = inlinePos;
                        }
                        else if (style.Characters[i + 1].Groups.Count == 1)
                        {
                            inlineGroupPos = inlinePos;
                        }
                        else
                        {
                            imagePos = inlinePos;
                        }
                    }
                }

                if (table)
                {
                    xmlWriter.WriteStartElement("chars");
                }
                else
                {
                    xmlWriter.WriteStartElement("characters");
                }

                // The index is the run's offset plus the range's own Index, not the offset inside
                // this range alone.
                xmlWriter.WriteAttributeString("index", (i + style.Index).ToString());
                xmlWriter.WriteAttributeString("charStyle", characterStyle.Name);

                WriteFontAttributes(xmlWriter, font);
                // ADD FLOWING IMAGE
                if (imagePos == i && nbImageObjects <= imageObjects.Count)
                {
                    // Every anchored object is written as one character and moves i past its
                    // anchor.
                    xmlWriter.WriteAttributeString("length", "1");
                    xmlWriter.WriteAttributeString("imageId", imageObjects[nbImageObjects].Id.ToString());
                    i += 1;
                    nbImageObjects += 1;
                }
                // INLINE ADD GROUPS
                else if (inlineGroupPos == i && nbGroups <= groups.Count)
                {
                    xmlWriter.WriteAttributeString("length", "1");
                    xmlWriter.WriteAttributeString("groupId", groups[nbGroups].Id.ToString());
                    i += 1;
                    nbGroups += 1;
                }
                // ADD FLOWING TEXTFRAMES
                else if (inlineTextFramePos == i && nbTextFrames <= textFrames.Count)
                {
                    xmlWriter.WriteAttributeString("length", "1");
                    xmlWriter.WriteAttributeString("textFrameId", textFrames[nbTextFrames].Id.ToString());
                    i += 1;
                    nbTextFrames += 1;
                }

                // ADD TABLE
                else if (tablePos == i)
                {
                    xmlWriter.WriteAttributeString("length", "1");
                    xmlWriter.WriteAttributeString("tableId", tables[nbTable].Id.ToString());
                    // AddTable gets the anchor character, which sits at one-based index tablePos +
                    // 1.
                    AddTable(xmlWriter, tables[nbTable], style.Characters[tablePos + 1], style, storyId, indexParagraph, spreadId, textFrameId, pageParagraph);
                    i += 1;
                    nbTable += 1;
                }

                // ADD SIMPLE CHARACTERS
                else
                {
                    // Without a nearer table or image anchor, the run takes everything up to
                    // endPos.
                    int runEnd = endPos;

                    // both a table and an image anchor
                    if (tablePos != -1 && imagePos != -1)
                    {
                        // With tablePos 7, imagePos 3 and endPos 10, the run ends at 3; if both
                        // anchors were at or beyond endPos, runEnd would stay endPos.
                        int nearestAnchor = ((tablePos < imagePos) ? tablePos : imagePos);
                        if (nearestAnchor < endPos)
                        {
                            runEnd = nearestAnchor;
                        }
                    }
                    // single Table
                    else if (tablePos != -1 && tablePos <= endPos)
                    {
                        runEnd = tablePos;
                    }
                    // single Image
                    else if (imagePos != -1 && imagePos <= endPos)
                    {
                        runEnd = imagePos;
                    }
                    // For i 0 and runEnd 5 this takes offsets 0 to 4, leaving the anchor at 5 for
                    // the next pass.
                    string value = style.Contents.Substring(i, runEnd - i);
                    int lengthValue = value.Length;
                    if (lengthValue == 0)
                    {
                        // A zero-length run still counts as length 1, so i always moves forward
                        // and the loop cannot stall.
                        lengthValue = 1;
                    }
                    xmlWriter.WriteAttributeString("length", lengthValue.ToString());

                    if (checkSpecialCharacter)
                    {
                        stringBuilder.Clear();

                        // Matches each character outside space to U+007F, so DEL counts as plain
                        // text.
                        var matches = System.Text.RegularExpressions.Regex.Matches(value, @"[^\u0020-\u007F]");
                        int counter = matches.Count;
                        if (counter > 0)
                        {
                            int matchNumber = 1;
                            int nextStart = 0;
                            foreach (System.Text.RegularExpressions.Match match in matches)
                            {
                                System.Text.RegularExpressions.Capture capture = match.Captures[0];
                                int matchIndex = capture.Index;

                                // When a special character directly follows the previous one (or
                                // starts the run), there is no plain text to append before it.
                                if (matchIndex.Equals(nextStart))
                                {
                                    nextStart = matchIndex + 1;
                                    // nextStart + i equals matchIndex + i + 1, the one-based
                                    // index of the matched character in the range.
                                    ShowChar(xmlWriter, style.Characters[nextStart + i], stringBuilder);
                                }
                                else
                                {
                                    // Appends the plain text between the previous special
                                    // character and this one: for "ab©c" the match at 2 appends
                                    // "ab".
                                    stringBuilder.Append(value.Substring(nextStart, matchIndex - nextStart));
                                    nextStart = matchIndex + 1;
                                    ShowChar(xmlWriter, style.Characters[nextStart + i], stringBuilder);
                                }

                                // After the last match the remaining tail is appended: in "ab©c",
                                // nextStart 3 is below 4, so "c" is added.
                                if (matchNumber.Equals(counter) && nextStart < lengthValue)
                                {
                                    stringBuilder.Append(value.Substring(nextStart, lengthValue - nextStart));
                                }

                                matchNumber++;
                            }

                            // Only text still held in the builder after the matches is written
                            // here.
                            if (stringBuilder.Length > 0)
                            {
                                WriteContent(xmlWriter, stringBuilder.ToString());
                            }
                        }
                        else
                        {
                            // A run with no special characters is written unchanged.
                            WriteContent(xmlWriter, value);
                        }
                    }
                    else
                    {
                        //FLATTEN
                        value = System.Text.RegularExpressions.Regex.Replace(value, @"[^\u0020-\u007F]", " ");
                        // Each replaced character becomes exactly one space, so the run's length
                        // and offsets stay the same.
                        WriteContent(xmlWriter, value);
                    }

                    if (getCharactersPosition && !String.IsNullOrEmpty(value))
                    {
                        // i + 1 is the one-based start, and runEnd - i is the number of
                        // characters in this run.
                        GetCharactersPosition(xmlWriter, style, i + 1, runEnd - i);
                    }

                    // Moving by the run's length lands i on the anchor that ended the run, or on
                    // endPos.
                    i += lengthValue;
                }
                // Closed after any position child, so that child stays inside this characters
                // element.
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes a "position" element inside the open characters element (its contents are
        /// already written, so attributes can no longer go on it): the box of the characters start
        /// to start + length - 1 of the range (1-based), from the first baseline less the ascent
        /// down to the last baseline plus the descent.
        /// </summary>
        private void GetCharactersPosition(XmlWriter xmlWriter, dynamic range, int start, int length)
        {
            double left, top, right, bottom;
            try
            {
                // ItemByRange returns a collection of Text objects; its first item, at index 1,
                // spans the requested characters.
                Text text = range.Texts.ItemByRange(range.Characters[start], range.Characters[start + length - 1])[1];
                left = text.HorizontalOffset;
                top = text.Baseline - text.Ascent;
                right = text.EndHorizontalOffset;
                bottom = text.EndBaseline + text.Descent;
            }
            catch (Exception ex)
            {
                // Text that is not laid out, such as overset text, has no position.
                log.WarnException("Unable to get the position of the characters", ex);
                // Returning here writes no position element, and the run's element is closed
                // normally by the caller.
                return;
            }
            xmlWriter.WriteStartElement("position");
            // Convert.ToInt32 rounds half to even, so 12.5 gives 12 and 13.5 gives 14.
            xmlWriter.WriteAttributeString("left", Convert.ToInt32(left).ToString());
            xmlWriter.WriteAttributeString("top", Convert.ToInt32(top).ToString());
            xmlWriter.WriteAttributeString("right", Convert.ToInt32(right).ToString());
            xmlWriter.WriteAttributeString("bottom", Convert.ToInt32(bottom).ToString());
            xmlWriter.WriteEndElement();
        }
        #endregion
    }
}
