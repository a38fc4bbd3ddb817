/*
 * Describes, for COM interop, a dispatch interface whose top, bottom, left and right margins and
 * column positions can all be read and written. Every call is late-bound through IDispatch and is
 * looked up by the DispId on the member, not by vtable slot. All five properties are dynamic and
 * marshaled as VARIANT, so the runtime type of a value is set by the server and is checked only
 * when the caller uses it.
 */
namespace InDesignServer
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("EE964073-06C6-11D2-AAC9-00C04FA349C7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface MarginPreference
    {
        /// <summary>
        /// Getter and setter carry one shared DispId, and IDispatch tells a read from a write by
        /// the invoke kind, so both accessors must keep the same id.
        /// </summary>
        [DispId(0x6d617274)]
        dynamic Top { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x6d617274)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x6d617274)] set; }
        [DispId(0x6d617262)]
        dynamic Bottom { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x6d617262)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x6d617262)] set; }
        [DispId(0x6d61726c)]
        dynamic Left { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x6d61726c)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x6d61726c)] set; }
        [DispId(0x6d617272)]
        dynamic Right { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x6d617272)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x6d617272)] set; }
        [DispId(0x63706f73)]
        dynamic ColumnsPositions { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x63706f73)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x63706f73)] set; }
    }
}
