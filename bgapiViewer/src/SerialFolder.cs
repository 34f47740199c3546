using System;
using System.IO;
using System.Windows.Forms;

namespace bgapiViewer
{
	/// <summary>
	/// The serial folder chosen by the user. It is kept as one line of text in the per-user
	/// settings file ApplicationData/CLConfigTool/SerialFolder.txt, which the next start reads.
	/// ApplicationData follows the environment (APPDATA on Windows; XDG_CONFIG_HOME or
	/// HOME/.config under Mono).
	/// </summary>
	public class SerialFolder
	{
		private const string mC_SETTINGSFOLDER	= "CLConfigTool";
		private const string mC_SETTINGSFILE	= "SerialFolder.txt";

		public SerialFolder()
		{
		}

		/// <summary>
		/// Full path of the settings file. DoNotVerify returns the path even when the folder does
		/// not exist yet; SelectSerialFolder creates it.
		/// </summary>
		private static string SettingsFile
		{
			get
			{
				string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData,
					Environment.SpecialFolderOption.DoNotVerify);
				return Path.Combine(Path.Combine(appdata, mC_SETTINGSFOLDER), mC_SETTINGSFILE);
			}
		}

		/// <summary>
		/// The stored serial folder, or null when none is stored.
		/// </summary>
		public string GetSerialFolder
		{
			get
			{
				string file = SettingsFile;
				if (!File.Exists(file))
					return null;

				string folder = File.ReadAllText(file).Trim();
				if (folder.Length == 0)
					return null;

				return folder;
			}
		}

		/// <summary>
		/// Lets the user choose the serial folder. Returns true and stores the folder when the
		/// user confirms a folder, false when the user cancels or confirms without choosing one
		/// (the stored folder is then left as it was).
		/// </summary>
		public bool SelectSerialFolder()
		{
			using (FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog())
			{
				folderBrowserDialog1.Description = "Select the serial folder";
				string current = GetSerialFolder;
				if (current != null)
					folderBrowserDialog1.SelectedPath = current;

				if (folderBrowserDialog1.ShowDialog() != DialogResult.OK
					|| folderBrowserDialog1.SelectedPath.Length == 0)
					return false;

				string file = SettingsFile;
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, folderBrowserDialog1.SelectedPath + Environment.NewLine);
			}
			return true;
		}
	}
}
