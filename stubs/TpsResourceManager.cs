// Stand-in for the pendant's resource manager, which is the maker's and can't be had here: it reads
// the dialog's string table and images from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace DRAVEVIO.Robotics.Tps.Resources
{
	public class TpsResourceManager
	{
		#region Data members

		private static Dictionary<string, string> _strings;

		private static string Folder
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); }
		}

		#endregion

		/// <summary>
		/// Returns the text of a key of the string table, a KEY=text line of Resources/strings.txt.
		/// </summary>
		public string GetString(string key)
		{
			if (_strings == null)
			{
				Dictionary<string, string> strings = new Dictionary<string, string>();
				foreach (string line in File.ReadAllLines(Path.Combine(Folder, "strings.txt")))
				{
					int separator = line.IndexOf('=');
					if (separator > 0)
					{
						strings[line.Substring(0, separator)] = line.Substring(separator + 1);
					}
				}
				_strings = strings;
			}
			return _strings[key];
		}

		public Image GetImage(string name)
		{
			return Image.FromFile(Path.Combine(Folder, name));
		}
	}
}
