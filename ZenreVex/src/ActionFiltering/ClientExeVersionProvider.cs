using System.Diagnostics;

namespace ActionFiltering
{
	/// <summary>
	/// The file version of a room client's executable.
	/// </summary>
	public class ClientExeVersionProvider
	{
		/// <summary>
		/// Null when the process's main module cannot be read (e.g. it has exited).
		/// </summary>
		public string GetVersion(Process process)
		{
			try
			{
				string path = process.MainModule?.FileName;
				return path == null ? null : FileVersionInfo.GetVersionInfo(path).FileVersion;
			}
			catch (System.ComponentModel.Win32Exception)
			{
				return null;
			}
			catch (System.InvalidOperationException)
			{
				return null;
			}
		}
	}
}
