/*
 * Reports whether the foreground window covers the whole of any attached screen, unless its window
 * class equals either of the two excluded class-name strings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VallaVo
{
	internal static class FullScreenDetector
	{
		internal static bool IsAnotherAppFullScreen()
		{
			IntPtr foregroundWindow = NativeMethods.GetForegroundWindow();
			// No foreground window, or a failed rectangle query, counts as not full screen rather
			// than as an error.
			if (foregroundWindow == IntPtr.Zero)
			{
				return false;
			}
			NativeMethods.RECT rect;
			if (!NativeMethods.GetWindowRect(foregroundWindow, out rect))
			{
				return false;
			}
			Screen[] allScreens = Screen.AllScreens;
			for (int i = 0; i < allScreens.Length; i++)
			{
				Rectangle bounds = allScreens[i].Bounds;
				// The window only has to contain the screen's bounds, so an oversized window such
				// as -8,-8 to 1928,1088 on a 1920x1080 screen still matches.
				if (rect.Left <= bounds.Left && rect.Top <= bounds.Top && rect.Right >= bounds.Right && rect.Bottom >= bounds.Bottom)
				{
					char[] classNameBuffer = new char[256];
					NativeMethods.GetClassName(foregroundWindow, classNameBuffer, 256);
					string className = new string(classNameBuffer).TrimEnd('\0');
					// The class name is the same for every screen, so an excluded window makes the
					// loop fall through to false.
					if (className != cz.bhv("") && className != cz.bhv(""))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
