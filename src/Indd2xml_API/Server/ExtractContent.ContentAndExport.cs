namespace Indd2xml_API.Server
{
	using IXVEZO_Library.Server;
	using InDesignServer;
	using System;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Xml;

	public partial class ExtractContent
	{
		private void WriteFontAttributes(System.Xml.XmlWriter xmlWriter, CFont font)
		{
			xmlWriter.WriteAttributeString("fontName", font.Name);
			xmlWriter.WriteAttributeString("fontStyle", font.Style);
			xmlWriter.WriteAttributeString("fontSize", font.Size.ToString());

			if (!string.IsNullOrEmpty(font.Color))
			{
				xmlWriter.WriteAttributeString("textColorName", font.Color);
				if (font.ColorValue != null)
				{
					// A gradient's value is an array of its stops' colour arrays, giving
					// "hex1;hex2;..."; a colour's value is converted as one colour.
					if (font.ColorValue.FirstOrDefault() is object[])
					{
						var textColor = string.Empty;
						for (int i = 0; i < font.ColorValue.Length; i++)
						{
							var colorValue = (object[])font.ColorValue[i];
							if (i == 0)
							{
								textColor = InddManager.GetHexaColorFromCMYKorRGB(colorValue);
							}
							else
							{
								textColor = string.Format("{0};{1}", textColor, InddManager.GetHexaColorFromCMYKorRGB(colorValue));
							}
						}
						xmlWriter.WriteAttributeString("textColor", textColor);
					}
					else
					{
						xmlWriter.WriteAttributeString("textColor", InddManager.GetHexaColorFromCMYKorRGB(font.ColorValue));
					}
				}
			}
			xmlWriter.WriteAttributeString("textCase", font.Capitalization);
			xmlWriter.WriteAttributeString("position", font.Position);
			xmlWriter.WriteAttributeString("textUnderline", font.Underline.ToString());
			xmlWriter.WriteAttributeString("textItalic", font.Strike.ToString());
		}

		private void WriteContent(XmlWriter xmlWriter, string content)
		{
			// A run made only of whitespace becomes one empty idWhiteSpace element per character,
			// so the spacing survives where plain text content would be trimmed or collapsed.
			if (content.Trim().Length == 0)
			{
				for (int i = 0; i < content.Length; i++)
				{
					xmlWriter.WriteElementString("idWhiteSpace", null);
				}
				return;
			}
			xmlWriter.WriteElementString("contents", content);
		}

		private void ShowChar(XmlWriter xmlWriter, Character currentCharacter, StringBuilder concatenatedContent)
		{
			// Integer contents mark a special character; pending plain text is flushed first so
			// the output keeps the document order.
			if (currentCharacter.Contents.GetType().Name.Contains("Int"))
			{
				if (concatenatedContent.Length > 0)
				{
					WriteContent(xmlWriter, concatenatedContent.ToString());
					concatenatedContent.Clear();
				}
				ShowSpecialChar(xmlWriter, currentCharacter);
			}
			else if (currentCharacter.Contents.GetType().Name.Contains("String"))
			{
				concatenatedContent.Append(currentCharacter.Contents);
			}
		}

		private void ShowSpecialChar(XmlWriter xmlWriter, Character content)
		{
			var elementName = ((idSpecialCharacters)content.Contents).ToString();
			xmlWriter.WriteElementString(elementName, null);
		}

		/// <summary>
		/// Returns null when no export folder is set or thumbnails are off; otherwise returns the
		/// base file name without extension, even when the JPEG bit of the export format is clear
		/// and nothing is written.
		/// </summary>
		private string ExportPicture(dynamic graphic, object pageItem)
		{
			if (!string.IsNullOrEmpty(this.Preferences.UserPreferences.ExportFolder))
			{
				if (!this.Preferences.UserPreferences.CreateThumbnail)
				{
					return null;
				}
				var fileName = (string)GetExportFileName(graphic.Id.ToString());

				// Only the JPEG bit of the export format counts; other bits are ignored here.
				if ((this.Preferences.UserPreferences.ExportFormat & (int)Preferences.ExportFormat.ExportFormat_JPG) != 0)
				{
					var jpegFileName = fileName + ".jpg";
					var exportParameter = GetExportParameter();

					InddManager.ExportItem(document, graphic, jpegFileName, InddManager.idExport.idJpeg, exportParameter: exportParameter);

					if (this.Preferences.UserPreferences.CroppedThumbnail)
					{
						string croppedFileName = fileName + "_C" + ".jpg";
						// The cropped thumbnail exports the containing page item rather than the
						// graphic, sharing the same parameters, and gets a "_C" suffix.
						InddManager.ExportItem(document, pageItem, croppedFileName, InddManager.idExport.idJpeg, exportParameter: exportParameter);
					}
				}
				return fileName;
			}
			return null;
		}

		/// <summary>
		/// Exports a picture of the table when CreatePictureOfTable is set and returns its file
		/// name; otherwise returns null.
		/// </summary>
		private string ExportTable(Table table, dynamic character)
		{
			if (!this.Preferences.UserPreferences.CreatePictureOfTable)
			{
				return null;
			}
			var jpegFileName = GetExportFileName(table.Id.ToString(), true) + ".jpg";
			InddManager.ExportItem(document, table, jpegFileName, InddManager.idExport.idJpeg, exportParameter: GetExportParameter());
			return jpegFileName;
		}

		/// <summary>
		/// The JPEG export parameters of thumbnails and table pictures, from the user's settings.
		/// </summary>
		private Export GetExportParameter()
		{
			return new Export
			{
				ExportColor = this.Preferences.UserPreferences.Colour,
				ExportFormat = Export.ExportFormats.ProgressiveEncoding,
				ExportQuality = this.Preferences.UserPreferences.Quality,
				ExportRange = Export.ExportRanges.ExportAll,
				ExportResolution = this.Preferences.UserPreferences.Resolution,
				ExportSpread = true
			};
		}

		private string GetExportFileName(string id, bool table = false)
		{
			var fileName = GetExportFolderName(this.Preferences, this.document, this.DocumentName);
			if (table)
			{
				fileName += "Table" + id;
			}
			else
			{
				fileName += "Image" + id;
			}
			return fileName;
		}

		public static string GetExportFolderName(Preferences preferences, InDesignServer.Document document = null, string documentName = null)
		{
			var folderName = preferences.UserPreferences.ExportFolder;
			if (document != null)
			{
				// With no usable export folder, the folder holding the document is used as the base
				// path instead.
				if (string.IsNullOrEmpty(folderName) || !Directory.Exists(folderName))
				{
					folderName = document.FilePath;
				}
			}
			// An unsaved document takes its folder name from documentName when given, since its
			// own name may not be a real file name.
			if (document != null)
			{
				if (document.Saved)
				{
					folderName = Path.Combine(folderName, document.Name + "_files" + Path.DirectorySeparatorChar);
				}
				else if (!string.IsNullOrEmpty(documentName))
				{
					folderName = Path.Combine(folderName, Path.GetFileName(documentName) + "_files" + Path.DirectorySeparatorChar);
				}
				else
				{
					folderName = Path.Combine(folderName, document.Name + "_files" + Path.DirectorySeparatorChar);
				}
			}
			// The folder is created on demand, so every call can create directories.
			if (!Directory.Exists(folderName))
			{
				Directory.CreateDirectory(folderName);
			}
			return folderName;
		}

		private int GetPageIndex(dynamic item)
		{
			var left = (double)item.GeometricBounds[1];
			// Pages are assumed equally wide and laid side by side from x = 0: with width 600, a
			// left edge of 1250 gives offset 2, page 3.
			var pageOffset = Convert.ToInt32(Math.Truncate(left / this.pageWidth));
			var pageIndex = 1 + pageOffset;
			return pageIndex;
		}

		/// <summary>
		/// The number of the item's parent page, read from the page's name.
		/// </summary>
		private int GetPageNumber(dynamic item)
		{
			return Convert.ToInt32(item.ParentPage.Name);
		}
	}
}
