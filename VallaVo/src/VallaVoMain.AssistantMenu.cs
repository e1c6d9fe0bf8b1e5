/*
 * Switches the AI assistant from the menu, then disposes the form. Each assistant handler runs the
 * same steps: it stores its number in CurrentData.Assistant, passes the number to
 * aiThinkingControl, writes the number as a DWORD under HKLM through CSM, and recolours the corner
 * menu. AssistantMenu_Opening does that recolouring. It paints every corner-menu item white, then
 * paints blue the item whose list index equals the stored assistant number.
 */
using Features;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace VallaVo;

internal partial class VallaVoMain : Form
{
	private void AssistantMenuItem2_Click(object o, EventArgs c)
	{
		// The number is stored first because AssistantMenu_Opening reads CurrentData.Assistant to
		// decide which item to highlight.
		CurrentData.Assistant = 2;
		aiThinkingControl.ChangeAssistant(2);
		// The value written is the assistant number itself, with RegistryValueKind.DWord passed as
		// its int code.
		CSM.Get().WriteHKLMRegistryValue(";c\u000f}MA!z@R7;bZ\u0011h&aE,`n&]\u000e\u0001z*T|}vX\u0004/w}\u0016/4|dfCXz\u0007~70.TrF%!\003!MLl\u001bn9_|\r\ne\bMCx_C)\"", "jh\u000f9\u0003,)4.a\u001e$v\\[\u001a5)YU\0023c\\r\0006zc_.YQ^7'}d[*q;c", 2, (int)Microsoft.Win32.RegistryValueKind.DWord);
		// AssistantMenu_Opening recolours from CurrentData.Assistant alone, so calling it here
		// shows the new choice at once.
		AssistantMenu_Opening(";c\u000f}MA!z@R7", null);
	}

