/*
 * Wraps a late-bound paragraph collection that exposes only a default indexer, which returns
 * untyped IDispatch items, and foreach enumeration through IEnumerable.
 */
namespace InDesignServer
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("EE96407C-06C6-11D2-AAC9-00C04FA349C7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Paragraphs : IEnumerable
    {
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] get; }
    }
}
