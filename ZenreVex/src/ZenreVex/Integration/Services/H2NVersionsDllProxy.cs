/*
 * Answers whether a room client version is supported, using a table read once from a native
 * library. The first call to IsSupported or GetSupported loads the library from the external
 * folder and calls its exported function. That function returns a zero-terminated UTF-8 JSON
 * string, which is deserialized into a map of room to locale to version list. Later calls reuse
 * the cached map, and the library stays loaded. Versions are compared numerically when either side
 * is all digits, and as whole strings otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Common.WinApiHelper;
using ZenreVex.Poker;
using Newtonsoft.Json;

namespace ZenreVex.Integration.Services
{
	public static class H2NVersionsDllProxy
	{
		/// <summary>
		/// Resolved against the current directory, and the folder follows the process bitness.
		/// </summary>
		private static readonly string _dllPath =  Environment.CurrentDirectory + "\\external\\" + 
		                              (Environment.Is64BitProcess ? "x64" : "x86") +
		                              "\\h2nversions.dll";

		/// <summary>
		/// Kept in a static field; no code here frees it.
		/// </summary>
		private static IntPtr _h2NVersionsProxyLibPtr = IntPtr.Zero;

		/// <summary>
		/// Stays null until loading succeeds, because each failure throws before the assignment, so
		/// the next call tries again.
		/// </summary>
		private static Dictionary<Rooms, Dictionary<string, string[]>> _roomSupportedVersions;
		
		/// <summary>
		/// Signature of the export: no arguments, and it returns a pointer to the zero-terminated
		/// byte string that is read below.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate IntPtr GetVersionsJsonDelegate();

		private static object _supportedVersionInitSyncRoot = new object();
		
		/// <summary>
		/// The number is turned into its decimal string and compared by the string rules below.
		/// </summary>
		public static bool IsSupported(Rooms room, string locale, ulong version, bool countLesserVersionsAsSupported = false) {
			return IsSupported(room, locale, version.ToString(), countLesserVersionsAsSupported);
		}

		public static bool IsSupported(Rooms room, string locale, string version, bool countLesserVersionsAsSupported = false)
		{
			// The lock covers only the one-time load; the lookup runs outside it.
			lock(_supportedVersionInitSyncRoot)
				if (_roomSupportedVersions == null) 
					_initSupportedRoomVersions();

			return _isSupported(room, locale, version, countLesserVersionsAsSupported);
		}

		private static readonly Regex _onlyNumbersRegex = new Regex(@"^[\d]+$");
		private static readonly Regex _nonDigitsRegex = new Regex("[^\\d]");
		
		/// <summary>
		/// Returns null when the room or the locale is missing from the table.
		/// </summary>
		public static string[] GetSupported(Rooms room, string locale = "com")
		{
			lock(_supportedVersionInitSyncRoot)
				if (_roomSupportedVersions == null) 
					_initSupportedRoomVersions();

			if (!_roomSupportedVersions.TryGetValue(room, out var locales) || !locales.TryGetValue(locale, out var versions))
				return null;

			return versions;
		}
		
		/// <summary>
		/// The listed version is passed first and the queried version second, so with the flag set
		/// a queried version below a listed one also counts as supported.
		/// </summary>
		private static bool _isSupported(Rooms room, string locale, string version, bool countLesserVersionsAsSupported)
		{
			if (!_roomSupportedVersions.TryGetValue(room, out var locales) ||
			    !locales.TryGetValue(locale, out var versions))
				return false;
			
			foreach (var iterVersion in versions) {
				if (_isSupported(iterVersion, version, countLesserVersionsAsSupported))
					return true;
			}

			return false;
		}

		private static void _initSupportedRoomVersions()
		{
			// Because the path is built from the current directory, it depends on the working
			// directory at the time the class is first used.
			string fullDllPath = Path.GetFullPath(_dllPath);
			if (!File.Exists(fullDllPath))
				throw new InvalidOperationException($"H2N versions dll \"{_dllPath}\" doesn't exist");
			
			_h2NVersionsProxyLibPtr = SafeNativeMethods.LoadLibraryW(fullDllPath);
			if (_h2NVersionsProxyLibPtr == IntPtr.Zero)
				throw new InvalidOperationException($"Failed to load library \"{_dllPath}\": {SafeNativeMethods.GetLastError()}");

			var getSupportedVersionsPtr = SafeNativeMethods.GetProcAddress(_h2NVersionsProxyLibPtr, "h2n_get_supported_versions_json");
			if (getSupportedVersionsPtr == IntPtr.Zero)
				throw new InvalidOperationException($"Failed to get delegate address for h2n_get_supported_versions_json");

			var delegateSupportedVersions = (GetVersionsJsonDelegate)Marshal.GetDelegateForFunctionPointer(getSupportedVersionsPtr, typeof(GetVersionsJsonDelegate));
			
			// Get the supported version strings
			var versionsJsonStrPtr = delegateSupportedVersions();
			if (versionsJsonStrPtr == IntPtr.Zero)
				throw new InvalidOperationException($"Failed to get version data from h2n_get_supported_versions_json");

			// Counts bytes up to the zero terminator so the copy below takes exactly the string's
			// bytes.
			int i = 0;
			while (Marshal.ReadByte(versionsJsonStrPtr, i) != 0)
				i++;

			byte[] bytes = new byte[i];
			Marshal.Copy(versionsJsonStrPtr, bytes, 0, bytes.Length);

			// Parse the JSON
			_roomSupportedVersions = JsonConvert.DeserializeObject<Dictionary<Rooms, Dictionary<string, string[]>>>(Encoding.UTF8.GetString(bytes));
		}
		
		/// <summary>
		/// Example: listed "2.0" and queried "19" become "20" and "19"; they are not equal, so the
		/// result is true only when countLesserVersionsAsSupported is set. Listed "7.5.2" and
		/// queried "753" become 752 and 753, which gives false either way.
		/// </summary>
		private static bool _isSupported(string version, string other, bool countLesserVersionsAsSupported)
		{
			// The numeric path is taken when at least one side is all digits; the other side then
			// has all its non-digits removed.
			if (_onlyNumbersRegex.IsMatch(version) || _onlyNumbersRegex.IsMatch(other))
			{
				// Fill version numbers with 0, to compare "1" and "1.0" as the same.
				var digitsVersion = _nonDigitsRegex.Replace(version, "");
				var digitsOther = _nonDigitsRegex.Replace(other, "");

				while (digitsVersion.Length < digitsOther.Length)
					digitsVersion += "0";
					
				while (digitsOther.Length < digitsVersion.Length)
					digitsOther += "0";

				// Padded digit strings beyond the range of ulong make Parse throw.
				var num = ulong.Parse(digitsVersion);
				var numOther = ulong.Parse(digitsOther);
			
				// && binds before ||, so this means equal, or greater when the flag is set.
				return num > numOther && countLesserVersionsAsSupported || numOther == num;  
			}
			else
				// lexicographical comparison
				return version.CompareTo(other) == 0 || version.CompareTo(other) > 0 && countLesserVersionsAsSupported;
		}
	}
}
