using System;
using System.IO;
using InDesignServer;
using Indd2xml_PlugIn.Server;
using NLog;


namespace Indd2xml_API.Server
{
    /// <summary>
    /// Provides a Interface to the InDesign-Document.
    /// </summary>
    public partial class Indd : IXVEZO_Library.Server.InddConnector, IDisposable
    {
        #region Private Members
        private NLog.Logger _log;
        private bool _isDisposed;
        private PreferencesDocument _preferencesDocument;
        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets the name of the document.
        /// </summary>
        /// <value>
        /// The name of the document.
        /// </value>
        private string DocumentName { get; set; }

        private Preferences Preferences { get; set; }

        #endregion

        #region Methods

        #region Ctor/Dtor

        // Ctor
        public Indd(Preferences preferences, Logger log, string inddConfiguration = null)
            : base(inddConfiguration, log)
        {
            _log = log;
            this.Preferences = preferences;
        }

        // Dtor
        ~Indd()
        {
            // The finalizer still uses _log. The logger must outlive any Indd left for the GC.
            _log.Trace("Disposing the Indd Object");
            Dispose(false);
        }

        /// <summary>
        /// Release all resources used by this Indd.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // This forces collection and finalizer runs so released COM wrappers for InDesign
            // objects are cleaned up now.
            GC.Collect();        
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Sets the preferences document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>The original preferences of the document.</returns>
        public PreferencesDocument SetPreferences(Document document)
        {
            // For a null document this returns the default struct. Nothing in the document is
            // changed.
            PreferencesDocument preferencesDocument = default(PreferencesDocument);

            if (null != document)
            {
                // The current values are captured before they are overwritten, so the caller gets
                // the state that was active before the switch.
                preferencesDocument.DocHorizontalUnits = document.ViewPreferences.HorizontalMeasurementUnits;
                preferencesDocument.DocVerticalUnits = document.ViewPreferences.VerticalMeasurementUnits;
                preferencesDocument.DocRulerOrigine = document.ViewPreferences.RulerOrigin;
                preferencesDocument.ZeroPoint = document.ZeroPoint;
                preferencesDocument.IsGuidesLocked = document.GuidePreferences.GuidesLocked;

                // Points with a page origin and zero point at 0,0 make page coordinates read from
                // the document consistent, whatever the file was saved with.
                document.ViewPreferences.HorizontalMeasurementUnits = idMeasurementUnits.idPoints;
                document.ViewPreferences.VerticalMeasurementUnits = idMeasurementUnits.idPoints;
                document.ViewPreferences.RulerOrigin = idRulerOrigin.idPageOrigin;
                document.ZeroPoint = new object[] { 0, 0 };

                // Guides are unlocked so later code can change them. The original lock state is in
                // the returned struct.
                document.GuidePreferences.GuidesLocked = false;
            }

            return preferencesDocument;
        }
        #endregion

        #region LoadIndesignFile
        /// <summary>
        /// Loads a InDesign document.
        /// </summary>
        /// <param name="fileName">The name of the indesign document.</param>
        /// <param name="openCopy">if set to <c>true</c> the document will open as copy.</param>
        /// <returns>True when loaded successfully otherwise false.</returns>
        public bool LoadIndesignFile(string fileName, bool openCopy = false)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    // CurrentDocument and DocumentName are set here. CreateBasicXml,
                    // AnalyseBasicXml and DrawStructure use them, so a document must be loaded
                    // first.
                    CurrentDocument = LoadDocument(fileName, openCopy);
                    DocumentName = fileName;
                    // The document's original view settings are kept in _preferencesDocument.
                    _preferencesDocument = SetPreferences(CurrentDocument);
                    return true;
                }

                // A file that does not exist loads nothing.
                return false;
            }
            catch
            {
                // Any exception during load or preference setup is reported only as false, with
                // nothing logged here.
                return false;
            }
        }
        #endregion

        #region CreateBasicXml
        /// <summary>
        /// Creates a Xml structure and saves the xml into the given name.
        /// </summary>
        /// <param name="fileName">The name of the Xml file.</param>
        /// <param name="plugIn">The IPlugIn Interface (if needed).</param>
        /// <returns>
        /// True when the Xml was created otherwise false.
        /// </returns>
        public bool CreateBasicXml(string fileName, IPlugIn plugIn = null)
        {
            this._log.Info("Start creating the basic xml");

            // Each call builds a new ExtractContent from the current document state. Nothing is
            // cached between calls.
            ExtractContent extractContent = new ExtractContent(Preferences, CurrentDocument, CurrentApplication, this._log, plugIn, DocumentName);
            if (!extractContent.CreateXml(fileName))
            {
                this._log.Error("Could not create the basic Xml");
                return false;
            }

            this._log.Info("End creating the basic xml");
            return true;
        }
        #endregion

        #region AnalyseBasicXml
        /// <summary>
        /// Analyses the xml file.
        /// </summary>
        /// <param name="inputFileName">Name of the InDesign input-file.</param>
        /// <param name="sortFileName">Name of the SortFile to used to analyse the content.</param>
        /// <param name="outputFileName">Name of the output-Xml file containing the analysed content.</param>
        /// <param name="plugIn">The IPlugIn Interface (if needed).</param>
        /// <returns>
        /// True if the processes was successful.
        /// </returns>
        public bool AnalyseBasicXml(string inputFileName, string sortFileName, string outputFileName, IPlugIn plugIn = null)
        {
            this._log.Info("Start analysing the basic xml");
            AnalyseContent analyseContent = new AnalyseContent(Preferences, CurrentDocument, CurrentApplication, this._log, plugIn, DocumentName);
            if (!analyseContent.AnalyseXml(inputFileName, sortFileName, outputFileName))
            {
                this._log.Error("Could not analyse the xml file");
                return false;
            }

            this._log.Info("End analysing the basic xml");
            return true;
        }
        #endregion

        #region DrawStructure
        /// <summary>
        /// Draws the structure of the articles.
        /// </summary>
        /// <param name="inputFileName">Name of the InDesign input-file.</param>
        /// <param name="plugIn">The IPlugIn Interface (if needed).</param>
        public void DrawStructure(string inputFileName, IPlugIn plugIn = null)
        {
            this._log.Info("Start drawing the articles structure");
            DrawArticleStructure draw = new DrawArticleStructure(Preferences, CurrentDocument, CurrentApplication, this._log, plugIn);
            draw.DrawStructure(inputFileName);
            this._log.Info("End drawing the articles structure");
        }
        #endregion
        #endregion
    }
}
