using System;
using System.Collections;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace Indd2xml_API.Server
{
    #region implement class SpecificSettings
    /// <summary>
    /// Configuration du plugin. Enregistrement du fichier d'ouverture d'Indd2xml
    /// </summary>
    [XmlRootAttribute("PREFS")]
    public class SpecificSettings
    {
        #region Spécifique

        public string PlugInName
        {
            get;
            set;
        }
        /// <summary>
        /// Code JScrip
        /// </summary>
        public string ScriptCode
        {
            get;
            set;
        }
        /// <summary>
        /// Fonction exécutée avant le traitement sur le fichier INDD
        /// </summary>
        public string BeforeProcessFileFunc
        {
            get;
            set;
        }
        /// <summary>
        /// Fonction exécutée après le traitement sur le fichier INDD
        /// </summary>
        public string AfterProcessFileFunc
        {
            get;
            set;
        }
        /// <summary>
        /// Fonction exécutée après reconstruction du fichier INDD
        /// </summary>
        public string AfterRebuiltFunc
        {
            get;
            set;
        }
        /// <summary>
        /// Fonction exécutée après l'export des images
        /// </summary>
        public string ImageProcessFunc
        {
            get;
            set;
        }
        /// <summary>
        /// Fonction executé lors du traitement du nœud STORIES
        /// </summary>
        public string StoryProcessFunc
        {
            get;
            set;
        }
        /// <summary>
        /// Répertoire d'importation
        /// </summary>
        public string InputFolder
        {
            get;
            set;
        }
        /// <summary>
        /// Expression régulière
        /// </summary>
        public string FileRegExpr
        {
            get;
            set;
        }
        #endregion
        #region COMMON
        /// <summary>
        /// Enregistrer l'arbre xml généré
        /// </summary>
        public bool SaveXmlTree
        {
            get;
            set;
        }
        /// <summary>
        /// Répertoire d'exportation
        /// </summary>
        public string ExportFolder
        {
            get;
            set;
        }
        /// <summary>
        /// Export des images
        /// </summary>
        public bool CreatePictureOfTable
        {
            get;
            set;
        }
        /// <summary>
        /// Création des vignettes
        /// </summary>
        public bool CreateThumbnail
        {
            get;
            set;
        }
        /// <summary>
        /// Création de vignette de cadre
        /// </summary>
        public bool CroppedThumbnail
        {
            get;
            set;
        }
        /// <summary>
        /// Création des vignettes de pages
        /// </summary>
        public bool CreatePageThumbnail
        {
            get;
            set;
        }
        /// <summary>
        /// Format d'exportation
        /// </summary>
        public int ExportFormat
        {
            get;
            set;
        }
        private int resolution;
        /// <summary>
        /// Résolution pour l'export des images
        /// </summary>
        public int Resolution
        {
            get 
            {
              // Any value outside 72..2400, including the default 0 left when the XML omits the
              // element, is replaced by 72 on read; e.g. 50 or 3000 both come back as 72. The
              // setter stores the raw value, so the check only runs when the property is read.
              if (resolution < 72 || resolution > 2400)
              {
                  resolution = 72;
              }
                return resolution; 
            }
            set { resolution = value; }
        }
        IXVEZO_Library.Server.Export.ExportQualities _quality;
        /// <summary>
        /// Qualité d'exportation
        /// </summary>
        public IXVEZO_Library.Server.Export.ExportQualities Quality
        {
            get 
            {
            // An integer that is not a declared member, such as one cast in code or left at the
            // default 0 when 0 is not declared, falls back to onQualityLowest on read and is
            // written back to the field.
            if (!Enum.IsDefined(typeof(IXVEZO_Library.Server.Export.ExportQualities), _quality))
            {
                _quality = IXVEZO_Library.Server.Export.ExportQualities.onQualityLowest;
            }
             
            return _quality; 
            }
            set { _quality = value; }
        }
        IXVEZO_Library.Server.Export.ExportColors _colour;
        /// <summary>
        /// Type de couleur à l'exportation des images
        /// </summary>
        public IXVEZO_Library.Server.Export.ExportColors Colour
        {
            get 
            {
            // An undeclared enum value falls back to onColorsJPEG on read; the setter keeps
            // whatever it is given, so a bad value stays until the property is first read.
            if (!Enum.IsDefined(typeof(IXVEZO_Library.Server.Export.ExportColors),_colour))
            {
                _colour = IXVEZO_Library.Server.Export.ExportColors.onColorsJPEG;
            }
             
            return _colour; 
            }
            set { _colour = value; }
        }
        /// <summary>
        /// Retirer les calques cachés
        /// </summary>
        public bool RemoveHidenLayer
        {
            get;
            set;
        }
        /// <summary>
        /// Position des textes
        /// </summary>
        public bool ExportTextPosition
        {
            get;
            set;
        }
        /// <summary>
        /// Infos sur calques maîtres
        /// </summary>
        public bool ExportMasterInformation
        {
            get;
            set;
        }
        /// <summary>
        /// Cacher les arbres de l'arborescence
        /// </summary>
        public bool HideXmlTree
        {
            get;
            set;
        }
        /// <summary>
        /// Expression Régulière
        /// </summary>
        public string FilterRegularExpression
        {
            get;
            set;
        }
        /// <summary>
        /// Exclure les calques suivants (séparation pour chaque calque manuellement)
        /// </summary>
        public string ExcludeLayer
        {
            get;
            set;
        }
        /// <summary>
        /// Fichier styles Indesign
        /// </summary>
        public string StyleFileName
        {
            get;
            set;
        }

        public int ColCount
        {
            get;
            set;
        }
        /// <summary>
        /// Vérifie caractères spéciaux
        /// </summary>
        public bool CheckSpecialChar
        {
            get;
            set;
        }

        public bool UseColorFrame
        {
            get;
            set;
        }

        /// <summary>
        /// Fichier des tags
        /// </summary>
        public string TagsFileName
        {
            get;
            set;
        }
        #endregion
    }

    #endregion

    #region implement class PlugIn
    /// <summary>
    /// Gestionnaire de plugins
    /// </summary>
    public class PlugIn
    {
        /// <summary>
        /// Liste des plugins
        /// </summary>
        Hashtable PlugIns { get; set; }

        /// <summary>
        /// Constructeur
        /// </summary>
        public PlugIn()
        {
            PlugIns = new Hashtable();
        }
        /// <summary>
        /// Charge les plug dans le répertoire
        /// </summary>
        public void LoadPlugIns()
        {
            // Charge les plugs-ins
            string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IXVEZO", "Indd2xml", "PlugIn");
            // Going through Uri gives the path as LocalPath before the folder is scanned.
            // Directory.GetFiles throws if the folder does not exist, and that throw is outside
            // the per-file try.
            Uri uri = new Uri(directory);
            // Only files whose names start with XI2X and end in .dll are scanned; other assemblies
            // in the folder are ignored.
            string[] files = Directory.GetFiles(uri.LocalPath, "XI2X*.dll");
            System.Reflection.Assembly assembly;
            Type[] types;
            foreach (string file in files)
            {
                try
                {
                    // LoadFrom keeps the assembly loaded in the process; setting the local to null
                    // later does not unload it.
                    assembly = System.Reflection.Assembly.LoadFrom(file);
                    types = assembly.GetTypes();

                    foreach (Type type in types)
                    {
                        // The interface is matched by name and then by full name, so a type that
                        // implements a different interface also called IPlugIn is skipped.
                        if (type.IsClass && type.GetInterface("IPlugIn") != null && type.GetInterface("IPlugIn").FullName == "Indd2xml_PlugIn.Server.IPlugIn")
                        {
                            // The key is the file name alone, so one entry per file. A second
                            // matching class in the same file makes Add throw on the duplicate
                            // key; the catch then drops the rest of that file's types, while
                            // entries already added stay.
                            PlugIns.Add(Path.GetFileName(file), (Indd2xml_PlugIn.Server.IPlugIn)assembly.CreateInstance(type.FullName));
                        }
                    }
                    assembly = null;
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Attribue un plugin
        /// </summary>
        /// <param name="plugInName"></param>
        /// <returns></returns>
        public Indd2xml_PlugIn.Server.IPlugIn SetPlugIn(string plugInName)
        {
            Indd2xml_PlugIn.Server.IPlugIn plugin = null;
            // An unknown name or a null name returns null instead of throwing. The Hashtable
            // lookup is case-sensitive, so the name must match the file name exactly.
            if (PlugIns.Contains(plugInName))
            {
                plugin = (Indd2xml_PlugIn.Server.IPlugIn)PlugIns[plugInName];
                // The same instance is handed out on every call, and Host is set again to this
                // manager each time.
                plugin.Host = this;
            }
            return plugin;
        }
    }
    #endregion

    #region implement class CFont
    /// <summary>
    /// Holds the font attributes of a run of text; the constructor gives a 10 point size and empty
    /// strings so no string property starts out null.
    /// </summary>
    public class CFont
    {
        /// <summary>
        /// Position type
        /// </summary>
        public string Position { get; set; }

        /// <summary>
        /// Strike type
        /// </summary>
        public double Strike { get; set; }

        /// <summary>
        /// Underline type
        /// </summary>
        public bool Underline { get; set; }

        /// <summary>
        /// Name type
        /// </summary>
        public string Name { get; set; }

        private string styleName;
        /// <summary>
        /// Style type
        /// </summary>
        public string Style
        {
            get
            {
                return styleName;
            }
            set
            {
                // Spaces become underscores, so "Body Text" is stored as "Body_Text". Assigning
                // null throws a NullReferenceException, since Replace is called on the value.
                styleName = value.Replace(" ", "_");
            }

        }

        /// <summary>
        /// Capitalization type
        /// </summary>
        public string Capitalization { get; set; }

        /// <summary>
        /// Size type
        /// </summary>
        public double Size { get; set; }

        /// <summary>
        /// Color type
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// Color values type
        /// </summary>
        public object[] ColorValue { get; set; }

        /// <summary>
        /// Constructor + init
        /// </summary>
        public CFont()
        {
            Position = string.Empty;
            Strike = 0;
            Underline = false;
            Name = string.Empty;
            // Going through the setter stores an empty string rather than null.
            Style = string.Empty;
            Capitalization = string.Empty;
            Size = 10;
            Color = string.Empty;
            ColorValue = null;

        }

    }
    #endregion
}
