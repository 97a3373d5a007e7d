/*
 * Declares the Win32 SendMessage import and the sequential structs that mirror FORMATRANGE, RECT
 * and CHARRANGE. This lets a rich edit control be sent EM_FORMATRANGE to render a character range
 * into a device context. Sequential layout keeps the field order the native message expects.
 */
using System;
using System.Runtime.InteropServices;


namespace Solrato.Platform20.Text.RTFReportGenerator
{
	internal class NativeMethods
	{
		internal const Int32 WM_USER = 0x400;
		internal const int EM_FORMATRANGE = WM_USER + 57;

		[DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[StructLayout(LayoutKind.Sequential)]
		internal struct STRUCT_CHARRANGE
		{
			public int cpMin;
			public int cpMax;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct STRUCT_RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct STRUCT_FORMATRANGE
		{
			public IntPtr hdc;
			public IntPtr hdcTarget;
			public STRUCT_RECT rc;
			public STRUCT_RECT rcPage;
			public STRUCT_CHARRANGE chrg;
		}

		private NativeMethods()
		{

		}
	}
}
