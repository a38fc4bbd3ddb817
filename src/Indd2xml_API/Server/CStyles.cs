using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using IXVEZO_Library.Server;
using NLog;

namespace Indd2xml_API.Server
{
    /// <summary>
    /// Provides a way to load the information about the styles from the ColorMap.xml
    /// </summary>
    public class CStyles
    {
        #region Parameter
        private NLog.Logger log;
        private XmlDocument xdoc;
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="CStyles"/> class.
        /// </summary>
        /// <param name="log">The logging object.</param>
        public CStyles(Logger log)
        {
            this.log = log;
        }
        #endregion

        #region Methods 

        #region OpenStyleDefs
        /// <summary>
        /// Opens the ColorMap file.
        /// </summary>
        /// <param name="fileStylesName">Name of the file styles.</param>
        /// <returns>
        /// True when could open the file without errors.
        /// </returns>
        public bool OpenStyleDefs(string fileStylesName)
        {
            // Does the Xml file exist
            if (File.Exists(fileStylesName))
            {
                try
                {
                    this.log.Info("Loading the Styles file");
                    this.xdoc = new XmlDocument();
                    this.xdoc.Load(fileStylesName);
                }
                catch (Exception ex)
                {
                    this.log.ErrorException(string.Format("Could not load the file: {0} - error: {1}", fileStylesName, ex.Message), ex);
                    return false;
                }
            }
            else
            {
                // Without the file GetStyleDefs has nothing to read, so this is a failure.
                this.log.Error("The Xml style file: {0} does not exist", fileStylesName);
                return false;
            }

            return true;
        }
        #endregion

        #region CloseStyleDefs
        /// <summary>
        /// Closes the ColorMap file.
        /// </summary>
        public void CloseStyleDefs()
        {
            this.xdoc = null;
        }
        #endregion

        #region GetStyleDefs
        /// <summary>
        /// Gets the styles definitions.
        /// </summary>
        /// <param name="paraStyle">The paragraph style.</param>
        /// <param name="charStyle">The character style.</param>
        /// <param name="fontStyle">The font style.</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="fontName">Name of the font.</param>
        /// <returns>
        /// A CStyle object with its ColorMap informations.
        /// </returns>
        public CStyle GetStyleDefs(string paraStyle, string charStyle, string fontStyle, string fontSize, string fontName)
        {
            // Items are tested in document order and the first full match is returned. Rule order
            // in the mapping file therefore sets priority. This throws if OpenStyleDefs has not
            // loaded a document or CloseStyleDefs has run.
            XmlNodeList nodeList = this.xdoc.SelectNodes("//Item");

            foreach (XmlElement element in nodeList)
            {
                string attributeParaStyle = XML.GetAttribute("ParaStyle", element);
                string attributeCharStyle = XML.GetAttribute("CharStyle", element);
                string attributeFontStyle = XML.GetAttribute("FontStyle", element);
                string attributeFontSize = XML.GetAttribute("FontSize", element);
                string attributeFontName = XML.GetAttribute("FontName", element);
                string attributeFunctionName = XML.GetAttribute("Function", element);

                // Search for paragraph style
                bool useRegEx = XML.GetAttributeToBool("UseRegEx", element, false);
                // UseRegEx applies to paragraph, character, font style and font name alike. Font
                // size always uses its own range syntax.
                bool pMatch = useRegEx ? StyleMatchRegEx(attributeParaStyle, paraStyle) : StyleMatchString(attributeParaStyle, paraStyle);
                bool cMatch = useRegEx ? StyleMatchRegEx(attributeCharStyle, charStyle) : StyleMatchString(attributeCharStyle, charStyle);
                bool fMatch = useRegEx ? StyleMatchRegEx(attributeFontStyle, fontStyle) : StyleMatchString(attributeFontStyle, fontStyle);
                bool nMatch = useRegEx ? StyleMatchRegEx(attributeFontName, fontName) : StyleMatchString(attributeFontName, fontName);
                bool sMatch = this.StyleMatchSize(attributeFontSize, fontSize);

                // A missing or empty rule attribute matches anything, so an Item with no criteria
                // catches every style.
                if (pMatch && cMatch && fMatch && sMatch && nMatch)
                {
                    CStyle cStyle = new CStyle();
                    cStyle.Ignore = XML.GetAttributeToBool("Ignore", element, false);
                    cStyle.AttachToArticle = XML.GetAttributeToBool("AttachToArticle", element, false);
                    cStyle.AttachToImage = XML.GetAttributeToBool("AttachToImage", element, false);
                    cStyle.AttachToTable = XML.GetAttributeToBool("AttachToTable", element, false);
                    cStyle.NewArticle = XML.GetAttributeToBool("NewArticle", element, false);
                    cStyle.Tag = XML.GetAttribute("Tag", element); // get a tag
                    cStyle.SubArticle = XML.GetAttributeToBool("SubArticle", element, false); // set SubArticle-flag
                    if (!string.IsNullOrWhiteSpace(attributeFunctionName))
                    {
                        cStyle.ScriptFunction = attributeFunctionName;
                    }

                    return cStyle;
                }
            }

            // Null means no rule matched. Callers must handle it separately from a CStyle with all
            // defaults.
            return null;
        }

