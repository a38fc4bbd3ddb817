/*
 * Wraps a late-bound collection of pages that can be indexed, counted and enumerated, or asked
 * directly for its first and last item.
 */
namespace InDesignServer
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("49173ED7-8B86-11D1-8065-0060B03C02E4"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Pages : IEnumerable
    {
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] get; }
        int Count { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x636e7465)] get; }
        /// <summary>
        /// FirstItem and LastItem are declared as methods, not properties, so they are invoked as
        /// dispatch method calls. Each result is an untyped IDispatch whose members bind only at
        /// run time.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x66697273)]
        dynamic FirstItem();
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(0x6c617374), MethodImpl(MethodImplOptions.PreserveSig)]
        dynamic LastItem();
    }
}
