/*
 * Wraps a late-bound collection of nested styles that can be indexed, counted, and walked with
 * foreach through its IEnumerable base.
 */
namespace InDesignServer
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("7D9500F2-779A-48AE-8C40-EAA7EA27EEDB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface NestedStyles : IEnumerable
    {
        /// <summary>
        /// DispId 0 makes this the default member, and the key travels as a VARIANT.
        /// </summary>
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] get; }
        int Count { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x636e7465)] get; }
    }
}
