/*
 * Works out how far one nested style of a paragraph reaches from a start position and writes the
 * text it covers to the XML writer, one text style range at a time. The end is found from the
 * style's delimiter: a string counted Repetition times, a count of characters or words, the drop
 * cap count, or a character class passed to GetPositionEndNestedStyle, while idRepeat re-runs the
 * preceding styles recursively. posStart is moved past the written text so the caller can go on
 * with the next nested style, and addParagraphStyle, previousBL and previousEBL are shared by
 * reference across all these calls. A false return tells the caller to stop: the start is past
 * posMax, a marker ended the range, or a repeated style stopped.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.Text.RegularExpressions;

using NLog;
using NLog.Config;
using NLog.Targets;

namespace Indd2xml_API.Server
{
    public partial class ExtractContent
    {
        private bool CheckNestedStyle(XmlWriter xmlWriter, ref int posStart, int posMax, InDesignServer.NestedStyles nestedStyles, int nbNestedStyle, InDesignServer.Paragraph paragraph, ref bool addParagraphStyle, ref string previousBL, ref string previousEBL, string spreadId, string storyId, string textFrameId, int pageParagraph, int indexParagraph, bool checkSpecialCharacter, bool table, bool getCharactersPosition)
        {
            // Nothing of the paragraph is left to style, so false stops the caller from trying
            // further nested styles.
            if (posStart > posMax)
                return false;
            bool skipRange = false;
            InDesignServer.NestedStyle nestedStyle = nestedStyles[nbNestedStyle];
            Boolean inclusive = nestedStyle.Inclusive;
            // addCharShift set means the covered text is later cut at its first marker character,
            // the same one the idEndNestedStyle case searches for; endedOnMarker records that such
            // a cut happened.
            bool addCharShift = true;
            bool endedOnMarker = false;
            // Starting at posStart means a case that sets no end covers only the first character,
            // or nothing once a non-inclusive style drops one.
            int finalIndex = posStart;
            InDesignServer.Character firstCharacter = paragraph.Characters[posStart];
            if (nestedStyle.Repetition == 0)
            {
                // A style with no repetitions writes nothing, keeps posStart and returns true.
                skipRange = true;
            }
            else if (nestedStyle.Delimiter.GetType().Name.Equals("String"))
            {
                int numIteraPresent = 0;
                int posFini = 0;
                // The search runs over the text from posStart through posMax, so offsets found in
                // it are relative to posStart.
                InDesignServer.Text newText = paragraph.Texts.ItemByRange(firstCharacter, paragraph.Characters[posMax])[1];
                int indOf = 0;
                while ((indOf = newText.Contents.IndexOf(nestedStyle.Delimiter, indOf)) != -1)
                {
                    // posFini ends as the offset of the last occurrence counted, which is the
                    // Repetition-th one when enough exist.
                    posFini = indOf;
                    numIteraPresent++;
                    if (numIteraPresent >= nestedStyle.Repetition)
                        break;
                    indOf += 1;
                }
                // Example: delimiter ":" with Repetition 2 over "a:b:c" at posStart 10 gives
                // offsets 1 and 3, so finalIndex is 13; a non-inclusive style later drops it to 12
                // and covers "a:b".
                if (numIteraPresent == nestedStyle.Repetition)
                {
                    finalIndex = posStart + posFini;
                }
                else
                {
                    // Too few delimiters make the style run to the end of the range, including its
                    // last character.
                    finalIndex = posMax;
                    inclusive = true;
                }
            }
            else
            {
                switch (((InDesignServer.idNestedStyleDelimiters)nestedStyle.Delimiter).ToString())
                {
                    case "idAnyCharacter":
                        {
                            int numIteraPresent = 0;
                            InDesignServer.Text newText = paragraph.Texts.ItemByRange(firstCharacter, paragraph.Characters[posMax])[1];
                            // This loop just gives min(Repetition, characters left in the range).
                            for (int i = 0; i < newText.Contents.Length; i++)
                            {
                                numIteraPresent++;
                                if (numIteraPresent >= nestedStyle.Repetition)
                                    break;
                            }
                            // With an empty range the count stays 0 and finalIndex keeps posStart.
                            if (numIteraPresent > 0)
                            {
                                if (numIteraPresent == nestedStyle.Repetition)
                                {
                                    // Turns the story-wide Index of the counted character into a
                                    // paragraph position by subtracting the Index of the
                                    // paragraph's first character; e.g. indexes 104 and 100 give
                                    // 4, plus one is 5.
                                    finalIndex = newText.Characters[numIteraPresent].Index - paragraph.Characters.FirstItem().Index + 1;
                                }
                                else
                                {
                                    finalIndex = posMax;
                                    inclusive = true;
                                }
                            }
                        }
                        break;
                    case "idAnyWord":
                        {
                            int numIteraPresent = 0;
                            InDesignServer.Text newText = paragraph.Texts.ItemByRange(firstCharacter, paragraph.Characters[posMax])[1];
                            for (int i = 1; i <= newText.Words.Count; i++)
                            {
                                numIteraPresent++;
                                if (numIteraPresent >= nestedStyle.Repetition)
                                    break;
                            }
                            if (numIteraPresent > 0)
                            {
                                if (numIteraPresent == nestedStyle.Repetition)
                                {
                                    // Same conversion as for characters, applied to the last
                                    // character of the Repetition-th word.
                                    finalIndex = newText.Words[numIteraPresent].Characters.LastItem().Index - paragraph.Characters.FirstItem().Index + 1;
                                    if (inclusive)
                                    {
                                        // An inclusive word style also takes the spaces that
                                        // follow the word, stopping at posMax.
                                        while (finalIndex + 1 <= posMax && paragraph.Characters[finalIndex + 1].Contents.Equals(" "))
                                            finalIndex++;
                                    }
                                }
                                else
                                {
                                    finalIndex = posMax;
                                }
                            }
                            // Forced true so the later decrement never applies to word counts,
                            // whatever the style says.
                            inclusive = true;
                        }
                        break;
                    case "idAutoPageNumber":
                        {
                            // GetPositionEndNestedStyle sets finalIndex and inclusive through its
                            // ref arguments from the given character class.
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u0018]");
                        }
                        break;
                    case "idDigits":
                        {
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u0030-\\u0039]");
                        }
                        break;
                    case "idDropcap":
                        {
                            inclusive = true;
                            // Example: posStart 0 with 3 drop cap characters gives 3, and the
                            // decrement below makes it 2, covering positions 0 to 2; with no drop
                            // cap characters finalIndex stays at posStart.
                            finalIndex = posStart + paragraph.DropCapCharacters;
                            if (finalIndex == posStart)
                            { }
                            else if (finalIndex > posMax)
                                finalIndex = posMax;
                            else if (finalIndex > 0)
                            {
                                finalIndex--;
                            }
                        }
                        break;
                    case "idEmSpace":
                        {
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u2003]");
                        }
                        break;
                    case "idEndNestedStyle":
                        {
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u0003]");
                            // The range keeps the end marker, and addCharShift false stops the
                            // later cut at that same marker.
                            inclusive = true;
                            addCharShift = false;
                        }
                        break;
                    case "idEnSpace":
                        {
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u2002]");
                        }
                        break;
                    case "idForcedLineBreak":
                        {
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u000A]");
                        }
                        break;
                    case "idIndentHereTab":
                        {
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u0007]");
                        }
                        break;
                    case "idInlineGraphic":
                        {
                            // Inline graphic, sentence and unknown delimiters write nothing and
                            // leave posStart unchanged.
                            skipRange = true;
                        }
                        break;
                    case "idLetters":
                        {
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u0041-\\u005A]|[\\u0061-\\u007A]");
                        }
                        break;
                    case "idNonbreakingSpace":
                        {
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u00A0]");
                        }
                        break;
                    case "idRepeat":
                        {
                            // Repeating needs Repetition styles before this one; e.g. at index 1 a
                            // Repetition of 2 is skipped.
                            if (nestedStyle.Repetition >= nbNestedStyle)
                                skipRange = true;
                            else
                            {
                                // A false return from a repeated style leaves this loop, either
                                // when the paragraph is used up or when a marker stops it, and so
                                // does a pass that moves nothing, such as one over skipped styles.
                                // The repeated styles have written the text.
                                skipRange = true;
                                while (true)
                                {
                                    int passStart = posStart;
                                    // Re-runs the Repetition styles just before this one in their
                                    // order; e.g. nbNestedStyle 3 with Repetition 2 applies styles
                                    // 1 then 2 on each pass.
                                    for (int compt2 = nestedStyle.Repetition; compt2 > 0; compt2--)
                                    {
                                        if (!CheckNestedStyle(xmlWriter, ref posStart, posMax, nestedStyles, nbNestedStyle - compt2, paragraph, ref addParagraphStyle, ref previousBL, ref previousEBL, spreadId, storyId, textFrameId, pageParagraph, indexParagraph, checkSpecialCharacter, table, getCharactersPosition))
                                            return false;
                                    }
                                    // A pass that moved nothing would loop forever, so it ends the
                                    // repetition.
                                    if (posStart == passStart)
                                        break;
                                }
                            }
                        }
                        break;
                    case "idSectionMarker":
                        {
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u0019]");
                        }
                        break;
                    case "idSentence":
                        {
                            skipRange = true;
                        }
                        break;
                    case "idTabs":
                        {
                            GetPositionEndNestedStyle(nestedStyle, paragraph, firstCharacter, posStart, ref finalIndex, posMax, ref inclusive, "[\\u0009]");
                        }
                        break;
                    default:
                        {
                            skipRange = true;
                        }
                        break;
                }
            }
            if (!skipRange)
            {
                // A non-inclusive style stops before its delimiter, which the next style then
                // starts on.
                if (!inclusive)
                    finalIndex--;
                // An index past the paragraph is cut to its end. One before posStart, as for a
                // non-inclusive style whose delimiter comes first, covers no text.
                if (finalIndex > posMax)
                    finalIndex = posMax;
                if (finalIndex < posStart)
                    return true;

                // The covered text spans posStart through finalIndex, both included.
                InDesignServer.Character lastCharacter = paragraph.Characters[finalIndex];
                InDesignServer.Text coveredText = paragraph.Texts.ItemByRange(firstCharacter, lastCharacter)[1];
                // finalIndex now points past the covered text, where the next style begins.
                finalIndex++;
                if (addCharShift)
                {
                    // SI BALISES FINS DEJA PRESENTES, ON VIRE LES BALISES DE TROP
                    MatchCollection matches = Regex.Matches(coveredText.Contents, "[\\u0003]");
                    if (matches.Count > 0)
                    {
                        // Example: covered text "abc" plus a marker then "de" from posStart 5 has
                        // the marker at offset 3, so the range is cut to 5 through 8 and posStart
                        // becomes 9.
                        finalIndex = posStart + matches[0].Captures[0].Index;
                        lastCharacter = paragraph.Characters[finalIndex];
                        coveredText = paragraph.Texts.ItemByRange(firstCharacter, lastCharacter)[1];
                        finalIndex++;
                        // Ending on a marker makes this call return false after writing, which
                        // also ends any idRepeat loop above it.
                        endedOnMarker = true;
                    }
                }
                InDesignServer.TextStyleRanges ranges = coveredText.TextStyleRanges;
                int count = ranges.Count;
                // Each style range of the covered text is written in turn with its own character
                // style and font attributes.
                for (int compt = 1; compt <= count; compt++)
                {
                    InDesignServer.TextStyleRange range = ranges[compt];

                    // The paragraph style is written before the first range only; clearing the
                    // shared flag keeps the caller and recursive calls from writing it again.
                    if (addParagraphStyle)
                    {
                        AddParagraphStyle(xmlWriter, range, ref previousBL, ref previousEBL);
                        addParagraphStyle = false;
                    }

                    string strContent = range.Contents;
                    // The length passed on stops at the first carriage return in the range, or is
                    // the whole range, capped at the covered text's length.
                    int pos = strContent.IndexOf('\r');
                    int end = 0;

                    if (pos == -1)
                        end = strContent.Length;
                    else
                        end = pos;

                    if (end > coveredText.Contents.Length)
                        end = coveredText.Contents.Length;

                    InDesignServer.Tables cellsRange = range.Tables;
                    InDesignServer.CharacterStyle style = range.AppliedCharacterStyle;
                    // A range with no character style of its own takes the nested style's
                    // character style; otherwise its own style is kept.
                    if ((style.Name.Equals("[None]")) || (style.Name.Equals("[No character style]")))
                    {
                        style = nestedStyle.AppliedCharacterStyle;
                        CFont fontAttribut = GetFontAttributes(range);
                        // UseMelody selects the overload that gets only the style and font
                        // attributes; the other also gets the range, its tables, the length and
                        // the frame and paragraph ids.
                        if (this.Preferences.GlobalPreferences.UseMelody)
                        {
                            AddCharacters(xmlWriter, style, fontAttribut);
                        }
                        else
                        {
                            AddCharacters(xmlWriter, range, cellsRange, style, fontAttribut, end, spreadId, storyId, textFrameId, pageParagraph, indexParagraph, checkSpecialCharacter, table, getCharactersPosition);
                        }
                    }
                    else
                    {
                        CFont fontAttribut = GetFontAttributes(range);
                        if (this.Preferences.GlobalPreferences.UseMelody)
                        {
                            AddCharacters(xmlWriter, style, fontAttribut);
                        }
                        else
                        {
                            AddCharacters(xmlWriter, range, cellsRange, style, fontAttribut, end, spreadId, storyId, textFrameId, pageParagraph, indexParagraph, checkSpecialCharacter, table, getCharactersPosition);
                        }
                    }
                }
                // Advancing posStart through the ref argument is how the caller and the idRepeat
                // loop know where the next style starts.
                posStart = finalIndex;
            }
            if (endedOnMarker)
            {
                return false;
            }
            return true;
        }
    }
}
