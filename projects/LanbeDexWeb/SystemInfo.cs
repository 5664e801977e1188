/*
 * Reads processor and memory-layout details from Windows through the kernel32 GetSystemInfo call
 * and returns them in a struct laid out to match the native record.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// SystemInfo Windows的CPU信息（kernel32 GetSystemInfo），只在Win32NT下调用
/// </summary>
public class SystemInfo
{
    /// <summary>
    /// Sequential layout keeps the fields in their declared order, and that order and the field
    /// sizes must match the native structure for the call to fill it correctly; the IntPtr and
    /// UIntPtr fields follow the pointer width.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CpuInfo
    {
        public uint dwOemId;
        public uint dwPageSize;
        public IntPtr lpMinimumApplicationAddress;
        public IntPtr lpMaximumApplicationAddress;
        public UIntPtr dwActiveProcessorMask;
        public uint dwNumberOfProcessors;
        public uint dwProcessorType;
        public uint dwAllocationGranularity;
        public ushort dwProcessorLevel;
        public ushort dwProcessorRevision;
    }

    [DllImport("kernel32")]
    private static extern void GetSystemInfo(ref CpuInfo cpuInfo);

    public static CpuInfo Cpu
    {
        get
        {
            CpuInfo cpu = new CpuInfo();
            // Each read of Cpu makes a fresh native call into a new struct.
            GetSystemInfo(ref cpu);
            return cpu;
        }
    }
}
