/*
 * Exposes a paragraph's drop-cap character count, read and written as a 16-bit short, and its text
 * and character collections as typed interfaces, all over late-bound calls.
 */
namespace InDesignServer
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("EE96407B-06C6-11D2-AAC9-00C04FA349C7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Paragraph
    {
        /// <summary>
        /// Shares its DispId with ParagraphStyle.DropCapCharacters, so one id serves both the
        /// paragraph and the style.
        /// </summary>
        [DispId(0x64636361)]
        short DropCapCharacters { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x64636361)] get; [param: In] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x64636361)] set; }
        [DispId(0x74787473)]
        Texts Texts { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x74787473)] get; }
        [DispId(0x63687273)]
        Characters Characters { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x63687273), MethodImpl(MethodImplOptions.PreserveSig)] get; }
    }
}
