/*
 * Describes a packed native layout, two status bytes followed by fixed-length reserved arrays, for
 * passing driver status through platform invoke marshalling.
 */
using System.Runtime.InteropServices;


namespace FastMovieItem
{
    /// <summary>
    /// 0x0074H  驱动器状态结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DriverStatus
    {
        public byte bDriverError;
        public byte bIDEStatus;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] bReserved;
        /// <summary>
        /// With Pack = 1, the marshalled size is 1 + 1 + 2 + 2×4 = 12 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] dwReserved;
    }
}
