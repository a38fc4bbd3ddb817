using InDesignServer;
using Xunit;

namespace Indd2xml_API.Server.Tests
{
    public class LoadTests
    {
        [Fact]
        public void SetPreferencesSwitchesToPointsAndPageOriginAndReturnsTheOriginals()
        {
            using (var t = new TestFolder())
            using (var indd = new Indd(t.Preferences, TestFolder.Log, TestFolder.StandIn))
            {
                // Every setting SetPreferences changes starts away from its target value, so each
                // assertion below sees a real change.
                string file = t.Document("<spread><page/></spread>", "units='Millimeters' origin='SpreadOrigin' zeroPoint='10,20' guidesLocked='true'");
                Document document = indd.LoadDocument(file, false);

                // The returned values are the settings before the switch. The document itself is
                // then in points, with page origin, zero point 0,0 and unlocked guides.
                var originals = indd.SetPreferences(document);

                Assert.Equal(idMeasurementUnits.idMillimeters, originals.DocHorizontalUnits);
                Assert.Equal(idMeasurementUnits.idMillimeters, originals.DocVerticalUnits);
                Assert.Equal(idRulerOrigin.idSpreadOrigin, originals.DocRulerOrigine);
                Assert.Equal(new object[] { 10.0, 20.0 }, (object[])originals.ZeroPoint);
                Assert.True(originals.IsGuidesLocked);
                Assert.Equal(idMeasurementUnits.idPoints, document.ViewPreferences.HorizontalMeasurementUnits);
                Assert.Equal(idMeasurementUnits.idPoints, document.ViewPreferences.VerticalMeasurementUnits);
                Assert.Equal(idRulerOrigin.idPageOrigin, document.ViewPreferences.RulerOrigin);
                Assert.Equal(new object[] { 0.0, 0.0 }, (object[])document.ZeroPoint);
                Assert.False(document.GuidePreferences.GuidesLocked);
            }
        }

        [Fact]
        public void LoadIndesignFileOpensCopiesAndRefusesMissingFiles()
        {
            using (var t = new TestFolder())
            {
                string file = t.Document("<spread><page/></spread>");
                using (var indd = new Indd(t.Preferences, TestFolder.Log, TestFolder.StandIn))
                {
                    // With true, a copy is opened: unsaved and under another name. Without it, the
                    // file itself is opened, saved and named document.xml.
                    Assert.True(indd.LoadIndesignFile(file, true));
                    dynamic copy = indd.CurrentDocument;
                    Assert.False(copy.Saved);
                    Assert.NotEqual("document.xml", (string)copy.Name);
                }

                using (var indd = t.Open(file))
                {
                    Assert.True(((dynamic)indd.CurrentDocument).Saved);
                    Assert.Equal("document.xml", (string)((dynamic)indd.CurrentDocument).Name);
                }

                // A file that does not exist loads nothing.
                using (var indd = new Indd(t.Preferences, TestFolder.Log, TestFolder.StandIn))
                {
                    // A missing file gives false and leaves no current document.
                    Assert.False(indd.LoadIndesignFile(t.File("missing.xml")));
                    Assert.Null(indd.CurrentDocument);
                }
            }
        }

        [Fact]
        public void LoadIndesignFileFailsWithoutAnApplication()
        {
            using (var t = new TestFolder())
            using (var indd = new Indd(t.Preferences, TestFolder.Log, "No.Such.Application, Nowhere"))
            {
                Assert.False(indd.LoadIndesignFile(t.Document("<spread><page/></spread>")));
                Assert.Null(indd.CurrentApplication);
            }
        }

        [Fact]
        public void DisposeClosesTheDocument()
        {
            using (var t = new TestFolder())
            {
                var indd = t.Open(t.Document("<spread><page/></spread>"));
                dynamic application = indd.CurrentApplication;
                // The test document is the only one open in this application.
                Assert.Equal(1, (int)application.Documents.Count);

                // Dispose closes the document in the application and clears CurrentDocument.
                indd.Dispose();

                Assert.Equal(0, (int)application.Documents.Count);
                Assert.Null(indd.CurrentDocument);
            }
        }
    }
}
