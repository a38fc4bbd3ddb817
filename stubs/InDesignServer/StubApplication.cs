// Stand-in for the layout server (a host program that is not rebuilt). The library creates this
// application from its assembly-qualified name, "InDesignServer.Stub.StubApplication,
// InDesignServer.Stub", and opens document descriptions (see DocumentReader.cs) with it.
using System;
using System.Collections.Generic;
using System.IO;

namespace InDesignServer.Stub
{
    public class StubApplication : Application
    {
        // The server's open options.
        private const int OpenCopy = 1332757603;
        private const int OpenOriginal = 1332757615;

        private readonly List<Doc> documents = new List<Doc>();
        private int untitled;

        public Coll Documents => new Coll(documents);

        public JpegExportPreferences JPEGExportPreferences { get; } = new JpegExportPreferences();

        // Opens a document description; a copy is an unsaved, untitled document.
        public dynamic Open(object From, object ShowingWindow = null, object OpenOption = null)
        {
            string path = Path.GetFullPath((string)From);
            int option = OpenOption == null || OpenOption is System.Reflection.Missing ? OpenOriginal : Convert.ToInt32(OpenOption);
            if (option != OpenCopy && option != OpenOriginal)
                throw new ArgumentException("Unknown open option " + option);
            if (option == OpenOriginal)
            {
                var open = documents.Find(d => d.Saved && d.Path == path);
                if (open != null)
                    return open;
            }

            var doc = DocumentReader.Read(this, path);
            if (option == OpenCopy)
                doc.Untitle("Untitled-" + ++untitled);
            documents.Add(doc);
            return doc;
        }

        internal void Closed(Doc doc) => documents.Remove(doc);
    }

    public class JpegExportPreferences
    {
        public object JPEGQuality { get; set; }
        public object JPEGRenderingStyle { get; set; }
        public object JPEGExportRange { get; set; }
        public object ExportingSpread { get; set; }
        public object ExportResolution { get; set; } = 72;
        public object JPEGColorSpace { get; set; }
    }
}
