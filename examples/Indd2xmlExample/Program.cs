/*
 * Runs the library once on a sample document and prints the result. It logs Info and above to the
 * console, then makes the data folder the current directory so that relative names resolve against
 * it. It reads preferences.xml and opens sample.xml through Indd, using the stub application. It
 * then calls load, extract, analyse and draw in that order, stopping at the first step that
 * returns false. The extract and analyse steps both get the basic XML path, and the draw step gets
 * the articles path. Last, it prints the drawn XML tree from the element named Root.
 */
using System;
using System.IO;
using Indd2xml_API.Server;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Indd2xmlExample
{
    /// <summary>
    /// Does the caller's part on the sample document: read the preferences, open the document in
    /// the layout server (here its stand-in), extract, analyse, draw, and show the drawn structure.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Assembly-qualified name of the stub application class, given to Indd as its
        /// configuration in place of a server ProgID.
        /// </summary>
        private const string InddConfiguration = "InDesignServer.Stub.StubApplication, InDesignServer.Stub";

        private static int Main(string[] args)
        {
            var config = new LoggingConfiguration();
            config.AddRule(LogLevel.Info, LogLevel.Fatal, new ConsoleTarget("console"));
            LogManager.Configuration = config;
            Logger logger = LogManager.GetLogger("Indd2xmlExample");

            // The preferences name the style map and the tag file relative to the data folder.
            Directory.SetCurrentDirectory(args.Length > 0 ? args[0] : Path.Combine("examples", "data"));
            // CreateDirectory does nothing when the folder already exists, so repeated runs
            // overwrite the same three files.
            string output = Path.Combine(Path.GetTempPath(), "indd2xml-example");
            Directory.CreateDirectory(output);
            string basicXml = Path.Combine(output, "basic.xml");
            string sortXml = Path.Combine(output, "sort.xml");
            string articlesXml = Path.Combine(output, "articles.xml");

            var preferences = new Preferences();
            preferences.ReadSettings(Path.GetFullPath("preferences.xml"));

            using (var indd = new Indd(preferences, logger, InddConfiguration))
            {
                // Exit codes 1, 2 and 3 tell which step failed; 0 means every step returned true.
                if (!indd.LoadIndesignFile(Path.GetFullPath("sample.xml")))
                    return 1;
                if (!indd.CreateBasicXml(basicXml))
                    return 2;
                Console.WriteLine("Basic XML: " + basicXml);
                if (!indd.AnalyseBasicXml(basicXml, sortXml, articlesXml))
                    return 3;
                Console.WriteLine("Sorted XML: " + sortXml);
                Console.WriteLine("Articles XML: " + articlesXml);
                indd.DrawStructure(articlesXml);
                Console.WriteLine("Drawn structure:");
                PrintElement(indd.CurrentDocument.XMLElements["Root"], 1);
            }
            return 0;
        }

        /// <summary>
        /// Elements are reached late-bound, and their children are indexed from 1 up to Count
        /// inclusive.
        /// </summary>
        private static void PrintElement(dynamic element, int depth)
        {
            // Contents that is not a string prints nothing, and each carriage return becomes '/'
            // so a paragraph stays on one line: "Title\rBody" prints as "Title/Body".
            string text = element.Contents is string contents ? contents.Replace('\r', '/') : string.Empty;
            // Indents two spaces per level, so Root (depth 1) gets 2 spaces and its children get
            // 4.
            Console.WriteLine("{0}<{1}> {2}", new string(' ', depth * 2), element.MarkupTag.Name, text);
            for (int i = 1; i <= element.XMLElements.Count; i++)
                PrintElement(element.XMLElements[i], depth + 1);
        }
    }
}
