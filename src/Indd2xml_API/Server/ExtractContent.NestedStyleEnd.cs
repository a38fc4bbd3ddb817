/*
 * Finds where a nested style ends in a paragraph by counting regex matches in the text from its
 * start character to a maximum position, returning the end through posEnd and inclusive.
 */
using System;
using System.IO.Compression;
using Indd2xml_PlugIn;
using Indd2xml_API;
using IXVEZO_Library;
using System.Windows.Forms;
using InDesignServer;
using System.Text.RegularExpressions;

namespace Indd2xml_API.Server
{
    public partial class ExtractContent
    {

        private void GetPositionEndNestedStyle(NestedStyle nestedStyle, Paragraph paragraph, Character startCharacter, int posStart, ref int posEnd, int posMax, ref bool inclusive, string regExToFind)
        {
            int matchCount = 0;
            int matchStart = 0;
            // The style ends at the match with this count.
            int max = nestedStyle.Repetition;
            Text partText = paragraph.Texts.ItemByRange(startCharacter, paragraph.Characters[posMax])[1];
            MatchCollection mc = Regex.Matches(partText.Contents, regExToFind);
            foreach (Match m in mc)
            {
                matchStart = m.Captures[0].Index + 1;
                matchCount++;
                if (matchCount >= max)
                    break;
            }
            if (matchCount == max)
            {
                // With Repetition 2 and matches at offsets 3 and 7, matchStart is 8, so posEnd is
                // posStart + 7.
                posEnd = posStart + matchStart - 1;
            }
            else
            {
                // With too few matches, the style runs to posMax and includes that character.
                posEnd = posMax;
                inclusive = true;
            }
        }
    }
}
