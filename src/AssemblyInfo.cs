using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using IXVEZO_Library.Server;

// Allgemeine Informationen über eine Assembly werden über folgende 
// Attribute gesteuert. Ändern Sie diese Attributwerte, um die Informationen zu ändern,
// die einer Assembly zugeordnet sind.
[assembly: AssemblyTitle("Indd2xml_API.Server")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Telvonia Production Germany GmbH")]
[assembly: AssemblyProduct("Indd2xml_API.Server")]
[assembly: AssemblyCopyright("Copyright ©  2011 - 2017")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Durch Festlegen von ComVisible auf FALSE werden die Typen in dieser Assembly 
// für COM-Komponenten unsichtbar.  Wenn Sie auf einen Typ in dieser Assembly von 
// COM aus zugreifen müssen, legen Sie das ComVisible-Attribut für diesen Typ auf "true" fest.
[assembly: ComVisible(false)]

// Die folgende GUID bestimmt die ID der Typbibliothek, wenn dieses Projekt für COM verfügbar gemacht wird
[assembly: Guid("51436292-45cd-4ae4-9cb2-7606bcb50dd3")]

// Versionsinformationen für eine Assembly bestehen aus den folgenden vier Werten:
//
//      Hauptversion
//      Nebenversion 
//      Buildnummer
//      Revision

[assembly: AssemblyFileVersion(ConstantsIXVEZO.VersionForAssembly)]
#if VERSION_LONG_FORMAT
    [assembly: AssemblyVersion(ConstantsIXVEZO.VersionForAssemblyLongWithCompanyName)]
#else
    [assembly: AssemblyVersion(ConstantsIXVEZO.VersionForAssemblyLong)]
#endif
