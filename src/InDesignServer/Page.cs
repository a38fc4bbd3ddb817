/*
 * Gives late-bound access to a page: its margin settings as a typed MarginPreference, its index
 * and id, its applied master, which is the only writable member, and its parent.
 */
namespace InDesignServer
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, DefaultMember("Name"), Guid("49173ED6-8B86-11D1-8065-0060B03C02E4"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Page
    {
        /// <summary>
        /// Returned as a typed interface rather than dynamic, so member names on the result are
        /// checked at compile time, though each call is still dispatched by DispId.
        /// </summary>
        [DispId(0x696d7070)]
        MarginPreference MarginPreferences { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x696d7070)] get; }
        [DispId(0x70696478)]
        int Index { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x70696478)] get; }
        [DispId(0x706d6173)]
        dynamic AppliedMaster { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x706d6173)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x706d6173)] set; }
        /// <summary>
        /// Id and Index use the same DispIds as Story's Id and Index.
        /// </summary>
        [DispId(0x49442020)]
        int Id { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x49442020)] get; }
        [DispId(0x70617265)]
        dynamic Parent { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x70617265)] get; }
    }
}
