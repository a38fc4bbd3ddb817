namespace Indd2xml_PlugIn.Server
{
    /// <summary>
    /// A plug-in, handed in by the caller or loaded by PlugIn.LoadPlugIns.
    /// </summary>
    public interface IPlugIn
    {
        // The plug-in manager that handed the plug-in out (PlugIn.SetPlugIn sets it).
        object Host { get; set; }

        // False leaves the graphic of the page item out of the XML.
        bool ProcessingVisual(object pageItem, object graphic);
    }

    /// <summary>
    /// The document's view settings that Indd.SetPreferences replaces, as they were.
    /// </summary>
    public struct PreferencesDocument
    {
        public InDesignServer.idMeasurementUnits DocHorizontalUnits;
        public InDesignServer.idMeasurementUnits DocVerticalUnits;
        public InDesignServer.idRulerOrigin DocRulerOrigine;
        public object ZeroPoint;
        public bool IsGuidesLocked;
    }
}
