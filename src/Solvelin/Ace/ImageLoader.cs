using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Solvelin.Ace.Util
{
	/// <summary>Images by name: "Namespace.Resources.file.png;Assembly" or "file.png". Looked up as an
	/// embedded resource ending in the file name, then as a file under the program's Images folder;
	/// the pictures the program once shipped are not in this tree, so a blank image stands in for them.</summary>
	public static class ImageLoader
	{
		static readonly Dictionary<string, Image> s_Cache = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);
		static Image s_Default;

		/// <summary>A blank (transparent) 16x16 image.</summary>
		public static Image DefaultImage { get { return s_Default ?? (s_Default = new Bitmap(16, 16)); } }

		public static Image Load(string name)
		{
			if (string.IsNullOrEmpty(name)) return DefaultImage;
			lock (s_Cache)
			{
				Image img;
				if (s_Cache.TryGetValue(name, out img)) return img;
				string res = name.Split(';')[0];
				// "A.B.Resources.file.png" names the file "file.png"
				string[] parts = res.Split('.');
				string file = parts.Length >= 2 ? parts[parts.Length - 2] + "." + parts[parts.Length - 1] : res;
				img = FromResource(res, file) ?? FromFile(file) ?? DefaultImage;
				s_Cache[name] = img;
				return img;
			}
		}

		static Image FromResource(string res, string file)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
			{
				string[] names;
				try { names = asm.GetManifestResourceNames(); } catch (Exception) { continue; }
				string n = names.FirstOrDefault(x => x.Equals(res, StringComparison.OrdinalIgnoreCase))
					?? names.FirstOrDefault(x => x.EndsWith("." + file, StringComparison.OrdinalIgnoreCase));
				if (n != null)
					using (Stream s = asm.GetManifestResourceStream(n))
					using (Image tmp = Image.FromStream(s))
						return new Bitmap(tmp);
			}
			return null;
		}

		static Image FromFile(string file)
		{
			string path = Path.Combine(Path.Combine(Aoc.AceFile.Instance.RunDir, "Images"), file);
			return File.Exists(path) ? new Bitmap(path) : null;
		}
	}
}
