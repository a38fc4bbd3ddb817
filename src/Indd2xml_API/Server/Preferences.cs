using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Configuration;

namespace Indd2xml_API.Server
{
	public class Preferences
	{
		#region Fields (4) 

		public SpecificSettings UserPreferences { get; set; }// Preferences taken from GUI, Indd2XML UI send it to InDesign.

		public Preferences.GlobalSettings GlobalPreferences { get; set; } // Preferences taken from the application configuration.

		/// <summary>
		/// Default preference file name, used when no valid file name is given.
		/// </summary>
		private readonly string _defaultFileName;
		
		/// <summary>
		/// Preference file name currently in use.
		/// It is exposed via the Property below.
		/// </summary>
		private string _preferenceFileName;
		#endregion Fields 

		#region Constructors (1) 

		public Preferences()
		{
			UserPreferences = new Indd2xml_API.Server.SpecificSettings();
			GlobalPreferences= new Indd2xml_API.Server.Preferences.GlobalSettings();
			_defaultFileName		 = "Preferences.xml";
			this._preferenceFileName = _defaultFileName;
		}

		#endregion Constructors 

		#region Properties (1) 

		/// <summary>
		/// During a session, the Prefernces are written in a central folder to be easily accessible for
		/// the other components that cannot receive Prefernces directly.
		/// This provides a value that indicates wher the file is.
		/// </summary>
		public string PreferenceFile
		{
			get
			{
				return this._preferenceFileName;
			}
		}
		#endregion Properties 

		#region Methods (2) 

		// Public Methods (2) 

		public void ReadSettings(string fileName = null)
		{
			string fn = null;

			if (!String.IsNullOrEmpty(fileName))
			{
				fn = fileName;
			}

			// Falls back to the default name when no name is given or when the text before the
			// last backslash is not an existing folder. A name with no backslash is kept as-is and
			// resolves against the current directory.
			if (String.IsNullOrEmpty(fn) || (fn.LastIndexOf('\\') >= 0 && !Directory.Exists(fn.Substring(0, fn.LastIndexOf('\\')))))
			{
				fn = this._defaultFileName;
			}

			if (  File.Exists(fn) )
			{

				XmlSerializer serializer = new XmlSerializer(this.UserPreferences.GetType());

				XmlReaderSettings xmlSettings = new XmlReaderSettings();
				xmlSettings.CloseInput = true;

				using (XmlReader xReader = XmlReader.Create(fn, xmlSettings))
				{
					// A root element of another type makes Deserialize throw rather than return
					// null; a file holding another type leaves UserPreferences null after the "as"
					// cast.
					UserPreferences = serializer.Deserialize(xReader) as SpecificSettings;
					xReader.Close();
				}

				serializer = null;
			}
			else // File not found. 
			{
				// A missing file is not an error: the settings keep their current values and the
				// chosen name is still recorded below, so a later save creates the file there.
				MessageBox.Show("Preference file does not exist.\nAfter saving the settings, a new one will be created in : \n\n" + fn);
			}
			// Either there was a preferences file and it was loaded or none existed,
			// but the current filename has been set as the colleciton return filename.
			// This filename is always valid, since it is determined earlier, when
			// no preference file exists... and where it will later be set to one,
			// for this dialog session.
			this._preferenceFileName = fn;
			// Now get global settings from app.config
			Boolean boolValue = false;
			// TryParse sets boolValue to false when the key is missing or not "true"/"false", so
			// each switch defaults to off and never keeps the previous key's value.
			Boolean.TryParse(ConfigurationManager.AppSettings["indd2xml.useEmptyImage"], out boolValue);
			this.GlobalPreferences.UseEmptyImage = boolValue;
			Boolean.TryParse(ConfigurationManager.AppSettings["indd2xml.useMelody"], out boolValue);
			this.GlobalPreferences.UseMelody = boolValue;
		}

		public void SaveSettings(string fileName = null)
		{
			// If a new file should be used...
			if (!String.IsNullOrEmpty(fileName))
			{
				this._preferenceFileName = fileName;
			}
			// if the file does not point to a valid place, 
			// revert to default.
			if (this._preferenceFileName.LastIndexOf('\\') >= 0 && !Directory.Exists(this._preferenceFileName.Substring(0, this._preferenceFileName.LastIndexOf('\\'))))
			{
				this._preferenceFileName = this._defaultFileName;
			}

			XmlSerializer serializer = new XmlSerializer(this.UserPreferences.GetType());

			XmlWriterSettings xmlSettings = new XmlWriterSettings();
			xmlSettings.Indent = true;
			// Encoding.Unicode writes UTF-16 with a byte-order mark, and the XML declaration names
			// that encoding.
			xmlSettings.Encoding = System.Text.Encoding.Unicode;
			// Next line (Close) is necessary, otherwise the file will hang on after writen, and the 
			// next call to editInDesign fails.
			// Had to test properly, as the new " using " declaration did not prove clear enough
			// in syntax.
			xmlSettings.CloseOutput = true;

			// Overwrites any existing file; if Serialize throws, Close is skipped and the file
			// handle stays open.
			XmlWriter xWriter = XmlWriter.Create(this._preferenceFileName, xmlSettings);
			serializer.Serialize(xWriter, this.UserPreferences);

			xWriter.Close();

			xWriter = null;
			serializer = null;
		}
		#endregion Methods 

		#region "Sub classes for Global Settings, e.g. other preferences that are not stored in UserSettings."

		public class GlobalSettings
		{
			public bool UseEmptyImage { get; set; }

			public bool UseMelody { get; set; }

			public GlobalSettings()
			{
			}
		}

		/// <summary>
		/// Values are powers of two, so they can be combined as bit flags.
		/// </summary>
		public enum ExportFormat : int
		{
			ExportFormat_JPG = 1,
			ExportFormat_PDF = 2,
			ExportFormat_SVG = 4,
		}

		#endregion
	}
}
