// Part of the FTKernel SDK's C# wrapper (stand-in, see FTKernelAPI.cs): unmanaged buffers for the
// SDK calls. Blocks from AllocHGlobal may also be freed with Marshal.FreeHGlobal, as
// panelDownLoad does.
using System;
using System.Runtime.InteropServices;

namespace FastMovieItem
{
    public static class MarshalExt
    {
        public static IntPtr AllocHGlobal(int cb)
        {
            return Marshal.AllocHGlobal(cb);
        }

        public static void FreeHGlobal(IntPtr hglobal)
        {
            Marshal.FreeHGlobal(hglobal);
        }
    }
}
