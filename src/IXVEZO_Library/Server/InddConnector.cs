using System;
using NLog;

namespace IXVEZO_Library.Server
{
    /// <summary>
    /// Connects to the layout server application and holds the document opened in it.
    /// </summary>
    public class InddConnector
    {
        // The server's ProgID on Windows; elsewhere inddConfiguration names the application class.
        private const string DefaultApplication = "InDesignServer.Application";
        // The server's open options: open a copy, open the original.
        private const int OpenCopy = 1332757603;
        private const int OpenOriginal = 1332757615;
        // The server's save option "no": close without saving.
        private const int SaveNo = 1852776480;

        private Logger _log;

        public InddConnector(string inddConfiguration, Logger log)
        {
            _log = log;
            string name = string.IsNullOrEmpty(inddConfiguration) ? DefaultApplication : inddConfiguration;
            // Nothing is thrown from here: Indd's finalizer runs even when its ctor fails, and
            // then its logger is still null. Without an application LoadDocument throws.
            try
            {
                Type type = Type.GetType(name);
                if (type == null)
                {
                    try
                    {
                        type = Type.GetTypeFromProgID(name);
                    }
                    catch (NotImplementedException)
                    {
                        // Mono has no COM.
                    }
                }

                if (type == null)
                {
                    _log.Error("No layout server application: \"{0}\" is neither a type nor a ProgID", name);
                }
                else
                {
                    CurrentApplication = (InDesignServer.Application)Activator.CreateInstance(type);
                }
            }
            catch (Exception ex)
            {
                _log.ErrorException(string.Format("Could not create the layout server application \"{0}\": {1}", name, ex.Message), ex);
            }
        }

        public InDesignServer.Application CurrentApplication { get; protected set; }

        public InDesignServer.Document CurrentDocument { get; protected set; }

        /// <summary>
        /// Opens a document in the server, without a window, as a copy when openCopy is set.
        /// </summary>
        public InDesignServer.Document LoadDocument(string fileName, bool openCopy)
        {
            if (CurrentApplication == null)
            {
                throw new InvalidOperationException("No layout server application to open " + fileName);
            }

            return ((dynamic)CurrentApplication).Open(fileName, false, openCopy ? OpenCopy : OpenOriginal);
        }

        /// <summary>
        /// Closes the current document without saving. The finalizer calls this again after
        /// Dispose(), when the document is already gone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (CurrentDocument != null)
            {
                ((dynamic)CurrentDocument).Close(SaveNo);
                CurrentDocument = null;
            }
        }
    }
}
