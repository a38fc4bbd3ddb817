/*
 * Exposes a story's contents, text containers, graphics, id, index and its text, character and
 * paragraph collections, all through IDispatch calls keyed by DispId. Contents is the only
 * writable member. AllGraphics and Paragraphs return the typed Objects and Paragraphs collections,
 * whose indexers in turn hand back untyped IDispatch items, so compile-time typing ends one level
 * down.
 */
namespace InDesignServer
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("EE96407F-06C6-11D2-AAC9-00C04FA349C7"), DefaultMember("Name"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Story
    {
        /// <summary>
        /// Contents is a VARIANT in both directions: reading yields whatever value the server
        /// returns, and assigning passes any value as a VARIANT.
        /// </summary>
        [DispId(0x70636e74)]
        dynamic Contents { [return: MarshalAs(UnmanagedType.Struct)] [DispId(0x70636e74), MethodImpl(MethodImplOptions.PreserveSig)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x70636e74)] set; }
        /// <summary>
        /// Read-only and untyped, unlike AllGraphics, which returns the Objects interface.
        /// </summary>
        [DispId(0x73746373)]
        dynamic TextContainers { [return: MarshalAs(UnmanagedType.Struct)] [DispId(0x73746373), MethodImpl(MethodImplOptions.PreserveSig)] get; }
        [DispId(0x61477266)]
        Objects AllGraphics { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x61477266), MethodImpl(MethodImplOptions.PreserveSig)] get; }
        [DispId(0x49442020)]
        int Id { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x49442020)] get; }
        [DispId(0x70696478)]
        int Index { [DispId(0x70696478), MethodImpl(MethodImplOptions.PreserveSig)] get; }
        [DispId(0x74787473)]
        Texts Texts { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x74787473), MethodImpl(MethodImplOptions.PreserveSig)] get; }
        [DispId(0x63687273)]
        Characters Characters { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x63687273), MethodImpl(MethodImplOptions.PreserveSig)] get; }
        [DispId(0x70617273)]
        Paragraphs Paragraphs { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x70617273), MethodImpl(MethodImplOptions.PreserveSig)] get; }
    }
}
