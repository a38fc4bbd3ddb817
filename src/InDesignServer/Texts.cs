namespace InDesignServer
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Collection of text ranges. This declaration exposes only the indexer and enumeration.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("99CD24D2-89FB-11D1-8068-0060B03C02E4"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Texts : IEnumerable
    {
        /// <summary>
        /// Uses DispId 0 as the default member. Each returned IDispatch needs a cast.
        /// </summary>
        [DispId(0)]
        object this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] get; }
    }
}
