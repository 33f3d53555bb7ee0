/*
 * Declares stdcall entry points into a native library, with strings passed as UTF-16 pointers.
 * StringBuilder arguments are writable buffers that the native side fills, so each needs enough
 * Capacity set before the call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SerialExpert
{
    public class DiskInfo
    {
        [DllImport("se.dll", CallingConvention = CallingConvention.StdCall)]
        static public extern void SetLicense(String szLic);
        [DllImport("se.dll", CallingConvention = CallingConvention.StdCall)]
        static public extern UInt32 GetDriveCount();
        [DllImport("se.dll", CallingConvention = CallingConvention.StdCall)]
        static public extern bool GetDriveLettersW(UInt32 dwIndex, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder szDrvLetts);
        /// <summary>
        /// One call fills all three buffers for the drive at dwIndex, so each buffer must be sized
        /// separately.
        /// </summary>
        [DllImport("se.dll", CallingConvention = CallingConvention.StdCall)]
        static public extern int GetDriveInfoW(UInt32 dwIndex,
            [MarshalAs(UnmanagedType.LPWStr)] StringBuilder szSerial,
            [MarshalAs(UnmanagedType.LPWStr)] StringBuilder szType,
            [MarshalAs(UnmanagedType.LPWStr)] StringBuilder szModel);

        [DllImport("se.dll", CallingConvention = CallingConvention.StdCall)]
        static public extern bool IsVM();
        [DllImport("se.dll", CallingConvention = CallingConvention.StdCall)]
        static public extern UInt32 GetSecret();
    }
}
