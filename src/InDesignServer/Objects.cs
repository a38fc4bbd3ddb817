/*
 * Wraps the late-bound collection returned by Story.AllGraphics, which can be indexed by a VARIANT
 * key, counted, and enumerated.
 */
namespace InDesignServer
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("CF550CEA-6B35-47B3-9149-5819BF3E7F35"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Objects : IEnumerable
    {
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0)] get; }
        /// <summary>
        /// Count uses the same DispId as Count on every other collection interface in these files.
        /// </summary>
        int Count { [DispId(0x636e7465), MethodImpl(MethodImplOptions.PreserveSig)] get; }
    }
}
