/*
 * Reads a .lnk shortcut through a ShellLink COM object and copies its target, arguments, working
 * directory, description, show command, hotkey and icon into an LnkInfo. ParseLnkFile creates the
 * object, loads the file through its IPersistFile view, then reads each field into fixed-size
 * StringBuilder buffers, tidies them with BufferToString and joins target and arguments with
 * BuildCommandLine. The COM interfaces and structs below must keep their member order and layout,
 * because COM calls go by vtable slot and native offsets. Failures never escape ParseLnkFile; they
 * come back as an LnkInfo with Error set.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace VallaVo
{
	internal class LnkParser
	{
		private const int MaxPathLength = 4096;

		private const int MaxTextLength = 1024;

		/// <summary>
		/// GetPath flag values; ParseLnkFile passes the raw-path value 4 first and falls back to
		/// the UNC-priority value 2.
		/// </summary>
		internal const uint SLGP_SHORTPATH = 1;

		internal const uint SLGP_UNCPRIORITY = 2;

		internal const uint SLGP_RAWPATH = 4;

		public LnkParser()
		{
		}

		internal static LnkInfo ParseLnkFile(string lnkFilePath)
		{
			LnkInfo lnkInfo;
			string arguments;
			string workingDirectory;
			string targetPath;
			string commandLine;
			string description;
			string iconLocation;
			// A missing file gives an error result without creating any COM object; a file that
			// vanishes before Load ends up in the catch instead.
			if (!File.Exists(lnkFilePath))
			{
				return new LnkInfo()
				{
					Error = string.Concat(cz.bhv(""), lnkFilePath),
					TargetPath = string.Empty,
					Arguments = string.Empty,
					WorkingDirectory = string.Empty,
					Description = string.Empty,
					IconLocation = string.Empty,
					FullCommandLineRaw = string.Empty
				};
			}
			LnkParser.IShellLinkW shellLink = null;
			LnkParser.IPersistFile persistFile = null;
			try
			{
				shellLink = (LnkParser.IShellLinkW)(new ShellLink());
				persistFile = (LnkParser.IPersistFile)shellLink;
				// Mode 0 is read access (STGM_READ); every getter below reads the data loaded
				// here, so this call must come first.
				persistFile.Load(lnkFilePath, 0u);
				StringBuilder pathBuffer = new StringBuilder(4096);
				LnkParser.WIN32_FIND_DATAW findData;
				// The raw path keeps environment variables unexpanded, for example
				// %windir%\notepad.exe; only if it comes back empty is the UNC-priority form
				// requested.
				shellLink.GetPath(pathBuffer, pathBuffer.Capacity, out findData, 4u);
				if (pathBuffer.Length == 0)
				{
					shellLink.GetPath(pathBuffer, pathBuffer.Capacity, out findData, 2u);
				}
				StringBuilder argumentsBuffer = new StringBuilder(1024);
				shellLink.GetArguments(argumentsBuffer, argumentsBuffer.Capacity);
				StringBuilder workingDirectoryBuffer = new StringBuilder(4096);
				shellLink.GetWorkingDirectory(workingDirectoryBuffer, workingDirectoryBuffer.Capacity);
				StringBuilder descriptionBuffer = new StringBuilder(1024);
				shellLink.GetDescription(descriptionBuffer, descriptionBuffer.Capacity);
				// Show command and hotkey come back through out parameters rather than buffers.
				shellLink.GetShowCmd(out int showCommand);
				shellLink.GetHotkey(out short hotkey);
				StringBuilder iconLocationBuffer = new StringBuilder(4096);
				shellLink.GetIconLocation(iconLocationBuffer, iconLocationBuffer.Capacity, out int iconIndex);
				targetPath = LnkParser.BufferToString(pathBuffer);
				arguments = LnkParser.BufferToString(argumentsBuffer);
				workingDirectory = LnkParser.BufferToString(workingDirectoryBuffer);
				description = LnkParser.BufferToString(descriptionBuffer);
				iconLocation = LnkParser.BufferToString(iconLocationBuffer);
				// Built from the already trimmed values, so stray whitespace and trailing NULs
				// never reach the command line.
				commandLine = LnkParser.BuildCommandLine(targetPath, arguments);
				lnkInfo = new LnkInfo()
				{
					TargetPath = targetPath,
					Arguments = arguments,
					WorkingDirectory = workingDirectory,
					Description = description,
					ShowCommand = showCommand,
					Hotkey = hotkey,
					IconLocation = iconLocation,
					IconIndex = iconIndex,
					FullCommandLineRaw = commandLine
				};
			}
			catch (Exception exception)
			{
				// Any failing HRESULT or marshalling error, such as a file Load rejects, yields
				// the same empty-string shape as the missing-file case.
				lnkInfo = new LnkInfo()
				{
					Error = string.Concat(cz.bhv(""), exception.Message),
					TargetPath = string.Empty,
					Arguments = string.Empty,
					WorkingDirectory = string.Empty,
					Description = string.Empty,
					IconLocation = string.Empty,
					FullCommandLineRaw = string.Empty
				};
			}
			finally
			{
				// Release runs in finally so the COM object is freed on both the success and error
				// paths.
				if (persistFile != null)
				{
					Marshal.FinalReleaseComObject(persistFile);
				}
				if (shellLink != null)
				{
					Marshal.FinalReleaseComObject(shellLink);
				}
			}
			return lnkInfo;
		}

		/// <summary>
		/// A null buffer gives an empty string rather than throwing.
		/// </summary>
		private static string BufferToString(StringBuilder buffer)
		{
			if (buffer == null)
			{
				return string.Empty;
			}
			// new char[1] holds a single '\0', so trailing NULs are cut first and whitespace
			// second; for example "  C:\a.exe \0" becomes "C:\a.exe".
			return buffer.ToString().TrimEnd(new char[1]).Trim();
		}

		/// <summary>
		/// With no target, the arguments alone are returned, or an empty string when they are null.
		/// Otherwise the target is wrapped in a fixed prefix and suffix unless it already starts
		/// with that prefix. Non-empty arguments are then appended after a separator, so an empty
		/// target with arguments -x simply returns -x.
		/// </summary>
		private static string BuildCommandLine(string targetPath, string arguments)
		{
			if (string.IsNullOrEmpty(targetPath))
			{
				return arguments ?? string.Empty;
			}
			if (!targetPath.StartsWith(cz.bhv("")))
			{
				targetPath = string.Concat(cz.bhv(""), targetPath, cz.bhv(""));
			}
			if (string.IsNullOrEmpty(arguments))
			{
				return targetPath;
			}
			return string.Concat(targetPath, cz.bhv(""), arguments);
		}

		/// <summary>
		/// Two 32-bit halves of a 64-bit timestamp, matching the native layout embedded in
		/// WIN32_FIND_DATAW.
		/// </summary>
		internal struct FILETIME
		{
			internal uint dwLowDateTime;

			internal uint dwHighDateTime;
		}

		/// <summary>
		/// The GUID is IPersistFile's interface ID, and the methods follow its native vtable order
		/// after IUnknown, so they must not be reordered.
		/// </summary>
		[ComImport]
		[Guid("0000010b-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface IPersistFile
		{
			void GetClassID(out Guid pClassID);

			/// <summary>
			/// PreserveSig returns the raw HRESULT so S_OK and S_FALSE stay distinct; the other
			/// methods turn failing HRESULTs into exceptions, which ParseLnkFile catches.
			/// </summary>
			[PreserveSig]
			int IsDirty();

			void Load([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, uint dwMode);

			void Save([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [MarshalAs(UnmanagedType.Bool)] bool fRemember);

			void SaveCompleted([MarshalAs(UnmanagedType.LPWStr)] string pszFileName);

			void GetCurFile([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder ppszFileName);
		}

		/// <summary>
		/// Every slot is declared, including setters ParseLnkFile never calls, because each method
		/// is reached by its position in the vtable.
		/// </summary>
		[ComImport]
		[Guid("000214F9-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface IShellLinkW
		{
			void GetPath([Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, out LnkParser.WIN32_FIND_DATAW pfd, uint fFlags);

			void GetIDList(out IntPtr ppidl);

			void SetIDList(IntPtr pidl);

			void GetDescription([Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cchMaxName);

			void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);

			void GetWorkingDirectory([Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);

			void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);

			void GetArguments([Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);

			void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);

			void GetHotkey(out short pwHotkey);

			void SetHotkey(short wHotkey);

			void GetShowCmd(out int piShowCmd);

			void SetShowCmd(int iShowCmd);

			void GetIconLocation([Out] [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchMaxPath, out int piIcon);

			void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);

			void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);

			void Resolve(IntPtr hwnd, uint fFlags);

			void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
		}

		/// <summary>
		/// The Unicode charset with ByValTStr fixes the name fields at 260 and 14 UTF-16
		/// characters, matching the native struct that GetPath fills.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		internal struct WIN32_FIND_DATAW
		{
			internal uint dwFileAttributes;

			internal LnkParser.FILETIME ftCreationTime;

			internal LnkParser.FILETIME ftLastAccessTime;

			internal LnkParser.FILETIME ftLastWriteTime;

			internal uint nFileSizeHigh;

			internal uint nFileSizeLow;

			internal uint dwReserved0;

			internal uint dwReserved1;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
			internal string cFileName;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=14)]
			internal string cAlternateFileName;
		}
	}
}
