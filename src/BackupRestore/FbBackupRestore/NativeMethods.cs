/*
 * Declares the Win32 GetShortPathName call for this assembly.
 */
using System.Security;
using System.Text;
using System.Runtime.InteropServices;

namespace DatabaseManagerSQLite.BackupRestore.FbBackupRestore
{
    internal static class NativeMethods
    {
		/// <summary>
		/// Returns the length copied, or the needed size if the buffer is too small; 0 means
		/// failure.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern uint GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string longPath,
		   [MarshalAs(UnmanagedType.LPTStr)]StringBuilder shortPath, uint bufferSize);
    }
}
