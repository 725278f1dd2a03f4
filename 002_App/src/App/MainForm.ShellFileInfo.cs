/*
 * Declares a private nested struct laid out like the Win32 SHFILEINFOW record, so unmanaged shell
 * code can write an icon handle, icon index, attributes, display name and type name into it.
 */
namespace App
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.ExceptionServices;
	using System.Diagnostics.CodeAnalysis;
	using global::ActionBar;
	partial class MainForm
	{
    /// <summary>
    /// Sequential Unicode layout keeps the declared field order and marshals the strings as UTF-16,
    /// which the wide-character native record expects.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    private struct ShellFileInfo
    {
        public nint hIcon;

        public int iIcon;

        public uint attrs;

        /// <summary>
        /// Inline fixed buffer of 260 characters rather than a pointer, so later field offsets
        /// match the native struct.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 260)]
        public string name;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 80)]
        public string type;
    }
}
}