	private void AssistantMenuItem3_Click(object o, EventArgs c)
	{
		CurrentData.Assistant = 3;
		aiThinkingControl.ChangeAssistant(3);
		CSM.Get().WriteHKLMRegistryValue("\u0019@a\u001a\r\\\u001eLD R\u001f&@zl+\f3\u0005L", "jh\u000f9\u00030\r~97x>&A+w(-:.\001>,j\a0+|>iwx-=\b\u000e|:-w7", 3, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("\u0019@a\u001a\r\\\u001eLD R\u001f&@zl+\f3\u0005L", null);
	}

	private void AssistantMenuItem4_Click(object o, EventArgs c)
	{
		CurrentData.Assistant = 4;
		aiThinkingControl.ChangeAssistant(4);
		CSM.Get().WriteHKLMRegistryValue(";c\u000f}MA!z@R7;bZ\u0011h&aE,{n\u001a0", "\b/\n\u001b\\^t\u001a\b7)4l0C\u00023%&'>=\u000b2p[a7\f$s:<\\o,zmgPS7%s-xK,Z9)(+9`ST\u00114\\\f:B:#1/mM1R6v8<?^\u0001*<**0=", 4, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening(";c\u000f}MA!z@R7;bZ\u0011h&aE,{n\u001a0", null);
	}

	private void AssistantMenuItem5_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 5;
		aiThinkingControl.ChangeAssistant(5);
		CSM.Get().WriteHKLMRegistryValue("{n\u001a0cS\u00134\\", ";c\u000f}MA!z@R7;bZ\u0011h&aE,", 5, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("{n\u001a0cS\u00134\\", null);
	}

	private void AssistantMenuItem6_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 6;
		aiThinkingControl.ChangeAssistant(6);
		CSM.Get().WriteHKLMRegistryValue("ia\u0007&@zl+\f3\u0005L", "+|\u000f|Z;v5\a^lc&xx:v.,i\b,", 6, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("ia\u0007&@zl+\f3\u0005L", null);
	}

	private void AssistantMenuItem7_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 7;
		aiThinkingControl.ChangeAssistant(7);
		// As in the other handlers, the number written to the registry matches the one just
		// stored.
		CSM.Get().WriteHKLMRegistryValue("ia\u0007&@zl+\f3\u0005L", "jh\u000f9\u00030\r~97x>&A+w(-:.\001>,j", 7, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("Bd\u0007 }", null);
	}

	private void AssistantMenuItem8_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 8;
		aiThinkingControl.ChangeAssistant(8);
		CSM.Get().WriteHKLMRegistryValue("zl+\f3\u0005L", "\r~97x>&A+w(-:.\001", 8, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("i{p&^", null);
	}

	private void AssistantMenuItem9_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 9;
		aiThinkingControl.ChangeAssistant(9);
		CSM.Get().WriteHKLMRegistryValue("0h|=qKLcLD R\u001f&@zl+\f3\u0005L", "jh\u000f9\u00030\r~97x>&A+w(-:.\001>,j\a0+|>iwx-=\b\u000e|:-w7", 9, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening(";c\u000f}MA!z@R7", null);
	}

	private void AssistantMenuItem10_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 10;
		aiThinkingControl.ChangeAssistant(10);
		CSM.Get().WriteHKLMRegistryValue("\u0019@a\u001a\r\\P\u0004\u0016?)l\\_4&c", "0h|=qKLcL", 10, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("\u0019@a\u001a\r\\P\u0004\u0016?)l\\_4&c", null);
	}

	private void AssistantMenuItem11_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 11;
		aiThinkingControl.ChangeAssistant(11);
		CSM.Get().WriteHKLMRegistryValue("ia\u0007&@zl+\f3\u0005L", "+|\u000f|Z;v5\a^lc&xx:v.,i\b,", 11, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("Bd\u0007 }x\u000bk`=*}px?a,", null);
	}

	private void AssistantMenuItem12_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 12;
		aiThinkingControl.ChangeAssistant(12);
		CSM.Get().WriteHKLMRegistryValue("qKLcLD R\u001f&@zl+\f3\u0005L", "YJd+HMA!y\r~97x>&A+w(-:.\001>,j\a0+|>iwx-=\b\u000e|:-w7", 12, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("Mc!ID\u0018>@a\u001a\r\\@", null);
	}

	private void AssistantMenuItem13_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 13;
		aiThinkingControl.ChangeAssistant(13);
		CSM.Get().WriteHKLMRegistryValue("ia\u0007&@zl+\f3\u0005L", "+|\u000f|Z;v5\a^lc&xx:v.,i\b,", 13, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("Bd\u0007 }", null);
	}

	private void AssistantMenuItem14_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 14;
		aiThinkingControl.ChangeAssistant(14);
		CSM.Get().WriteHKLMRegistryValue("0h|=qKLcLD R\u001f&@zl+\f3\u0005L", ">+|\u000f|Z;v5\a^SouI", 14, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("\u007fLM%D\u007f\u0010-", null);
	}

	private void AssistantMenuItem15_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 15;
		aiThinkingControl.ChangeAssistant(15);
		CSM.Get().WriteHKLMRegistryValue("0h|=qKLcLD R\u001f&@zl+\f3\u0005L", "\026\r~97x>&A+w(-:.\001>,j\a0+|>iwx-=\b\u000e|:-w7", 15, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("Mc!ID\u0018>@a\u001a\r\\@", null);
	}

	private void AssistantMenuItem16_Click(object o, EventArgs e)
	{
		CurrentData.Assistant = 16;
		aiThinkingControl.ChangeAssistant(16);
		// This handler sets the highest number, 16, which is the last index of the list in
		// AssistantMenu_Opening.
		CSM.Get().WriteHKLMRegistryValue("{n\u001a0cS\u00134\\", "\rLD R\u001f&@zl+\f3\u0005L", 16, (int)Microsoft.Win32.RegistryValueKind.DWord);
		AssistantMenu_Opening("{n\u001a0cS\u00134\\", null);
	}

	/// <summary>
	/// This handler colours the corner menu from CurrentData.Assistant only. Its arguments are not
	/// read, which is why the click handlers can pass any sender and a null CancelEventArgs.
	/// </summary>
	private void AssistantMenu_Opening(object c, CancelEventArgs e)
	{
		// List position is the assistant number. For example, 0 is minimizeToolStripMenuItem, 1 to
		// 7 are the quick scans, and 16 is toolStrip_close. Assistant 5 therefore highlights
		// toolStrip_quickScan5.
		List<ToolStripMenuItem> list = new List<ToolStripMenuItem>
		{
			minimizeToolStripMenuItem,
			toolStrip_quickScan1,
			toolStrip_quickScan2,
			toolStrip_quickScan3,
			toolStrip_quickScan4,
			toolStrip_quickScan5,
			toolStrip_quickScan6,
			toolStrip_quickScan7,
			toolStrip_pnPathToCheck,
			toolStrip_cmbDefaultPrompts,
			toolStrip_tRJCmbHeuristicPrompts,
			toolStrip_btnRequestFlush,
			toolStrip_btnSequentialProcess,
			toolStrip_btnDualSelection,
			toolStrip_btnSnapshotScan,
			toolStrip_pnLogs,
			toolStrip_close
		};
		// With 17 items, length is 16, and the inclusive loop covers indexes 0 to 16.
		var length = list.Count - 1;
		for (var i = 0; i <= length; i++)
		{
			list[i].ForeColor = Color.White;
		}
		// A number outside 0 to 16 leaves every item white instead of indexing past the list.
		if (CurrentData.Assistant >= 0 && CurrentData.Assistant < list.Count)
		{
			list[CurrentData.Assistant].ForeColor = Colors.BlueTextColor;
		}
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		// components is null when the designer added no components, so it is checked first.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		if (disposing)
		{
			// The service connector is released only on the explicit dispose path, not when a
			// finalizer runs.
			DisposeServiceConnector();
		}
		// The base Form is disposed last, after this form's own resources.
		base.Dispose(disposing);
	}
}
