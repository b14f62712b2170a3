using System;
using System.Diagnostics;
using System.IO;

namespace ZenreVex.Common
{
	public static class FileSystem
	{
		/// <summary>
		/// A relative path is resolved against the given directory; a rooted one is kept.
		/// </summary>
		public static string ToAbsolutePath(string path, string baseDirectory)
		{
			return Path.IsPathRooted(path) ? path : Path.GetFullPath(Path.Combine(baseDirectory, path));
		}

		/// <summary>
		/// The file version from the file's version resource, e.g. 3.2.6.25.
		/// </summary>
		public static Version GetFileVersion(string path)
		{
			var info = FileVersionInfo.GetVersionInfo(path);
			return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
		}

		public static string AddExeExtensionIfAbsent(string fileName)
		{
			return fileName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? fileName : fileName + ".exe";
		}
	}
}
