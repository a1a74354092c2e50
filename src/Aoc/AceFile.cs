using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Aoc
{
	/// <summary>The program's files. User files (layouts, templates, exports) live under AceAppData
	/// (ApplicationData/Ace, or $ACE_DATA); files shipped with the program under RunDir, which is never
	/// written: a write there is refused (IsSysPath), as the callers warn "לא ניתן לשמור קבצים למחיצת RunDir".
	/// Relative names take either separator ('\' as the files write them).</summary>
	public class AceFile
	{
		static AceFile s_Instance;
		string m_AppData;

		public static AceFile Instance { get { return s_Instance ?? (s_Instance = new AceFile()); } }

		/// <summary>The program folder.</summary>
		public string RunDir
		{
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
		}

		/// <summary>The user data folder (created on first use).</summary>
		public string AceAppData
		{
			get
			{
				if (m_AppData == null)
				{
					string env = Environment.GetEnvironmentVariable("ACE_DATA");
					m_AppData = !string.IsNullOrEmpty(env) ? env
						: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ace");
				}
				Directory.CreateDirectory(m_AppData);
				return m_AppData;
			}
			set { m_AppData = value; }
		}

		static string Norm(string path)
		{
			return (path ?? "").Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
		}

		static string Combine(string folder, string name)
		{
			return string.IsNullOrEmpty(folder) ? Norm(name) : Path.Combine(Norm(folder), Norm(name));
		}

		/// <summary>True for a path inside the program folder.</summary>
		public bool IsSysPath(string path)
		{
			if (string.IsNullOrEmpty(path)) return false;
			string full = Path.GetFullPath(Norm(path)).TrimEnd(Path.DirectorySeparatorChar);
			return full == RunDir || full.StartsWith(RunDir + Path.DirectorySeparatorChar, StringComparison.Ordinal);
		}

		/// <summary>A file name with the characters a file system refuses replaced by '_'.</summary>
		public static string GetValidFileName(string name)
		{
			var sb = new StringBuilder(name ?? "");
			foreach (char c in Path.GetInvalidFileNameChars().Concat("\\/:*?\"<>|"))
				sb.Replace(c, '_');
			return sb.ToString();
		}

		/// <summary>Creates folder under the user data folder; returns its full path.</summary>
		public string CreateUserFolder(object owner, string folder)
		{
			string path = Path.Combine(AceAppData, Norm(folder));
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>The full path of folder/name: the user's copy if it exists, else the program's (the files
		/// the program ships, under RunDir\Data or RunDir); null if there is neither.</summary>
		public string GetFile(object owner, string folder, string name)
		{
			string rel = Combine(folder, name);
			if (Path.IsPathRooted(rel)) return File.Exists(rel) ? rel : null;
			foreach (string dir in new[] { AceAppData, Path.Combine(RunDir, "Data"), RunDir })
				if (File.Exists(Path.Combine(dir, rel))) return Path.Combine(dir, rel);
			return null;
		}

		/// <summary>Where to write name: as given when rooted, else under the user data folder.</summary>
		public string GetFilePathForWrite(object owner, string name)
		{
			string rel = Norm(name);
			return Path.IsPathRooted(rel) ? rel : Path.Combine(AceAppData, rel);
		}

		public bool TryDelUserFile(object owner, string folder, string name)
		{
			try
			{
				string path = Path.Combine(AceAppData, Combine(folder, name));
				if (!File.Exists(path)) return false;
				File.Delete(path);
				return true;
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex, "TryDelUserFile");
				return false;
			}
		}

		public bool TryReadUserXmlFile(object owner, XmlDocument doc, string name)
		{
			return TryReadUserXmlFile(owner, doc, null, name);
		}

		/// <summary>Loads folder/name (found as GetFile finds it) into doc; false if missing or bad.</summary>
		public bool TryReadUserXmlFile(object owner, XmlDocument doc, string folder, string name)
		{
			try
			{
				string path = GetFile(owner, folder, name);
				if (path == null) return false;
				doc.XmlResolver = null;
				doc.Load(path);
				return true;
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex, "TryReadUserXmlFile " + name);
				return false;
			}
		}

		bool TryWrite(string name, Action<string> write)
		{
			try
			{
				string path = GetFilePathForWrite(null, name);
				if (IsSysPath(path))
				{
					Logger.WriteError("refused to write {0}: inside the program folder", path);
					return false;
				}
				string dir = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
				write(path);
				return true;
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex, "write " + name);
				return false;
			}
		}

		public bool TryWriteUserFile(object owner, string name, string contents, Encoding encoding)
		{
			return TryWrite(name, path => File.WriteAllText(path, contents ?? "", encoding ?? Encoding.UTF8));
		}

		/// <summary>Saves the image in the format its extension names (png when unknown).</summary>
		public bool TryWriteUserImage(object owner, Bitmap image, string name)
		{
			return TryWrite(name, path =>
			{
				string ext = Path.GetExtension(path).ToLowerInvariant();
				ImageFormat f = ext == ".bmp" ? ImageFormat.Bmp : ext == ".jpg" || ext == ".jpeg" ? ImageFormat.Jpeg : ext == ".gif" ? ImageFormat.Gif : ImageFormat.Png;
				image.Save(path, f);
			});
		}
	}
}
