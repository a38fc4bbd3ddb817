/*
 * Turns an XML description of a document's stories, frames, images and tables into a tree of
 * article elements. AnalyseXml runs an embedded XSLT, then OrderBloc tags every characters run
 * through CStyles, boxes each story and reorders stories by page and half-column slot.
 * ProcessFrame builds article, tag, p and chars elements from the ordered stories, then links
 * captions, credits, tables, images and sub-articles to articles by overlap or distance. _articles
 * keeps the container geometry ProcessStory records for the later passes, while _nodeArticle,
 * _indexArticle and _melodyArticleId carry the current article between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using DAJ_Library.Server;
using DAJ_Library.Server.Structure;
using Indd2xml_API.Properties;
using Indd2xml_PlugIn.Server;
using InDesignServer;
using NLog;

namespace Indd2xml_API.Server
{
  /// <summary>
  /// One instance serves one open document; ProcessFrame resets the article state at the start of
  /// each run, and every AnalyseXml call builds and opens a fresh set of style definitions.
  /// </summary>
  internal class AnalyseContent
  {
    private readonly Logger _log;
    private readonly Document _document;
    private readonly Application _application;
    /// <summary>
    /// Page width in document units, read in AnalyseXml; OrderBloc divides it into columns, and
    /// every Container and Attachment built here receives it.
    /// </summary>
    private double _pageWidth;
    /// <summary>
    /// Page number of the first pagination page; a frame's page number minus this value is passed
    /// to each Container, e.g. page 12 with a start of 10 gives 2.
    /// </summary>
    private int _pageStart;
    /// <summary>
    /// Container geometry for all articles built by ProcessStory; GetArticleOfVisuel and
    /// GetArticleOfSubArticle search it to place images, tables, attached text and sub-articles.
    /// </summary>
    private Articles _articles;
    /// <summary>
    /// Element currently receiving output. ProcessStory points it at an article element, the credit
    /// passes repoint it at an image or TABLE element, and ProcessGeographicFrame at whichever
    /// article a run is placed in, so each pass must reset or reassign it before writing.
    /// </summary>
    private XmlElement _nodeArticle;
    private XmlElement _nodeClipBoard;
    /// <summary>
    /// True when the previous text run started, or asked to start, an article; ProcessStory uses it
    /// to keep consecutive new-article runs in one article.
    /// </summary>
    private bool _lastNew;
    /// <summary>
    /// Maps a paragraph's non-zero objectId to the index of the article created for it. 0 is never
    /// added, so ContainsKey(0) is false and objectId 0 means no id.
    /// </summary>
    private Hashtable _melodyArticleId;
    /// <summary>
    /// Index of the most recently created article; it starts at 0 and SetCurrentArticle increments
    /// it before use, so the first article is 1 and no article is ever given index 0.
    /// </summary>
    private int _indexArticle;
    /// <summary>
    /// Style definitions opened by AnalyseXml and closed in its finally block; TagCharacter reads
    /// them, so it can only run while they are open.
    /// </summary>
    private CStyles styles;

    private Preferences Preferences { get; set; }
    private string DocumentName { get; set; }

    public double AxisDistance { get; set; }

    private IPlugIn PlugIn { get; set; }

    /// <summary>
    /// Only stores its arguments; DocumentName is used by SaveXmlFile as the file name when the
    /// document has never been saved.
    /// </summary>
    public AnalyseContent(Preferences preferences, Document document, Application application, Logger log, IPlugIn plugIn = null, string documentName = null)
    {
      _log = log;
      AxisDistance = 10;
      Preferences = preferences;
      _document = document;
      _application = application;
      PlugIn = plugIn;
      DocumentName = documentName;
    }

    /// <summary>
    /// Runs the whole pipeline: sort by XSLT, tag and reorder into sortFileName, build articles
    /// from that file and save them to outputFileName. Returns false on any logged failure;
    /// exceptions inside the try are caught, logged and turned into false. If the style file cannot
    /// be opened it returns before the try, so no close is attempted.
    /// </summary>
    public bool AnalyseXml(string inputFileName, string sortFileName, string outputFileName)
    {
      styles = new CStyles(_log);
      if (!styles.OpenStyleDefs(Preferences.UserPreferences.StyleFileName))
        return false;

      try
      {
        var xDocIn = new XmlDocument();
        xDocIn.Load(inputFileName);

        // _pageWidth and _pageStart must be set here, before sorting, because OrderBloc uses the
        // width for column slots and ProcessStory subtracts the start page.
        _pageWidth = Convert.ToDouble(_document.DocumentPreferences.PageWidth);
        // Only the first page element found under pagination sets the start page.
        _pageStart = XML.GetAttributeToInt("page", xDocIn.SelectSingleNode("//document/pagination//page"));

        // Writes the sorted and reordered document to sortFileName; a false result means the cause
        // has already been logged.
        if (!OrderFrameXsl(xDocIn, sortFileName))
          return false;

        // OrderBloc keeps the ordered document only in sortFileName, so it is read back from there.
        var xDoc = new XmlDocument();
        xDoc.Load(sortFileName);
        // If the sorted file has no document element the cast yields null and the next call
        // throws, which the catch below turns into false.
        var nodeDocument = (XmlElement)xDoc.SelectSingleNode("//document");

        if (!ProcessFrame(nodeDocument, (XmlElement)nodeDocument.SelectSingleNode("./frames")))
          return false;

        xDoc.Save(outputFileName);

        // With SaveXmlTree set, the finished output file is also copied into the export folder.
        if (Preferences.UserPreferences.SaveXmlTree)
          SaveXmlFile(outputFileName);
      }
      catch (Exception e)
      {
        _log.ErrorException(string.Format("The file {0} has not been analysed: {1}", inputFileName, e.Message), e);
        return false;
      }
      finally
      {
        styles.CloseStyleDefs();
      }

      return true;
    }

    /// <summary>
    /// Compiles the XSLT stored in the project resources, with scripts enabled, and writes its
    /// result to sortFileName before OrderBloc refines that file in place. Returns false when the
    /// transform or the reordering fails.
    /// </summary>
    private bool OrderFrameXsl(XmlDocument xDocIn, string sortFileName)
    {
      var settings = new XsltSettings { EnableScript = true };
      var transform = new XslCompiledTransform();
      var xDoc = new XmlDocument();

      xDoc.LoadXml(Resources.sort);
      transform.Load(xDoc, settings, null);

      xDoc = null;

      var arguments = new XsltArgumentList();
      // Tolerance is 100 divided by the column count, as an integer: 4 columns give 25. A column
      // count of 0 throws here, outside the try below, so the exception reaches the catch in
      // AnalyseXml.
      var tol = Convert.ToInt32(100 / Preferences.UserPreferences.ColCount);
      arguments.AddParam("Tolerance", "", tol);
      arguments.AddParam("SortByPage", "", 0);
      arguments.AddParam("SortMode", "", 1);

      XmlWriter writer;
      // The writer takes the stylesheet's own output settings, so the format of sortFileName
      // follows the XSLT.
      writer = XmlWriter.Create(sortFileName, transform.OutputSettings);

      _log.Info("Transforming the file");
      try
      {
        transform.Transform(xDocIn, arguments, writer);
        // The writer must be closed before OrderBloc, which loads and then overwrites the same
        // file.
        writer.Close();

        if (!OrderBloc(sortFileName))
          return false;
      }
      catch (Exception e)
      {
        _log.ErrorException(string.Format("The file has not been ordered: {0}", e.Message), e);
        // Closing here as well releases sortFileName when the transform or OrderBloc throws.
        writer.Close();

        return false;
      }

      return true;
    }

    /// <summary>
    /// Refines the sorted file in place: tags characters runs, gives each story or textPath a
    /// bounding box and a half-column slot, then reorders stories page by page and slot by slot.
    /// Returns false if the file cannot be loaded or has no document or frames element.
    /// </summary>
    private bool OrderBloc(string sortFileName)
    {
      var columnCount = Preferences.UserPreferences.ColCount;
      // Rounded to two decimals: a width of 595 over 4 columns gives 148.75.
      var columnWidth = Math.Round(_pageWidth / columnCount, 2);

      var xDocIn = new XmlDocument();
      try
      {
        xDocIn.Load(sortFileName);
      }
      catch (Exception e)
      {
        _log.ErrorException(string.Format("Could not load the file: {0} - error: {1}", sortFileName, e.Message), e);
        return false;
      }

      // Tagging must come first: the ignore attributes it sets on stories are read by the
      // reordering query below.
      if (!TagCharacter(xDocIn))
        return false;

      var xmlDocument = (XmlElement)xDocIn.SelectSingleNode("//document");

      if (xmlDocument == null)
        return false;

      // Counts page elements; the page loop below steps page numbers by one from the first page,
      // so it expects them to run consecutively.
      var numberPage = xmlDocument.SelectNodes("./pagination//page").Count;

      var frames = (XmlElement)xmlDocument.SelectSingleNode("./frames");

      if (frames == null)
        return false;

      // Each story or textPath needs a page attribute; a missing one throws, which the catch in
      // OrderFrameXsl turns into false.
      foreach (XmlElement story in frames.SelectNodes("./story|./textPath"))
      {
        var index = Convert.ToInt32(story.Attributes["page"].Value);

        int? minLeft = null;
        int? maxRight = null;
        int? minTop = null;
        int? maxBottom = null;

        var minTopColumn = 0;
        var column = 0;
        var firstColumn = false;

        // Only child frames on the story's own page count, so frames of the same story on other
        // pages do not widen its box.
        var cond = string.Format("[@page='{0}']", index);

        foreach (XmlElement childTextFrame in story.SelectNodes("./textFrame" + cond + "|./path" + cond))
        {
          var left = Convert.ToInt32(childTextFrame.Attributes["left"].Value);
          var right = Convert.ToInt32(childTextFrame.Attributes["right"].Value);
          // Text on a path has no topText: its frame counts from its top.
          var topText = Convert.ToInt32((childTextFrame.Attributes["topText"] ?? childTextFrame.Attributes["top"]).Value);
          var bottom = Convert.ToInt32(childTextFrame.Attributes["bottom"].Value);
          // topColumn and column come from the first matching frame in document order, not from
          // the smallest top or left.
          if (!firstColumn)
          {
            minTopColumn = topText;    
            firstColumn = true;

            // Columns are counted in half-column steps (columnCount*2 slots across the page
            // width). Adding columnWidth/2 rounds to the nearest slot. With width 300 and 3
            // columns, columnWidth=100 and left=160 gives truncate(2.1)=2.
            column = Convert.ToInt32(Math.Truncate((left + columnWidth / 2) / columnWidth));
            // Frames off the left edge are clamped to slot 0, and frames off the right edge to
            // columnCount*2. The ordering loop below only visits columns 0..columnCount*2-1, so
            // clamped-right stories are never reordered.
            if (column < 0)
              column = 0;
            else if (column > columnCount * 2)
              column = columnCount * 2;
          }

          // The four min/max blocks build the union box of the matching frames; the first frame
          // seeds each null bound.
          if (minLeft == null)
            minLeft = left;
          else if (minLeft > left)
            minLeft = left;

          if (maxRight == null)
            maxRight = right;
          else if (maxRight < right)
            maxRight = right;

          if (minTop == null)
            minTop = topText;
          else if (minTop > topText)
            minTop = topText;

          if (maxBottom == null)
            maxBottom = bottom;
          else if (maxBottom < bottom)
            maxBottom = bottom;
        }

        // When no child frame lies on the story's page the nullable bounds are still null and are
        // written as empty strings, while topColumn and column stay 0.
        XML.AddAttribute(story, "left", minLeft.ToString());
        XML.AddAttribute(story, "right", maxRight.ToString());
        XML.AddAttribute(story, "top", minTop.ToString());
        XML.AddAttribute(story, "bottom", maxBottom.ToString());
        XML.AddAttribute(story, "topColumn", minTopColumn.ToString());
        XML.AddAttribute(story, "column", column.ToString());
      }

      // Page numbers start at the first page element's value and are stepped by one, numberPage
      // times.
      var pageIndex = Convert.ToInt32((xmlDocument.SelectSingleNode("./pagination//page") as XmlElement).Attributes["page"].Value);

      for (var p = pageIndex; p < pageIndex + numberPage; p++)
      {
        // Slots are processed left to right, so a story is compared with every already treated
        // story on the same page, whatever slot it came from.
        for (var col = 0; col < columnCount * 2; col++)
        {
          var cond = "[not(@treated) and @page='" + p + "' and @column='" + col + "']";
          var xpath = "./story" + cond + "|./textPath" + cond;

          // Each pass marks one story treated, so the untreated count drops by one each time and
          // the loop ends. The first untreated story in current document order is taken, and that
          // order changes as stories are moved.
          while (frames.SelectNodes(xpath).Count > 0)
          {
            var story = (XmlElement)frames.SelectSingleNode(xpath);

            var topCol = story.Attributes["topColumn"].Value;
            var left = story.Attributes["left"].Value;

            // Finds the first placed, non-ignored story on the page whose topColumn is not smaller
            // and whose horizontal span covers this story's left edge. Example: placed story A
            // with topColumn 50, left 10, right 200, and new story B with topColumn 20, left 30:
            // 50>=20, 10<=30 and 200>=30, so B is moved before A.
            cond = "[@treated" + " and @page='" + p + "'" + " and not(@ignore)" + " and @topColumn>=" + topCol + " and @left<=" + left + " and @right>=" + left + "]";

            var selectNode = (XmlElement)frames.SelectSingleNode("./story" + cond + "|./textPath" + cond);

            // Without a match the story keeps its position.
            if (selectNode != null)
              frames.InsertBefore(story, selectNode);

            XML.AddAttribute(story, "treated", "True");
          }
        }
      }

      // Overwrites sortFileName, which AnalyseXml then reads back.
      xDocIn.Save(sortFileName);

      return true;
    }

    /// <summary>
    /// Tags each characters run with the definition found for its paragraph style, character style,
    /// font style, size and name, and derives two story-level flags. A story gets newArticle only
    /// if every one of its runs did, and ignore only if every run was ignored or attached
    /// elsewhere; a story with no runs gets both. Returns true whenever it finishes.
    /// </summary>
    private bool TagCharacter(XmlDocument xmlDoc)
    {
      foreach (XmlElement xmlStory in xmlDoc.SelectNodes("//story|//textPath"))
      {
        var countNewArticle = true;
        var countIgnore = true;
        // Stories with a fixed text frame have all their runs marked attachToArticle, which keeps
        // them out of the normal article flow and lets ProcessGeographicFrame place them by
        // geometry.
        var containsFixedFrame = xmlStory.SelectNodes("./textFrame[@fixed='True']").Count > 0;

        foreach (XmlElement xmlParagraph in xmlStory.SelectNodes("./paragraph"))
        {
          var pStyle = xmlParagraph.Attributes["paraStyle"].Value;

          foreach (
            XmlElement xmlChars in
              xmlParagraph.SelectNodes("./characters"))
          {
            var charStyle = xmlChars.Attributes["charStyle"].Value;
            var fontStyle = xmlChars.Attributes["fontStyle"].Value;
            var fontSize = xmlChars.Attributes["fontSize"].Value;
            var fontName = xmlChars.Attributes["fontName"].Value;

            var pNewArticle = false;
            var pIgnore = false;
            // A null result means no definition matches; the run is then ignored in the else
            // branch.
            var styleDef = styles.GetStyleDefs(pStyle, charStyle, fontStyle, fontSize, fontName);

            if (styleDef != null)
            {
              var xmlAttribute = xmlChars.OwnerDocument.CreateAttribute("tag");
              xmlAttribute.Value = styleDef.Tag;
              xmlChars.Attributes.Append(xmlAttribute);
              // Single-table case: the story has exactly two child nodes, the paragraph one child,
              // and the run one child named Table. The table and every nested table are then
              // marked attachToArticle, and the flag is set on the returned definition so the run
              // itself is marked below.
              if (xmlParagraph.ParentNode.ChildNodes.Count == 2 && xmlParagraph.ChildNodes.Count == 1 &&
                  xmlChars.ChildNodes.Count == 1 && xmlChars.FirstChild.Name == "Table")
              {
                var table = (XmlElement)xmlChars.FirstChild;
                xmlAttribute = table.OwnerDocument.CreateAttribute("attachToArticle");
                xmlAttribute.Value = "True";
                table.Attributes.Append(xmlAttribute);

                foreach (XmlElement dTable in table.SelectNodes(".//table"))
                {
                  xmlAttribute = dTable.OwnerDocument.CreateAttribute("attachToArticle");
                  xmlAttribute.Value = "True";
                  dTable.Attributes.Append(xmlAttribute);
                }

                styleDef.AttachToArticle = true;
              }

              if (styleDef.Tag.Equals("LEGENDE") || styleDef.Tag.Equals("CREDIT"))
              {
                // Si le contenu dans le bloc de croisement est un tableau alors ils ne seront pas considérés comme les légendes, crédits d'image
                if (!styleDef.AttachToTable)
                  styleDef.AttachToImage = true;
              }

              // Each attach flag and ignore set pIgnore, so a story made only of such runs gets
              // the story-level ignore that the reordering query reads; subArticle and newArticle
              // runs still count as content.
              if (styleDef.AttachToArticle)
              {
                xmlAttribute = xmlChars.OwnerDocument.CreateAttribute("attachToArticle");
                xmlAttribute.Value = "True";
                xmlChars.Attributes.Append(xmlAttribute);
                pIgnore = true;
              }

              if (styleDef.AttachToImage)
              {
                xmlAttribute = xmlChars.OwnerDocument.CreateAttribute("attachToImage");
                xmlAttribute.Value = "True";
                xmlChars.Attributes.Append(xmlAttribute);
                pIgnore = true;
              }

              if (styleDef.AttachToTable)
              {
                xmlAttribute = xmlChars.OwnerDocument.CreateAttribute("attachToTable");
                xmlAttribute.Value = "True";
                xmlChars.Attributes.Append(xmlAttribute);
                pIgnore = true;
              }

              if (styleDef.SubArticle)
              {
                xmlAttribute = xmlChars.OwnerDocument.CreateAttribute("subArticle");
                xmlAttribute.Value = "True";
                xmlChars.Attributes.Append(xmlAttribute);
              }

              if (styleDef.NewArticle)
              {
                xmlAttribute = xmlChars.OwnerDocument.CreateAttribute("newArticle");
                xmlAttribute.Value = "True";
                xmlChars.Attributes.Append(xmlAttribute);
                pNewArticle = true;
              }

              if (styleDef.Ignore)
              {
                xmlAttribute = xmlChars.OwnerDocument.CreateAttribute("ignore");
                xmlAttribute.Value = "True";
                xmlChars.Attributes.Append(xmlAttribute);
                pIgnore = true;
              }
            }
            else
            {
              var xmlAttribute = xmlChars.OwnerDocument.CreateAttribute("ignore");
              xmlAttribute.Value = "True";
              xmlChars.Attributes.Append(xmlAttribute);
              pIgnore = true;
            }

            // Applied after the style flags, so a fixed-frame story's runs are attachToArticle
            // whatever their style says.
            if (containsFixedFrame)
            {
              var xmlAttribute = xmlChars.OwnerDocument.CreateAttribute("attachToArticle");
              xmlAttribute.Value = "True";
              xmlChars.Attributes.Append(xmlAttribute);
              pIgnore = true;
            }

            // Running AND over all runs of all paragraphs: one run without the flag clears it for
            // the whole story.
            countNewArticle &= pNewArticle;
            countIgnore &= pIgnore;
          }
        }

        if (countNewArticle)
        {
          var xmlAttribute = xmlStory.OwnerDocument.CreateAttribute("newArticle");
          xmlAttribute.Value = "True";
          xmlStory.Attributes.Append(xmlAttribute);
        }

        if (countIgnore)
        {
          var xmlAttribute = xmlStory.OwnerDocument.CreateAttribute("ignore");
          xmlAttribute.Value = "True";
          xmlStory.Attributes.Append(xmlAttribute);
        }
      }

      return true;
    }

    /// <summary>
    /// Builds the article tree from the reordered frames. ProcessStory must fill _articles before
    /// any geometric placement, the credit passes link captions to images and tables before those
    /// are copied, sub-articles move after all content is in place, and page ranges are computed
    /// last. Returns false only when ProcessStory does.
    /// </summary>
    private bool ProcessFrame(XmlElement nodeDocument, XmlElement nodeFrame)
    {
      // Reset at each call so article indexes restart at 1 and no objectId from an earlier run is
      // reused.
      _lastNew = false;
      _melodyArticleId = new Hashtable();
      _indexArticle = 0;
      _nodeArticle = null;

      _articles = new Articles();

      foreach (XmlElement nodeStory in nodeFrame.SelectNodes("./story|./textPath"))
      {
        if (!ProcessStory(nodeDocument, nodeStory, nodeFrame))
        {
          _log.Error("Could not process the Story");

          _articles = null;

          _nodeArticle = null;

          return false;
        }
      }

      // Cleared because the credit passes reuse _nodeArticle for image and TABLE elements.
      _nodeArticle = null;

      // Cadre de Crédit image
      ProcessCreditFrames(nodeFrame, nodeFrame);

      // Cadre de Crédit table
      ProcessTableCreditFrames(nodeDocument, nodeFrame);

      // Cadre de table attaché à un article
      foreach (XmlElement nodeStory in nodeFrame.SelectNodes("./story|./textPath"))
        ProcessTableFrame(nodeDocument, nodeStory);

      // Cadre image sans légendes ni crédit 
      foreach (XmlElement nodeImage in nodeFrame.SelectNodes("./image[not(@storyId)]"))
        ProcessImgFrame(nodeDocument, nodeImage);

      // The attachToArticle runs that ProcessStory skipped are written here, each into the article
      // chosen by geometry, after tables and images have been placed.
      foreach (
        XmlElement nodeStory in nodeFrame.SelectNodes("./story|./textPath"))
        ProcessGeographicFrame(nodeDocument, nodeStory);

      // Only top-level articles flagged by ProcessStory are moved; each goes under its nearest
      // non-sub article.
      foreach (XmlElement n in nodeDocument.SelectNodes("./article[@subArticle='True']"))
        ProcessSubArticle(nodeDocument, n);


      // //article also finds sub-articles already moved inside another article, so they get their
      // own page range while the parent's range spans theirs. Direct non-article children such as
      // tag elements and TABLE get one as well; visuel children are skipped by ProcessPages.
      foreach (XmlElement nArticle in nodeDocument.SelectNodes("//article"))
      {
        ProcessPages(nArticle);

        foreach (XmlElement c in nArticle.ChildNodes)
        {
          if (!c.Name.Equals("article"))
            ProcessPages(c);
        }
      }

      // Runs last because the placement passes above read the raw table elements.
      RemoveUnnecessaryTableTag(nodeDocument);

      return true;
    }

    /// <summary>
    /// Main text pass over one story. For each characters run it decides whether to open a new
    /// article, records the run's text frames as containers in _articles, and appends the run under
    /// the current article as tag, p and chars elements. Table runs go straight into the current
    /// article; attached and ignored runs only break the current tag. nodeTag and nodePara persist
    /// across the story's paragraphs and are nulled whenever following text must start fresh
    /// elements.
    /// </summary>
    private bool ProcessStory(XmlElement xmlDocument, XmlElement xmlStory, XmlElement nodeFrame)
    {
      XmlElement nodeTag = null;
      XmlElement nodePara = null;

      var storyId = xmlStory.Attributes["id"].Value;
      // Per story: the first article started in a story never trims an earlier one; only later
      // starts in the same story do.
      var atLeastOneNewArticle = false;
      foreach (
        XmlElement xmlParagraph in
          xmlStory.SelectNodes("./paragraph"))
      {
        // The first written run of each paragraph opens a new p element; later runs of the same
        // paragraph join it.
        var newPara = true;
        // textFrameId can list several frame ids joined by '-', e.g. '12-13' for a paragraph
        // running across two frames.
        var textFrameId = xmlParagraph.Attributes["textFrameId"].Value;

        foreach (
          XmlElement xmlChars in
            xmlParagraph.SelectNodes("./characters"))
        {
          // objectId and objectName come from the paragraph, so every run of a paragraph shares
          // them; 0 means no id.
          var objectId = XML.GetAttributeToInt("objectId", xmlParagraph);
          var objectName = XML.GetAttribute("objectName", xmlParagraph);

          // A table run not already attached to an article is written into the current article
          // directly.
          if (xmlChars.HasAttribute("tableId") && !xmlChars.HasAttribute("attachToArticle"))
          {
            var table = (XmlElement)xmlChars.FirstChild;

            XmlAttribute xmlAttribute = null;
            // Nested tables are marked attachToArticle so ProcessTableFrame later places them by
            // geometry rather than here.
            foreach (XmlElement cTable in table.SelectNodes(".//table"))
            {
              xmlAttribute = cTable.OwnerDocument.CreateAttribute("attachToArticle");
              xmlAttribute.Value = "True";
              cTable.Attributes.Append(xmlAttribute);
            }
            xmlAttribute = null;

            // A non-zero objectId not yet seen opens a new article; one already seen may switch
            // back to that object's article inside SetCurrentArticle.
            if (!objectId.Equals(0))
              SetCurrentArticle((!_melodyArticleId.ContainsKey(objectId)), ref xmlDocument, objectId, objectName);

            AddInformationTable(ref _nodeArticle, table, xmlStory);

            if (!objectId.Equals(0) && !_melodyArticleId.ContainsKey(objectId))
              _melodyArticleId.Add(objectId, _indexArticle);

            // Text after the table starts a new tag element.
            nodePara = null;
            nodeTag = null;
          }
          else
          {
            // Récupére les paramètres de styles de texte style.
            var cStyle = new CStyles.CStyle
            {
              AttachToArticle = XML.GetAttributeToBool("attachToArticle", xmlChars),
              AttachToImage = XML.GetAttributeToBool("attachToImage", xmlChars),
              AttachToTable = XML.GetAttributeToBool("attachToTable", xmlChars),
              Ignore = XML.GetAttributeToBool("ignore", xmlChars),
              NewArticle = XML.GetAttributeToBool("newArticle", xmlChars),
              SubArticle = XML.GetAttributeToBool("subArticle", xmlChars),
              Tag = XML.GetAttribute("tag", xmlChars)
            };

            var currentTag = cStyle.Tag;
            // Runs with an empty tag and no ignore flag are neither written nor break the current
            // tag element.
            if (!cStyle.Ignore && !currentTag.Equals(string.Empty))
            {
              // These runs are written later by ProcessGeographicFrame or the credit passes.
              if (cStyle.AttachToArticle || cStyle.AttachToImage || cStyle.AttachToTable)
              {
                // On ne rattache pas le contenu d'article au titre ou soustitre attachés à un visuel (image, tableau, carte)
                nodePara = null;
                nodeTag = null;
              }
              else
              {
                // A new article is asked for by a newArticle or subArticle style, when no article
                // exists yet, or for a non-zero objectId not yet registered.
                var lastNew = cStyle.NewArticle || cStyle.SubArticle || _nodeArticle == null || (!objectId.Equals(0)) && !_melodyArticleId.ContainsKey(objectId);

                // With UseMelody set, a paragraph whose frame already belongs to the current
                // article continues it instead of opening another.
                if (Preferences.GlobalPreferences.UseMelody)
                {
                  // Récupére l'article courant
                  var article = _articles.GetArticle(_indexArticle);

                  if (lastNew)
                  {
                    var textFrameIds = textFrameId.Split('-');

                    // Il n'y a pas de sous article à partir d'un article mélody
                    if (textFrameIds.Any(tfId => article != null && article.Find(c => c.ObjectId.ToString() == tfId) != null))
                      lastNew = false;
                  }
                }

                // Back-to-back requests collapse: a title run styled newArticle followed by a
                // subtitle also styled newArticle stay in one article, because _lastNew is still
                // true from the title.
                if (lastNew && _lastNew)
                  lastNew = false;

                // This runs after the previous checks and overrides them. Any non-zero objectId
                // not seen yet forces a new article. 0 is never stored, so it must not count.
                if (!objectId.Equals(0) && !_melodyArticleId.ContainsKey(objectId))
                  lastNew = true;

                bool IsUpdateBottom = false;

                // When a second or later article starts in the same story, the frame the two share
                // is split at this paragraph's baseline: the previous article's container for the
                // last listed frame is passed the baseline through UpdateBottom, and the new
                // article's first container starts there.
                if (lastNew)
                {
                  if (atLeastOneNewArticle)
                  {
                    var textFrameIds = textFrameId.Split('-');

                    var article = _articles.GetArticle(_indexArticle);
                    if (article != null)
                    {
                      // Limitation de l'article par le bas pour corriger le cas à problème automatique d'inDesign
                      var container = article.Find(c => c.ObjectId.ToString() == textFrameIds[textFrameIds.Length - 1]);
                      if (container != null)
                      {
                        double baseLine = Convert.ToDouble(xmlParagraph.Attributes["baseLine"].Value);
                        container.UpdateBottom(baseLine);
                      }
                    }

                    IsUpdateBottom = true;
                  }
                  else
                    atLeastOneNewArticle = true;
                }

                // The return value, whether an article was created, is not used; afterwards
                // _nodeArticle is the article to write into.
                SetCurrentArticle(lastNew, ref xmlDocument, objectId, objectName);

                var tabIds = textFrameId.Split('-');
                var considerBaseLine = true;

                // Adds one container per frame of the paragraph that the current article does not
                // already hold, so a frame is recorded once per article.
                foreach (var frameId in tabIds)
                {
                  if (_articles.GetArticle(_indexArticle) != null)
                  {
                    var article = _articles.GetArticle(_indexArticle);
                    if (article.Find(c => c.ObjectId.ToString() == frameId) != null)
                      continue;
                  }

                  var cond = "[@id='" + frameId + "']";
                  // Frame ids that match no textFrame or path child of the story are skipped, and
                  // considerBaseLine stays true until a container is added.
                  var xmlTextFrame = (XmlElement)xmlStory.SelectSingleNode("./textFrame" + cond + "|./path" + cond);

                  if (xmlTextFrame != null)
                  {
                    var bottom = Convert.ToDouble(xmlTextFrame.Attributes["bottom"].Value);
                    var left = Convert.ToDouble(xmlTextFrame.Attributes["left"].Value);
                    var right = Convert.ToDouble(xmlTextFrame.Attributes["right"].Value);
                    var page = Convert.ToInt32(xmlTextFrame.Attributes["page"].Value);
                    var spreadIndex = Convert.ToInt32(xmlTextFrame.Attributes["spreadIndex"].Value);
                    var pageIndex = Convert.ToInt32(xmlTextFrame.Attributes["pageIndex"].Value);

                    // Only the first container added after a split starts at the paragraph
                    // baseline; the others use the frame top.
                    var top = (IsUpdateBottom && considerBaseLine) ? Convert.ToDouble(xmlParagraph.Attributes["baseLine"].Value) : Convert.ToDouble(xmlTextFrame.Attributes["top"].Value);

                    var container = new Container(_pageWidth, Convert.ToInt32(frameId));
                    container.AddInformations(spreadIndex, pageIndex, page - _pageStart, page, left, top, right, bottom, 0);
                    container.ArticleIndex = _indexArticle;

                    _articles.AddContainer(container);

                    considerBaseLine = false;
                  }
                }

                // Dernier article crée.
                _lastNew = cStyle.NewArticle || cStyle.SubArticle || _nodeArticle == null || (lastNew || (!objectId.Equals(0)) && !_melodyArticleId.ContainsKey(objectId));

                // Registered only after _lastNew is computed, because that line tests ContainsKey
                // for the same objectId.
                if (!objectId.Equals(0) && !_melodyArticleId.ContainsKey(objectId))
                  _melodyArticleId.Add(objectId, _indexArticle);

                // Ajout du tag pour identifier les sous articles souvent mal placés.
                if (cStyle.SubArticle)
                  XML.AddAttribute(_nodeArticle, "subArticle", "True");

                // A change of tag name closes the current tag element so a new one with the new
                // name is created.
                if ((nodeTag != null) && (!currentTag.Equals(nodeTag.Name)))
                {
                  nodeTag = null;
                  nodePara = null;
                }

                if (xmlChars.HasAttribute("imageId"))
                {
                  // Il s'agit d'une ancre image on va tenter de rattacher l'image correspondante a l'article.
                  var imageId = xmlChars.Attributes["imageId"].Value;

                  // The anchored image is copied from the frames list with the run's index; an id
                  // with no image element adds nothing.
                  AddInformationImage(ref _nodeArticle, (XmlElement)nodeFrame.SelectSingleNode("./image[@imageId='" + imageId + "']"), xmlChars.Attributes["index"].Value);

                  // reinitie pour que les tags suivants soient insérés dans un autre élement
                  nodePara = null;
                  nodeTag = null;
                }
                else
                {
                  // SetCurrentTag and SetCurrentParagraph only create elements when their
                  // reference is null or newPara is set, so consecutive runs with the same tag
                  // share one tag element.
                  SetCurrentTag(ref _nodeArticle, ref nodeTag, currentTag, storyId);
                  SetCurrentParagraph(ref nodeTag, ref nodePara, xmlStory, ref newPara, "p", xmlParagraph);
                  SetCurrentCharacters(ref nodePara, xmlChars, "chars");
                }
              }
            }
            else if (cStyle.Ignore)
            {
              // Si le tag est à ignoré on recommence a récupéré les articles
              nodePara = null;
              nodeTag = null;
            }

            cStyle = null;
          }
        }
      }

      if (nodeTag == null)
      {
        nodeTag = null;
        nodePara = null;
      }

      return true;
    }

    /// <summary>
    /// Creates and appends a numbered article element when there is no current article or one is
    /// requested, adding objectId and objectName for a non-zero id, and returns true. Otherwise,
    /// for a registered objectId, it moves _nodeArticle to the first article carrying that
    /// objectId, but only when the current article is not the newest one (its index differs from
    /// _indexArticle); it then returns false.
    /// </summary>
    private bool SetCurrentArticle(bool newArticle, ref XmlElement nodeParent, int articleId = 0, string objectName = null)
    {
      if ((_nodeArticle == null) || newArticle)
      {
        _nodeArticle = null;

        _indexArticle++;

        _nodeArticle = XML.AddNodeElement(nodeParent, "article");
        XML.AddAttribute(_nodeArticle, "index", _indexArticle.ToString());

        if (!articleId.Equals(0))
        {
          XML.AddAttribute(_nodeArticle, "objectId", articleId.ToString());
          XML.AddAttribute(_nodeArticle, "objectName", objectName);
        }

        return true;
      }

      // Melody ayant un id et ayant été découpé sur plusieurs pages.
      // Problematique melody les articles liés portant le même id.
      if (_melodyArticleId.ContainsKey(articleId))
      {
        if (XML.GetAttributeToInt("index", _nodeArticle) != _indexArticle)
          _nodeArticle = (XmlElement)nodeParent.SelectSingleNode(string.Format("//article[@objectId='{0}']", articleId));
      }

      return false;
    }

    /// <summary>
    /// Creates the tag element only when nodeTag is null; callers force a new one by nulling
    /// nodeTag first. The storyId attribute records which story the text came from.
    /// </summary>
    private void SetCurrentTag(ref XmlElement nodeParent, ref XmlElement nodeTag, string tag, string storyId)
    {
      if (nodeTag == null)
      {
        nodeTag = XML.AddNodeElement(nodeParent, tag);
        XML.AddAttribute(nodeTag, "storyId", storyId);
      }
    }

    /// <summary>
    /// Creates a p element carrying all the source paragraph's attributes when there is none or
    /// newPara is set, and clears newPara. Callers passing newPara false keep appending to one p
    /// until they null nodePara, so its attributes stay those of its first paragraph.
    /// </summary>
    private void SetCurrentParagraph(ref XmlElement nodeParent, ref XmlElement nodePara, XmlElement xmlStory, ref bool newPara, string tag, XmlElement xmlParagraph)
    {
      if ((nodePara == null) || newPara)
      {
        nodePara = null;
        newPara = false;

        nodePara = XML.AddNodeElement(nodeParent, tag);
        XML.CloneAttributes(xmlParagraph, nodePara);
      }
    }

    /// <summary>
    /// Appends one chars element per run with the run's attributes and copies of all its child
    /// nodes, text included.
    /// </summary>
    private void SetCurrentCharacters(ref XmlElement nodeParent, XmlElement xmlCharacter, string tag)
    {
      var nodeChars = XML.AddNodeElement(nodeParent, tag);
      XML.CloneAttributes(xmlCharacter, nodeChars);

      foreach (XmlNode node in xmlCharacter.ChildNodes)
        XML.CloneNode(node, nodeChars);

      nodeChars = null;
    }

    /// <summary>
    /// Places every table marked attachToArticle anywhere inside the story into the article found
    /// for the table's own text frame; a table for which no article is found is left out.
    /// </summary>
    private void ProcessTableFrame(XmlElement xmlDocument, XmlElement xmlStory)
    {
      foreach (XmlElement xmlTable in xmlStory.SelectNodes(".//table[@attachToArticle='True']"))
      {
        XmlElement nodeArticleVisuel = null;
        nodeArticleVisuel = GetArticleOfVisuel(xmlDocument, xmlStory, xmlTable.Attributes["textFrameId"].Value);

        if (nodeArticleVisuel != null)
          AddInformationTable(ref nodeArticleVisuel, xmlTable, xmlStory);

        nodeArticleVisuel = null;
      }
    }

    /// <summary>
    /// Finds the article a visual belongs to. A non-zero objectId on the node matching an article's
    /// objectId wins. Otherwise the node's box (for a story, the first text frame or the one named
    /// first in textFrameId) is compared with the entries of _articles.ArticleList. Returns null
    /// when nothing matches, e.g. with an empty list, since index 0 is never given to an article.
    /// </summary>
    private XmlElement GetArticleOfVisuel(XmlElement xmlDocument, XmlElement xmlNodeIn, string textFrameId = null)
    {
      XmlElement node = null;
      XmlElement xmlElement = null;
      int idArticle = 0;

      int idVisuel = XML.GetAttributeToInt("objectId", xmlNodeIn);
      if (!idVisuel.Equals(0))
      {
        node = (XmlElement)xmlDocument.SelectSingleNode(".//article[@objectId='" + idVisuel + "']");

        if (node != null)
          return node;
      }

      if (xmlNodeIn.Name.Equals("story"))
      {
        if (string.IsNullOrEmpty(textFrameId))
          xmlElement = (XmlElement)xmlNodeIn.SelectSingleNode("./textFrame");
        else
        {
          var cond = "[@id='" + textFrameId.Split('-')[0] + "']";
          xmlElement = (XmlElement)xmlNodeIn.SelectSingleNode("./textFrame" + cond + "|./path" + cond);
        }
      }
      else
        xmlElement = xmlNodeIn;

      var container = new Container(_pageWidth, 0);
      // Each visual bound falls back to the plain bound when absent; GetAssociation widens the
      // visual bounds of images to cover their captions.
      container.AddInformations(XML.GetAttributeToInt("spreadIndex", xmlElement), XML.GetAttributeToInt("pageIndex", xmlElement), XML.GetAttributeToInt("page", xmlElement) - _pageStart, XML.GetAttributeToInt("page", xmlElement), XML.GetAttributeToDouble("visualLeft", xmlElement, XML.GetAttributeToDouble("left", xmlElement)), XML.GetAttributeToDouble("visualTop", xmlElement, XML.GetAttributeToDouble("top", xmlElement)), XML.GetAttributeToDouble("visualRight", xmlElement, XML.GetAttributeToDouble("right", xmlElement)), XML.GetAttributeToDouble("visualBottom", xmlElement, XML.GetAttributeToDouble("bottom", xmlElement)), 0);

      // Coordinates become integers through Convert.ToInt32, which rounds halves to even, e.g.
      // 10.5 becomes 10.
      var imageRect = new System.Drawing.Rectangle(Convert.ToInt32(container.MinLeft), Convert.ToInt32(container.MinTop), Convert.ToInt32(container.Width), Convert.ToInt32(container.Height));
      xmlElement = null;

      var articleList = _articles.ArticleList.FindAll(a =>
      {
        var article = new System.Drawing.Rectangle(Convert.ToInt32(a.Left), Convert.ToInt32(a.Top), Convert.ToInt32(a.Width), Convert.ToInt32(a.Height));
        return article.IntersectsWith(imageRect);
      });

      // One overlapping entry is taken directly. With several, the last one fully containing the
      // box wins; if none contains it, the one with the largest overlap area wins, the first in
      // list order on a tie.
      if (articleList.Count > 0)
      {
        if (articleList.Count == 1)
          idArticle = articleList[0].ArticleIndex;
        else
        {
          var articleListInclude = articleList.FindAll(a =>
          {
            var article = new System.Drawing.Rectangle(Convert.ToInt32(a.Left), Convert.ToInt32(a.Top), Convert.ToInt32(a.Width), Convert.ToInt32(a.Height));
            var intersect = System.Drawing.Rectangle.Intersect(article, imageRect);
            return (intersect.Width == imageRect.Width) && (intersect.Height == imageRect.Height);
          });

          if (articleListInclude.Count > 0)
            idArticle = articleListInclude.Last().ArticleIndex;
          else
            idArticle = articleList.OrderByDescending(a =>
            {
              var article = new System.Drawing.Rectangle(Convert.ToInt32(a.Left), Convert.ToInt32(a.Top), Convert.ToInt32(a.Width), Convert.ToInt32(a.Height));
              var intersect = System.Drawing.Rectangle.Intersect(article, imageRect);
              return intersect.Height * intersect.Width;
            }).First().ArticleIndex;
        }
      }
      else
      {
        // No overlap: the nearest entry by ComputeRectDistance wins, and <= lets a later entry win
        // a tie.
        double? minDistance = null;

        foreach (var article in _articles.ArticleList)
        {
          // Distance entre le container du texte et celui de l'image
          var currentDistance = ComputeRectDistance(article.Left, article.Top, article.Width, article.Height, container.MinLeft, container.MinTop, container.Width, container.Height);

          if (minDistance == null)
          {
            minDistance = currentDistance;
            idArticle = article.ArticleIndex;
          }
          else if (currentDistance <= minDistance)
          {
            minDistance = currentDistance;
            idArticle = article.ArticleIndex;
          }
        }
      }

      node = (XmlElement)xmlDocument.SelectSingleNode(".//article[@index='" + idArticle + "']");
      return node;
    }

    /// <summary>
    /// Writes a TABLE element with the table's attributes plus indexTr and lengthTr from its parent
    /// and index from its grandparent, and a definition child holding copies of the table's
    /// children. For the table runs of ProcessStory the parent is the characters run and the
    /// grandparent the paragraph; both must carry those attributes or this throws.
    /// </summary>
    private void AddInformationTable(ref XmlElement xmlArticle, XmlElement xmlTable, XmlElement xmlStory)
    {
      var nodeTable = XML.AddNodeElement(xmlArticle, "TABLE");
      XML.CloneAttributes(xmlTable, nodeTable);
      XML.AddAttribute(nodeTable, "indexTr", xmlTable.ParentNode.Attributes["index"].Value);
      XML.AddAttribute(nodeTable, "lengthTr", xmlTable.ParentNode.Attributes["length"].Value);
      XML.AddAttribute(nodeTable, "index", xmlTable.ParentNode.ParentNode.Attributes["index"].Value);

      var nodeDef = XML.AddNodeElement(nodeTable, "definition");
      foreach (XmlElement x in xmlTable.ChildNodes)
        XML.CloneNode(x, nodeDef);
    }

    /// <summary>
    /// Second pass over a story for attachToArticle runs, which ProcessStory skipped. Each run is
    /// placed by GetArticleOfVisuel from the paragraph's text frame and written as tag, p and chars
    /// under that article. The tag element is closed at the end of each paragraph, so every
    /// paragraph gets its own tag element.
    /// </summary>
    private void ProcessGeographicFrame(XmlElement xmlDocument, XmlElement xmlStory)
    {
      XmlElement nodeTag = null;
      XmlElement nodePara = null;
      var storyId = xmlStory.Attributes["id"].Value;

      foreach (
        XmlElement xmlParagraph in xmlStory.SelectNodes("./paragraph[./characters[@attachToArticle='True']]"))
      {
        var textFrameId = xmlParagraph.Attributes["textFrameId"].Value;

        foreach (XmlElement xmlChars in xmlParagraph.SelectNodes("./characters[@attachToArticle='True']"))
        {
          // Récupére les paramètres de styles de texte style.
          var cStyle = new CStyles.CStyle
          {
            AttachToArticle = XML.GetAttributeToBool("attachToArticle", xmlChars),
            AttachToImage = XML.GetAttributeToBool("attachToImage", xmlChars),
            AttachToTable = XML.GetAttributeToBool("attachToTable", xmlChars),
            Ignore = XML.GetAttributeToBool("ignore", xmlChars),
            NewArticle = XML.GetAttributeToBool("newArticle", xmlChars),
            SubArticle = XML.GetAttributeToBool("subArticle", xmlChars),
            Tag = XML.GetAttribute("tag", xmlChars)
          };

          var currentTag = cStyle.Tag;

          if (!cStyle.Ignore && !currentTag.Equals(string.Empty) && cStyle.AttachToArticle)
          {
            // Looked up again for each run, though within one paragraph the inputs are the same;
            // the geometric lookup uses only the first frame id in textFrameId.
            _nodeArticle = GetArticleOfVisuel(xmlDocument, xmlStory, textFrameId);
            if (_nodeArticle != null)
            {
              if ((nodeTag != null) && (!currentTag.Equals(nodeTag.Name)))
                EndTitle(ref nodeTag, ref nodePara);

              SetCurrentTag(ref _nodeArticle, ref nodeTag, currentTag, storyId);

              var newPara = false;
              SetCurrentParagraph(ref nodeTag, ref nodePara, xmlStory, ref newPara, "p", xmlParagraph);
              SetCurrentCharacters(ref nodePara, xmlChars, "chars");
            }
          }
        }

        if (nodeTag != null)
          EndTitle(ref nodeTag, ref nodePara);
      }
    }

    /// <summary>
    /// Nulls both references so the next SetCurrentTag and SetCurrentParagraph calls create new
    /// elements; when nodeTag is already null, nodePara is left as it is.
    /// </summary>
    private void EndTitle(ref XmlElement nodeTag, ref XmlElement nodePara)
    {
      if (nodeTag != null)
      {
        nodeTag = null;
        nodePara = null;
      }
    }

    /// <summary>
    /// Places an image that has no storyId attribute into the article chosen by objectId or
    /// geometry.
    /// </summary>
    private void ProcessImgFrame(XmlElement xmlDocument, XmlElement xmlImage)
    {
      XmlElement articleNode = null;

      if ((articleNode = GetArticleOfVisuel(xmlDocument, xmlImage)) != null)
        AddInformationImage(ref articleNode, xmlImage);
    }

    /// <summary>
    /// Copies an image element and its children into nodeParent as visuel; index, when given, is
    /// the anchor run's index. A null image does nothing.
    /// </summary>
    private void AddInformationImage(ref XmlElement nodeParent, XmlElement xmlImage, string indexImageFrame = null)
    {
      if (xmlImage == null)
        return;

      var nodeVisuel = XML.AddNodeElement(nodeParent, "visuel");
      XML.CloneAttributes(xmlImage, nodeVisuel);

      foreach (XmlNode x in xmlImage.ChildNodes)
        XML.CloneNode(x, nodeVisuel);

      if (!string.IsNullOrEmpty(indexImageFrame))
        XML.AddAttribute(nodeVisuel, "index", indexImageFrame);
    }

    /// <summary>
    /// Writes the caption and credit runs of one story into the image element named by the story's
    /// attachToImage attribute, set by GetAssociation. _nodeArticle holds the target image, and a
    /// change of image closes the current tag. Consecutive paragraphs with the same tag share one
    /// tag and one p element, since nothing closes them between paragraphs.
    /// </summary>
    private void ProcessCreditFrame(XmlElement xmlDocument, XmlElement xmlStory)
    {
      XmlElement nodeTag = null;
      XmlElement nodePara = null;
      _nodeArticle = null;

      var storyId = xmlStory.Attributes["id"].Value;

      foreach (XmlElement xmlParagraph in
          xmlStory.SelectNodes("./paragraph[./characters[@attachToImage='True']]"))
      {
        var textFrameId = xmlParagraph.Attributes["textFrameId"].Value;

        foreach (
          XmlElement xmlChars in xmlParagraph.SelectNodes("./characters[@attachToImage='True']"))
        {
          var cStyle = new CStyles.CStyle
          {
            AttachToArticle = XML.GetAttributeToBool("attachToArticle", xmlChars),
            AttachToImage = XML.GetAttributeToBool("attachToImage", xmlChars),
            Ignore = XML.GetAttributeToBool("ignore", xmlChars),
            NewArticle = XML.GetAttributeToBool("newArticle", xmlChars),
            SubArticle = XML.GetAttributeToBool("subArticle", xmlChars),
            Tag = XML.GetAttribute("tag", xmlChars)
          };

          var currentTag = cStyle.Tag;

          if (!cStyle.Ignore && !currentTag.Equals(string.Empty))
          {
            if (cStyle.AttachToImage || currentTag.Equals("LEGENDE") || currentTag.Equals("CREDIT"))
            {
              // The image id comes from the story, so every run in the story targets the same
              // image; if no image has that id, _nodeArticle stays null on the first run and
              // nothing is written.
              var imageId = xmlStory.Attributes["attachToImage"].Value;
              var imageNode = (XmlElement)xmlDocument.SelectSingleNode(string.Format("//image[@id='{0}']", imageId));
              if (_nodeArticle == null)
                _nodeArticle = imageNode;
              else
              {
                if (!imageNode.Attributes["id"].Value.Equals(_nodeArticle.Attributes["id"].Value))
                {
                  EndTitle(ref nodeTag, ref nodePara);
                  _nodeArticle = imageNode;
                }
              }

              imageNode = null;

              if (_nodeArticle != null)
              {
                if ((nodeTag != null) && (!currentTag.Equals(nodeTag.Name)))
                  EndTitle(ref nodeTag, ref nodePara);

                SetCurrentTag(ref _nodeArticle, ref nodeTag, currentTag, storyId);

                var newPara = false;
                SetCurrentParagraph(ref nodeTag, ref nodePara, xmlStory, ref newPara, "p", xmlParagraph);
                SetCurrentCharacters(ref nodePara, xmlChars, "chars");
              }
            }
          }
        }
      }

      if (nodeTag != null)
        EndTitle(ref nodeTag, ref nodePara);
    }

    /// <summary>
    /// Links caption and credit stories to images, then writes them into those images. Links are
    /// made per distinct tag and per spread, passing 5 as the step to GetAssociation. This runs
    /// before ProcessImgFrame, so each visuel copy made there carries its captions and is placed
    /// with the widened visual box.
    /// </summary>
    private void ProcessCreditFrames(XmlElement xmlDocument, XmlElement nodeFrame)
    {
      var tags = new HashSet<string>();

      // The leading // searches the whole document, not only nodeFrame.
      var attachedCharacters = nodeFrame.SelectNodes("//characters[@attachToImage='True']");
      foreach (XmlNode xmlNode in attachedCharacters)
        tags.Add(xmlNode.Attributes["tag"].Value);

      // Association par tag
      foreach (var tag in tags)
      {
        var xmlSpreads = nodeFrame.SelectNodes("//pagination/spread");

        foreach (XmlElement xmlSpreadNode in xmlSpreads)
        {
          var spreadIndex = xmlSpreadNode.Attributes["index"].Value;
          GetAssociation(nodeFrame.OwnerDocument, tag, spreadIndex, 5);
        }
      }

      attachedCharacters = null;
      tags.Clear();
      tags = null;

      // Only story children of nodeFrame are visited, so textPath elements never receive captions
      // here.
      foreach (XmlElement xmlStory in nodeFrame.SelectNodes("story[@attachToImage]"))
        ProcessCreditFrame(xmlDocument, xmlStory);
    }

    /// <summary>
    /// Builds one Attachment for a tag on one spread: images without the attached marker for this
    /// tag go in ImageList, and the text frames of unlinked stories holding such a run go in
    /// AttachedList, each Bloc getting its list position. After MakeAttachment, every linked
    /// frame's story gets attachToImage set to the image id, and the image gets the marker and a
    /// visual box grown to cover the frame. If MakeAttachment fails, a warning is logged and
    /// nothing changes.
    /// </summary>
    private void GetAssociation(XmlDocument xDoc, string tag, string indexSpread, double step)
    {
      var attachment = new Attachment(_log);

      // The attached marker is per tag, so an image already linked to a LEGENDE story can still
      // take a CREDIT story.
      var xmlImageNodeList = xDoc.SelectNodes(string.Format("//image[not(@attached{1}) and @spreadIndex='{0}']", indexSpread, tag));
      foreach (XmlNode xmlImage in xmlImageNodeList)
      {
        attachment.ImageList.Add(new Bloc(attachment.ImageList.Count)
        {
          Id = XML.GetAttributeToInt("id", xmlImage),
          Top = XML.GetAttributeToDouble("top", xmlImage),
          Left = XML.GetAttributeToDouble("left", xmlImage),
          Bottom = XML.GetAttributeToDouble("bottom", xmlImage),
          Right = XML.GetAttributeToDouble("right", xmlImage)
        });
      }

      xmlImageNodeList = null;

      var xmlAttachedNodeList = xDoc.SelectNodes(string.Format("//story[not(@attachToImage) and paragraph/characters[@attachToImage='True' and @tag='{0}'] and @spreadIndex='{1}']/textFrame", tag, indexSpread));
      foreach (XmlNode xmlAttached in xmlAttachedNodeList)
      {
        attachment.AttachedList.Add(new Bloc(attachment.AttachedList.Count)
        {
          Id = XML.GetAttributeToInt("id", xmlAttached),
          Top = XML.GetAttributeToDouble("top", xmlAttached),
          Left = XML.GetAttributeToDouble("left", xmlAttached),
          Bottom = XML.GetAttributeToDouble("bottom", xmlAttached),
          Right = XML.GetAttributeToDouble("right", xmlAttached)
        });
      }

      xmlAttachedNodeList = null;

      if (!attachment.MakeAttachment(step, _pageWidth))
      {
        _log.Warn("Unable to attach the {0} to the images", tag);
        return;
      }

      foreach (var image in attachment.ImageList)
      {
        foreach (var attached in image.LinkedItem)
        {
          var returnStory = xDoc.SelectSingleNode(string.Format("//story[textFrame[@id='{0}']]", attached.Id));
          XML.AddAttribute(returnStory, "attachToImage", image.Id.ToString());

          // cadre de l'image
          var returnImage = xDoc.SelectSingleNode(string.Format("//image[@id='{0}']", image.Id));
          XML.AddAttribute(returnImage, string.Format("attached{0}", tag), "True");

          // update visual information 
          var visualTop = XML.GetAttributeToDouble("visualTop", returnImage, image.Top);
          var visualLeft = XML.GetAttributeToDouble("visualLeft", returnImage, image.Left);
          var visualBottom = XML.GetAttributeToDouble("visualBottom", returnImage, image.Bottom);
          var visualRight = XML.GetAttributeToDouble("visualRight", returnImage, image.Right);
          // Union of the current visual box and the frame, read back each time so several frames
          // accumulate: an image with top 100 and bottom 300 and a caption frame with top 310 and
          // bottom 330 ends with visualTop 100 and visualBottom 330.
          XML.AddAttribute(returnImage, "visualTop", (visualTop < attached.Top) ? visualTop.ToString() : attached.Top.ToString());
          XML.AddAttribute(returnImage, "visualLeft", (visualLeft < attached.Left) ? visualLeft.ToString() : attached.Left.ToString());
          XML.AddAttribute(returnImage, "visualBottom", (visualBottom > attached.Bottom) ? visualBottom.ToString() : attached.Bottom.ToString());
          XML.AddAttribute(returnImage, "visualRight", (visualRight > attached.Right) ? visualRight.ToString() : attached.Right.ToString());
        }
      }
    }

    /// <summary>
    /// Table counterpart of ProcessCreditFrame: writes the story's attachToTable runs into the
    /// TABLE element whose id the story's attachToTable attribute names.
    /// </summary>
    private void ProcessTableCreditFrame(XmlElement xmlDocument, XmlElement xmlStory)
    {
      XmlElement nodeTag = null;
      XmlElement nodePara = null;
      _nodeArticle = null;

      var storyId = xmlStory.Attributes["id"].Value;

      foreach (XmlElement xmlParagraph in xmlStory.SelectNodes("./paragraph[./characters[@attachToTable='True']]"))
      {
        var textFrameId = xmlParagraph.Attributes["textFrameId"].Value;

        foreach (
          XmlElement xmlChars in xmlParagraph.SelectNodes("./characters[@attachToTable='True']"))
        {
          var cStyle = new CStyles.CStyle
          {
            AttachToArticle = XML.GetAttributeToBool("attachToArticle", xmlChars),
            AttachToTable = XML.GetAttributeToBool("attachToTable", xmlChars),
            Ignore = XML.GetAttributeToBool("ignore", xmlChars),
            NewArticle = XML.GetAttributeToBool("newArticle", xmlChars),
            SubArticle = XML.GetAttributeToBool("subArticle", xmlChars),
            Tag = XML.GetAttribute("tag", xmlChars)
          };

          var currentTag = cStyle.Tag;

          if (!cStyle.Ignore && !currentTag.Equals(string.Empty))
          {
            if (cStyle.AttachToTable || currentTag.Equals("LEGENDE") || currentTag.Equals("CREDIT"))
            {
              var tableId = xmlStory.Attributes["attachToTable"].Value;
              var tableNode = (XmlElement)xmlDocument.SelectSingleNode(string.Format("//TABLE[@id='{0}']", tableId));
              if (_nodeArticle == null)
                _nodeArticle = tableNode;
              else
              {
                if (!tableNode.Attributes["id"].Value.Equals(_nodeArticle.Attributes["id"].Value))
                {
                  EndTitle(ref nodeTag, ref nodePara);
                  _nodeArticle = tableNode;
                }
              }

              tableNode = null;

              if (_nodeArticle != null)
              {
                if ((nodeTag != null) && (!currentTag.Equals(nodeTag.Name)))
                  EndTitle(ref nodeTag, ref nodePara);

                SetCurrentTag(ref _nodeArticle, ref nodeTag, currentTag, storyId);

                var newPara = false;
                SetCurrentParagraph(ref nodeTag, ref nodePara, xmlStory, ref newPara, "p", xmlParagraph);
                SetCurrentCharacters(ref nodePara, xmlChars, "chars");
              }
            }
          }
        }
      }

      if (nodeTag != null)
        EndTitle(ref nodeTag, ref nodePara);
    }

    /// <summary>
    /// Table counterpart of ProcessCreditFrames; it runs before ProcessTableFrame, so only TABLE
    /// elements already written by ProcessStory can receive these runs.
    /// </summary>
    private void ProcessTableCreditFrames(XmlElement xmlDocument, XmlElement nodeFrame)
    {
      var tags = new HashSet<string>();

      var attachedCharacters = nodeFrame.SelectNodes("//characters[@attachToTable='True']");
      foreach (XmlNode xmlNode in attachedCharacters)
        tags.Add(xmlNode.Attributes["tag"].Value);

      // Association par tag
      foreach (var tag in tags)
      {
        var xmlSpreads = nodeFrame.SelectNodes("//pagination/spread");

        foreach (XmlElement xmlSpreadNode in xmlSpreads)
        {
          var spreadIndex = xmlSpreadNode.Attributes["index"].Value;
          GetTableAssociation(nodeFrame.OwnerDocument, tag, spreadIndex, 5);
        }
      }

      attachedCharacters = null;
      tags.Clear();
      tags = null;

      foreach (XmlElement xmlStory in nodeFrame.SelectNodes("story[@attachToTable]"))
        ProcessTableCreditFrame(xmlDocument, xmlStory);
    }

    /// <summary>
    /// Same linking as GetAssociation, with tables in place of images. A table qualifies when the
    /// element three levels up is a story on the spread without the attached marker for this tag;
    /// its bounds come from the table's own attributes. The marker and the widened visual box are
    /// written on the table element.
    /// </summary>
    private void GetTableAssociation(XmlDocument xDoc, string tag, string indexSpread, double step)
    {
      var attachment = new Attachment(_log);

      var xmlTableNodeList = xDoc.SelectNodes(string.Format("//table[name(parent::*/parent::*/parent::*)='story' and parent::*/parent::*/parent::*[not(@attached{1}) and @spreadIndex='{0}']]", indexSpread, tag));
      foreach (XmlNode xmlTable in xmlTableNodeList)
      {
        attachment.ImageList.Add(new Bloc(attachment.ImageList.Count)
        {
          Id = XML.GetAttributeToInt("id", xmlTable),
          Top = XML.GetAttributeToDouble("top", xmlTable),
          Left = XML.GetAttributeToDouble("left", xmlTable),
          Bottom = XML.GetAttributeToDouble("bottom", xmlTable),
          Right = XML.GetAttributeToDouble("right", xmlTable)
        });
      }

      xmlTableNodeList = null;

      var xmlAttachedNodeList = xDoc.SelectNodes(string.Format("//story[not(@attachToTable) and paragraph/characters[@attachToTable='True' and @tag='{0}'] and @spreadIndex='{1}']/textFrame", tag, indexSpread));
      foreach (XmlNode xmlAttached in xmlAttachedNodeList)
      {
        attachment.AttachedList.Add(new Bloc(attachment.AttachedList.Count)
        {
          Id = XML.GetAttributeToInt("id", xmlAttached),
          Top = XML.GetAttributeToDouble("top", xmlAttached),
          Left = XML.GetAttributeToDouble("left", xmlAttached),
          Bottom = XML.GetAttributeToDouble("bottom", xmlAttached),
          Right = XML.GetAttributeToDouble("right", xmlAttached)
        });
      }

      xmlAttachedNodeList = null;

      if (!attachment.MakeAttachment(step, _pageWidth))
      {
        _log.Warn("Unable to attach the {0} to the table", tag);
        return;
      }

      foreach (var table in attachment.ImageList)
      {
        foreach (var attached in table.LinkedItem)
        {
          var returnStory = xDoc.SelectSingleNode(string.Format("//story[textFrame[@id='{0}']]", attached.Id));
          XML.AddAttribute(returnStory, "attachToTable", table.Id.ToString());

          // cadre du tableau
          var returnTable = xDoc.SelectSingleNode(string.Format("//table[@id='{0}']", table.Id));
          XML.AddAttribute(returnTable, string.Format("attached{0}", tag), "True");

          // update visual information 
          var visualTop = XML.GetAttributeToDouble("visualTop", returnTable, table.Top);
          var visualLeft = XML.GetAttributeToDouble("visualLeft", returnTable, table.Left);
          var visualBottom = XML.GetAttributeToDouble("visualBottom", returnTable, table.Bottom);
          var visualRight = XML.GetAttributeToDouble("visualRight", returnTable, table.Right);
          XML.AddAttribute(returnTable, "visualTop", (visualTop < attached.Top) ? visualTop.ToString() : attached.Top.ToString());
          XML.AddAttribute(returnTable, "visualLeft", (visualLeft < attached.Left) ? visualLeft.ToString() : attached.Left.ToString());
          XML.AddAttribute(returnTable, "visualBottom", (visualBottom > attached.Bottom) ? visualBottom.ToString() : attached.Bottom.ToString());
          XML.AddAttribute(returnTable, "visualRight", (visualRight > attached.Right) ? visualRight.ToString() : attached.Right.ToString());
        }
      }
    }

    private double Distance(double x1, double y1, double x2, double y2)
    {
      return Math.Pow((x1 - x2), 2) + Math.Pow((y1 - y2), 2);
    }

    /// <summary>
    /// Moves a sub-article under its nearest article: a deep copy is appended there and the source
    /// element removed from the document element; when no parent is found it stays where it is.
    /// </summary>
    private void ProcessSubArticle(XmlElement xmlDocument, XmlElement xmlSubArticle)
    {
      var xmlParent = GetArticleOfSubArticle(xmlSubArticle, xmlDocument);

      if (xmlParent != null)
      {
        var node = (XmlElement)xmlSubArticle.CloneNode(true);
        xmlParent.AppendChild(node);
        xmlDocument.RemoveChild(xmlSubArticle);

        node = null;
      }
    }

    /// <summary>
    /// Looks up the sub-article's geometry by its index and returns the non-sub article nearest to
    /// it by ComputeRectDistance; the strict &lt; keeps the first of equal candidates. Returns null
    /// if the geometry is not found or no non-sub article exists, since the fallback index 0
    /// matches no article.
    /// </summary>
    private XmlElement GetArticleOfSubArticle(XmlElement xmlSubArticle, XmlElement xmlDocument)
    {
      var idArticleMember = 0;
      double? minDistance = null;

      var index = Convert.ToInt32(xmlSubArticle.Attributes["index"].Value);
      var sousArticle = _articles.GetArticle(index);
      if (sousArticle == null)
      {
        _log.Warn("Unable to get the subarticle '{0}' from Article class", index);
        return null;
      }

      foreach (var article in _articles.ArticleList)
      {
        var codeIndex = article.ArticleIndex;

        // Récupére l'article courant
        var xmlArticle = (XmlElement)xmlDocument.SelectSingleNode(".//article[@index='" + codeIndex + "' and not(@subArticle)]");

        if (xmlArticle != null)
        {
          var currentDistance = ComputeRectDistance(article.Left, article.Top, article.Width, article.Height, sousArticle.Left, sousArticle.Top, sousArticle.Width, sousArticle.Height);

          if (minDistance == null)
          {
            minDistance = currentDistance;
            idArticleMember = codeIndex;
          }
          else if (currentDistance < minDistance)
          {
            minDistance = currentDistance;
            idArticleMember = codeIndex;
          }
        }

        xmlArticle = null;
      }

      return (XmlElement)xmlDocument.SelectSingleNode(".//article[@index='" + idArticleMember + "']");
    }

    /// <summary>
    /// Writes the span of pages of an element's p and visuel descendants as its page attribute:
    /// pages 3, 5 and 4 give '3-5', pages all 4 give '4'. Pages of 0 or less are skipped; with none
    /// left the value is '9999-0'. Every descendant p and visuel needs a page attribute, and visuel
    /// elements themselves get none.
    /// </summary>
    private void ProcessPages(XmlElement xmlArticle)
    {
      if (!xmlArticle.Name.Equals("visuel"))
      {
        var min = 9999;
        var max = 0;
        var pageNum = 0;

        foreach (XmlElement xmlTag in xmlArticle.SelectNodes(".//p | .//visuel"))
        {
          pageNum = Convert.ToInt32(xmlTag.Attributes["page"].Value);
          if (pageNum > 0)
          {
            min = GetMin(pageNum, min);
            max = GetMax(pageNum, max);
          }
        }

        string attrValue;
        if (min.Equals(max))
          attrValue = min.ToString();
        else
          attrValue = min + "-" + max;

        XML.AddAttribute(xmlArticle, "page", attrValue);
      }
    }

    /// <summary>
    /// compute distance between 2 rect
    /// http://stackoverflow.com/questions/4978323/how-to-calculate-distance-between-two-rectangles-context-a-game-in-lua
    /// </summary>
    /// <param name="cx">x coordinate of the first rectangle</param>
    /// <param name="cy">y coordinate of the first rectangle</param>
    /// <param name="cw">width of the first rectangle</param>
    /// <param name="ch">height of the first rectangle</param>
    /// <param name="ox">x coordinate of the second rectangle</param>
    /// <param name="oy">y coordinate of the second rectangle</param>
    /// <param name="ow">width of the second rectangle</param>
    /// <param name="oh">height of the second rectangle</param>
    /// <returns>distance if not intersect; negative value of intersected area of both rectangle</returns>
    private double ComputeRectDistance(double cx, double cy, double cw, double ch, double ox, double oy, double ow, double oh)
    {
      // On calcule la relation de position des deux rectangles ci/contre/oppose
      // s'il s'agit d'un adjacent des quatre diagonales
      // l'intersection
      int relation;
      // Classifies A (cx, cy, cw, ch) against B: codes 0 to 7 are the eight separated positions
      // and 8 is overlap. A separated pair returns the gap, the sum of both gaps for diagonal
      // positions: A(0,0,10,10) and B(20,30,5,5) give 10 + 20 = 30. Touching edges count as
      // separated with a gap of 0.
      if (cx + cw <= ox) // A left of B
        relation = ((cy + ch) <= oy) ? 0 : (cy >= (oy + oh)) ? 6 : 7;
      else if (cx >= (ox + ow)) // A right of B
        relation = ((cy + ch) <= oy) ? 2 : (cy >= (oy + oh)) ? 4 : 3;
      else
        relation = ((cy + ch) <= oy) ? 1 : (cy >= (oy + oh)) ? 5 : 8;

      switch (relation)
      {
        case 0: // Diagonal 1
          {
            cx = ox - (cx + cw);
            cy = oy - (cy + ch);
            return cx + cy;
          }
        case 1: // Above a
          {
            return oy - (cy + ch);
          }
        case 2: // Diagonal 2 
          {
            cx = cx - (ox + ow);
            cy = oy - (cy + ch);
            return cx + cy;
          }
        case 3: // on the right
          {
            return cx - (ox + ow);
          }
        case 4: // Diagonal 3  
          {
            cx = cx - (ox + ow);
            cy = cy - (oy + oh);
            return cx + cy;
          }
        case 5: // under 
          {
            return cy - (oy + oh);
          }
        case 6: // Diagonal 4 
          {
            cx = ox - (cx + cw);
            cy = cy - (oy + oh);
            return cx + cy;
          }
        case 7: // on the left
          {
            return ox - (cx + cw);
          }
      }

      // Both rectangles intersect each other and return negative value
      var intersectX1 = cx > ox ? cx : ox;
      // Overlap gives the negative overlap area, so in the nearest-article searches any
      // overlapping candidate beats every separated one and a larger overlap beats a smaller:
      // A(0,0,10,10) with B(5,5,10,10) gives -25.
      var intersectY1 = cy > oy ? cy : oy;
      var intersectX2 = cx + cw < ox + ow ? cx + cw : ox + ow;
      var intersectY2 = cy + ch < oy + oh ? cy + ch : oy + oh;

      var intersectArea = -(intersectX2 - intersectX1) * (intersectY2 - intersectY1);
      return intersectArea;
    }

    private int GetMin(int firstValue, int secondValue)
    {
      return (firstValue < secondValue) ? firstValue : secondValue;
    }

    private int GetMax(int firstValue, int secondValue)
    {
      return (firstValue > secondValue) ? firstValue : secondValue;
    }

    /// <summary>
    /// The leading // searches the whole document, so every lowercase table element is removed
    /// wherever it sits; TABLE elements are kept because XML names are case-sensitive. The query is
    /// repeated after each removal until none remain.
    /// </summary>
    private void RemoveUnnecessaryTableTag(XmlElement nodeDocument)
    {
      while (nodeDocument.SelectNodes("//table").Count > 0)
      {
        var xmlNode = nodeDocument.SelectSingleNode("//table");
        var xmlParent = xmlNode.ParentNode;
        xmlParent.RemoveChild(xmlNode);
      }
    }

    /// <summary>
    /// The copy's name is the document name without extension when the document has been saved,
    /// otherwise DocumentName's file name without extension if set, otherwise the document name. An
    /// existing file of that name in the export folder is overwritten.
    /// </summary>
    private void SaveXmlFile(string sourceFileName)
    {
      string fileName;

      if (_document.Saved)
        fileName = Path.ChangeExtension(_document.Name, null);
      else if (!string.IsNullOrEmpty(DocumentName))
        fileName = Path.GetFileNameWithoutExtension(DocumentName);
      else
        fileName = Path.ChangeExtension(_document.Name, null);

      var xmlFileName = Path.Combine(ExtractContent.GetExportFolderName(Preferences), fileName + ".xml");

      File.Copy(sourceFileName, xmlFileName, true);
    }
  }
}
