/*
 * Holds three assembly version strings, all set to the same value.
 */
namespace IXVEZO_Library.Server
{
    public static class ConstantsIXVEZO
    {
        public const string VersionForAssembly = "1.0.0.0";
        public const string VersionForAssemblyLong = "1.0.0.0";
        public const string VersionForAssemblyLongWithCompanyName = "1.0.0.0";
    }
}
