/*
 * Holds the add-in's image-size settings and decides whether an image's size can be taken over as
 * is. CheckSizeChange compares an image against Width and Height and returns a ResizeCheckData; in
 * "ask" mode it asks the user through a confirmation dialog first. SettingsRead and SettingsSave
 * move the same properties to and from a file through a Hashtable.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using ImageEditor;
using ImageUtilities;
using Imaging.SDK;
using LangCtrl;
using MyDialogs;

namespace ImageEditor.StandardDialogs
{
	/// <summary>
	/// Einstellungsobjekt für allgemeine Addin-Einstellungen.
	/// </summary>
	public class SettingsData
	{
		// Prüfung der Bildgröße
		private bool _sizecheck = true;
		public bool SizeCheck
		{
			get { return _sizecheck; }
			set { _sizecheck = value; }
		}
		
		// Pfad für vordefinierte Bilder
		private string _customimagepath = "";
		public string CustomImagePath
		{
			get { return _customimagepath; }
			set { _customimagepath = value; }
		}
		
		// Modus für Bildgrößenprüfung
		private string _sizecheckmode = "ask";
		public string SizeCheckMode
		{
			get { return _sizecheckmode; }
			set { _sizecheckmode = value; }
		}
				
		// Bildgröße in Pixel
		private int _width = 1920;
		public int Width
		{
			get { return _width; }
			set { _width = value; }
		}
		private int _height = 1920;
		public int Height
		{
			get { return _height; }
			set { _height = value; }
		}

		// Clone
		public SettingsData Clone()
		{
			// All fields are bools, ints or strings, so this shallow copy can be changed without
			// affecting the original.
			return (SettingsData)this.MemberwiseClone();
		}

		// Prüfung der Bildgröße
		public ResizeCheckData CheckSizeChange(Size ImageSize, string _langfile)
		{
			// Starts out valid and landscape, so with SizeCheck off the caller always gets an
			// acceptable result.
			ResizeCheckData _checkdata = new ResizeCheckData();
			if(SizeCheck)
			{
				// Square images keep IsLandscape true.
				if(ImageSize.Width < ImageSize.Height)
				{
					_checkdata.IsLandscape = false;
				}
				// Example: 2000x1000 against the default 1920x1920 exceeds on width, so the check
				// applies.
				if(ImageSize.Width > Width || ImageSize.Height > Height)
				{
					// Any mode other than "ask" rejects an oversized image without prompting.
					if(SizeCheckMode == "ask")
					{
						ConfirmForm _cform = new ConfirmForm();
						_cform.LangFile = _langfile;
						LangCtrl.LangCtrl _langchk = new LangCtrl.LangCtrl(_langfile);
						_cform.ButtonSet = MyDialogs.ButtonSets.YesNo;
						// The text's placeholders are filled below: {{br}} with line breaks,
						// {{val}} with the limit, {{w_or_h}} with the exceeded direction.
						string _message = _langchk.GetMessages("_ask_for_resize").Replace("{{br}}", Environment.NewLine);
						if(_checkdata.IsLandscape)
						{
							_message = _message.Replace("{{val}}", Width.ToString());
							_message = _message.Replace("{{w_or_h}}", _langchk.GetMessages("_wider"));
						}
						else
						{
							_message = _message.Replace("{{val}}", Height.ToString());
							_message = _message.Replace("{{w_or_h}}", _langchk.GetMessages("_higher"));
						}
						_cform.Message = _message;
						_cform.ConfirmIcon = MyDialogs.ConfirmIcons.Question;
						_cform.ShowDialog();
						// Answering Yes marks the size as not valid, while any other result leaves
						// it valid.
						if(_cform.DialogResult == DialogResult.Yes)
						{
							_checkdata.IsValid = false;
						}
						_cform.Dispose();
					}
					else
					{
						_checkdata.IsValid = false;
					}
				}
			}
			return _checkdata;
		}
		
		//Einstellungen einlesen
		public SettingsData SettingsRead(string fileName)
		{
			SettingsData _mysettings = new SettingsData();
			// With no file, a new object with the field defaults is returned.
			if(File.Exists(fileName))
			{				
				Hashtable _settingsHash = ImageUtilities.Utils.ReadFile(fileName);
				_mysettings = (SettingsData)Imaging.SDK.Utils.HashtableToObject(_settingsHash, new SettingsData());
				return _mysettings;
			}
			else
			{
				return _mysettings;
			}
		}
		
		// Einstellungen speichern
		public void SettingsSave(string fileName)
		{
			// Writes the current property values in PHP-serialized form.
			Hashtable _settingsHash = Imaging.SDK.Utils.ObjectToHashtable(this);
			Imaging.SDK.Utils.SavePhpSerialized(_settingsHash, fileName);
		}
	}
	
	// Prüfungsdaten
	public class ResizeCheckData
	{
		// ist die Größe übernehmbar
		private bool _isvalid = true;
		public bool IsValid
		{
			get { return _isvalid; }
			set { _isvalid = value; }
		}
		
		// ist die Größe liegend
		private bool _islandscape = true;
		public bool IsLandscape
		{
			get { return _islandscape; }
			set { _islandscape = value; }
		}
	}
}
