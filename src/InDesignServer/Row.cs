/*
 * Exposes a table row's height, vertical justification and cells over late-bound IDispatch calls.
 * Height and VerticalJustification can be written as well as read.
 */
namespace InDesignServer
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, DefaultMember("Name"), Guid("9FE13A74-A89B-4EF7-B6E1-1DCB6489D026"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Row
    {
        /// <summary>
        /// Height is a VARIANT, so its CLR type is known only once the server returns it.
        /// </summary>
        [DispId(0x68676874)]
        dynamic Height { [param: In, MarshalAs(UnmanagedType.Struct)] [DispId(0x68676874), MethodImpl(MethodImplOptions.PreserveSig)] set; [return: MarshalAs(UnmanagedType.Struct)] [DispId(0x68676874), MethodImpl(MethodImplOptions.PreserveSig)] get; }
        [DispId(0x564a616c)]
        idVerticalJustification VerticalJustification { [param: In] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x564a616c)] set; [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x564a616c)] get; }
        /// <summary>
        /// Cells comes back as a typed interface, unlike the untyped items of Rows.
        /// </summary>
        [DispId(0x43656c73)]
        Cells Cells { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x43656c73)] get; }
    }
}
