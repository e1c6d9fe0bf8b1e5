/*
 * Holds the fields read from a Windows shortcut file, plus an Error string for failures.
 * LnkParser.ParseLnkFile fills it, and on failure returns one with Error set and the string fields
 * empty instead of throwing.
 */
namespace VallaVo
{
	internal class LnkInfo
	{
		private string targetPath;

		private string arguments;

		private string workingDirectory;

		private string description;

		/// <summary>
		/// Window show state as returned by IShellLinkW.GetShowCmd.
		/// </summary>
		private int showCommand;

		/// <summary>
		/// Hotkey word as returned by IShellLinkW.GetHotkey, with the virtual key in the low byte
		/// and the modifier flags in the high byte.
		/// </summary>
		private short hotkey;

		private string iconLocation;

		private int iconIndex;

		/// <summary>
		/// Target and arguments joined by LnkParser.BuildCommandLine.
		/// </summary>
		private string fullCommandLineRaw;

		/// <summary>
		/// Null on success; on failure the string fields are empty and ShowCommand, Hotkey and
		/// IconIndex stay zero.
		/// </summary>
		private string error;

		internal string TargetPath
		{
			get
			{
				return this.targetPath;
			}
			set
			{
				this.targetPath = value;
			}
		}

		internal string Arguments
		{
			get
			{
				return this.arguments;
			}
			set
			{
				this.arguments = value;
			}
		}

		internal string WorkingDirectory
		{
			get
			{
				return this.workingDirectory;
			}
			set
			{
				this.workingDirectory = value;
			}
		}

		internal string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		internal int ShowCommand
		{
			get
			{
				return this.showCommand;
			}
			set
			{
				this.showCommand = value;
			}
		}

		internal short Hotkey
		{
			get
			{
				return this.hotkey;
			}
			set
			{
				this.hotkey = value;
			}
		}

		internal string IconLocation
		{
			get
			{
				return this.iconLocation;
			}
			set
			{
				this.iconLocation = value;
			}
		}

		internal int IconIndex
		{
			get
			{
				return this.iconIndex;
			}
			set
			{
				this.iconIndex = value;
			}
		}

		internal string FullCommandLineRaw
		{
			get
			{
				return this.fullCommandLineRaw;
			}
			set
			{
				this.fullCommandLineRaw = value;
			}
		}

		internal string Error
		{
			get
			{
				return this.error;
			}
			set
			{
				this.error = value;
			}
		}

		public LnkInfo()
		{
		}
	}
}