        /// <summary>
        /// Styles the match reg ex.
        /// </summary>
        /// <param name="regExpr">The regular expression.</param>
        /// <param name="style">The style.</param>
        /// <returns>
        /// True when the style match with the regular expression otherwise false.
        /// </returns>
        private bool StyleMatchRegEx(string regExpr, string style)
        {
            // Get rid of asterix
            regExpr = regExpr.TrimStart(new char[] { '*' });

            if (string.IsNullOrEmpty(regExpr))
            {
                return true;
            }
            
            // IgnorePatternWhitespace drops unescaped spaces from the pattern. A style name
            // containing spaces needs them escaped or written as \s.
            RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace;
            Regex reg = new Regex(regExpr, options);
            // This is an unanchored search, so "Head" also matches "SubHead". Use ^ and $ for
            // exact names.
            return reg.IsMatch(style);
        }

        /// <summary>
        /// Styles the match string.
        /// </summary>
        /// <param name="expr">The regular expression.</param>
        /// <param name="style">The style.</param>
        /// <returns>
        /// True when the style match with the regular expression otherwise false.
        /// </returns>
        private bool StyleMatchString(string expr, string style)
        {
            if (string.IsNullOrEmpty(expr))
            {
                return true;
            }

            // This is a substring test, so a rule of "Body" also matches "BodyBold". The two
            // booleans go to the Contains extension, whose meaning is defined there.
            return style.Contains(expr, true, true);
        }

        /// <summary>
        /// Styles the match size.
        /// </summary>
        /// <param name="expr">The expr.</param>
        /// <param name="style">The style.</param>
        /// <returns>
        /// True when the size is in the range otherwise false.
        /// </returns>
        private bool StyleMatchSize(string expr, string style)
        {
            if (string.IsNullOrEmpty(expr))
            {
                return true;
            }

            try
            {                
                // The style size is parsed with the current culture.
                double styleSize = Convert.ToDouble(style);
                string[] sizeRanges;
                // The dot becomes a comma before parsing. Every character other than digits,
                // commas, hyphens and semicolons, plus the characters inside the brackets, is
                // removed. For example "8-10; 12" gives the ranges "8-10" and "12".
                sizeRanges = Regex.Replace(Regex.Replace(expr, @"\u002E", ","), @"[^(\u002C-\u002D|\u0030-\u0039|\u003B)]", string.Empty).Split(';');
                foreach (string sizeRange in sizeRanges)
                {
                    // "8-10" compares against 8 and 10. A single value "12" uses 12 as both
                    // bounds, so it must match exactly. In "8-10-14", only the first and last
                    // parts count.
                    string[] sizes = sizeRange.Split('-');
                    // Open ranges such as "-10" or "8-" produce an empty part and are skipped, not
                    // treated as unbounded.
                    if (sizes.Where(s => s == string.Empty).Count() <= 0)
                    {
                        if (styleSize >= Convert.ToDouble(sizes[0]) && styleSize <= Convert.ToDouble(sizes[sizes.Length - 1]))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse failure in the rule or the style size becomes this exception.
                // GetStyleDefs does not catch it.
                throw new Exception("The Size value is not valid.", ex);
            }

            return false;
        }
        #endregion
        #endregion

        #region Class
        /// <summary>
        /// A custom CStyle object.
        /// </summary>
        public class CStyle
        {
            public bool Ignore { get; set; }

            public bool NewArticle { get; set; }

            public bool SubArticle { get; set; }

            public string Tag { get; set; }

            public bool AttachToArticle { get; set; }

            public bool AttachToImage { get; set; }

            public bool AttachToTable { get; set; }

            public string ScriptFunction { get; set; }

            /// <summary>
            /// These defaults are what a matched rule yields when it omits the attribute.
            /// </summary>
            public CStyle()
            {
                this.Ignore = false;
                this.NewArticle = false;
                this.SubArticle = false;
                this.Tag = string.Empty;
                this.AttachToArticle = false;
                this.AttachToImage = false;
                this.AttachToTable = false;
                this.ScriptFunction = string.Empty;
            }
        }
        #endregion
    }
}
