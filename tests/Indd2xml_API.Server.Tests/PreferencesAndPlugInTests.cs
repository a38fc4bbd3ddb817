using System;
using System.IO;
using Indd2xml_PlugIn.Server;
using IXVEZO_Library.Server;
using Xunit;

namespace Indd2xml_API.Server.Tests
{
    /// <summary>
    /// The plug-in of these tests: PlugIn.LoadPlugIns finds it in a copy of this assembly, and
    /// extraction asks it about each visual.
    /// </summary>
    public class TestPlugIn : IPlugIn
    {
        /// <summary>
        /// Set by the plug-in manager when the plug-in is chosen.
        /// </summary>
        public object Host { get; set; }

        public bool AcceptVisuals { get; set; }

        /// <summary>
        /// True keeps the visual's src in the basic XML; false leaves only its shape.
        /// </summary>
        public bool ProcessingVisual(object pageItem, object graphic) => AcceptVisuals;
    }

    /// <summary>
    /// Reads the settings and extracts a document in an application domain of its own, so that
    /// the switches come from the app config given to that domain.
    /// </summary>
    public class ConfiguredExtraction : MarshalByRefObject
    {
        /// <summary>
        /// The preferences are read inside this domain, so the switches come from the configuration
        /// file given to the domain.
        /// </summary>
        public string Run(string preferencesFile, string document, string basicXml)
        {
            var preferences = new Preferences();
            preferences.ReadSettings(preferencesFile);
            using (var indd = new Indd(preferences, TestFolder.Log, TestFolder.StandIn))
            {
                indd.LoadIndesignFile(document);
                indd.CreateBasicXml(basicXml);
            }
            // Read after the Indd is disposed, once the extraction has finished writing.
            return File.ReadAllText(basicXml);
        }
    }

    public class PreferencesAndPlugInTests
    {
        [Fact]
        public void SavedSettingsReadBack()
        {
            using (var t = new TestFolder())
            {
                var saved = new Preferences();
                saved.UserPreferences.StyleFileName = "styles.xml";
                saved.UserPreferences.ColCount = 4;
                saved.UserPreferences.CreateThumbnail = true;
                saved.UserPreferences.Quality = Export.ExportQualities.onQualityHigh;
                saved.SaveSettings(t.File("prefs.xml"));

                var read = new Preferences();
                read.ReadSettings(t.File("prefs.xml"));

                Assert.Equal(t.File("prefs.xml"), read.PreferenceFile);
                Assert.Equal("styles.xml", read.UserPreferences.StyleFileName);
                Assert.Equal(4, read.UserPreferences.ColCount);
                Assert.True(read.UserPreferences.CreateThumbnail);
                Assert.Equal(Export.ExportQualities.onQualityHigh, read.UserPreferences.Quality);
                // Settings are saved with a UTF-16 declaration and a PREFS root element.
                Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?>" + Environment.NewLine + "<PREFS", File.ReadAllText(t.File("prefs.xml")));
            }
        }

        [Fact]
        public void LoadPlugInsFindsAPlugInInTheApplicationDataFolder()
        {
            using (var t = new TestFolder())
            {
                string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                // Where ApplicationData follows XDG_CONFIG_HOME, this keeps the plug-in folder
                // inside the test folder. The previous value is restored in the finally block.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", t.Path);
                try
                {
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IXVEZO", "Indd2xml", "PlugIn");
                    Directory.CreateDirectory(folder);
                    // A copy of this test assembly serves as the plug-in, under a name of the form
                    // XI2X*.dll.
                    File.Copy(typeof(TestPlugIn).Assembly.Location, Path.Combine(folder, "XI2XTest.dll"));
                    // A file that is not an assembly must not stop the other plug-ins from
                    // loading.
                    File.WriteAllText(Path.Combine(folder, "XI2XBroken.dll"), "not an assembly");

                    var manager = new PlugIn();
                    manager.LoadPlugIns();

                    IPlugIn plugIn = manager.SetPlugIn("XI2XTest.dll");
                    Assert.Equal(typeof(TestPlugIn).FullName, plugIn.GetType().FullName);
                    Assert.Same(manager, plugIn.Host);
                    // Both a file that failed to load and a name never found give null.
                    Assert.Null(manager.SetPlugIn("XI2XBroken.dll"));
                    Assert.Null(manager.SetPlugIn("XI2XUnknown.dll"));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
                }
            }
        }
    
        [Fact]
        public void TheAppConfigSwitchesChangeTheBasicXml()
        {
            using (var t = new TestFolder())
            {
                t.Preferences.SaveSettings(t.File("prefs.xml"));
                string document = t.Document(@"
  <spread><page><rectangle bounds='50,36,150,136' contentType='GraphicType'/><textFrame bounds='200,36,400,500' story='s'/></page></spread>
  <story name='s'><p style='Texte'>Texte</p></story>");
                // Each call writes a fresh app.config and runs in a new domain. The domain is
                // unloaded afterwards, so no switch carries over to the next call.
                Func<string, string> extract = settings =>
                {
                    string config = t.File("app.config");
                    File.WriteAllText(config, "<configuration><appSettings>" + settings + "</appSettings></configuration>");
                    var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
                    AppDomain domain = AppDomain.CreateDomain("configured", null, setup);
                    try
                    {
                        var extraction = (ConfiguredExtraction)domain.CreateInstanceAndUnwrap(typeof(ConfiguredExtraction).Assembly.FullName, typeof(ConfiguredExtraction).FullName);
                        return extraction.Run(t.File("prefs.xml"), document, t.File("basic.xml"));
                    }
                    finally
                    {
                        AppDomain.Unload(domain);
                    }
                };

                // With no switches, a graphic frame holding no image is not written, and the text
                // comes out as contents.
                string plain = extract(string.Empty);
                Assert.DoesNotContain("<image", plain);
                Assert.Contains("<contents>Texte</contents>", plain);

                // useEmptyImage writes the empty rectangle as an image. With useMelody, no
                // contents element is written at all.
                string switched = extract("<add key='indd2xml.useEmptyImage' value='true'/><add key='indd2xml.useMelody' value='true'/>");
                Assert.Contains("<image shape=\"Rectangle\"", switched);
                Assert.DoesNotContain("<contents>", switched);
            }
        }
    }
}
