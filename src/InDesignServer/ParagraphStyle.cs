/*
 * Exposes a paragraph style's name, justification, drop-cap line count and drop-cap character
 * count, all readable and writable through IDispatch.
 */
namespace InDesignServer
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, DefaultMember("Name"), Guid("496F0BE1-7834-11D2-AAF0-00C04FA37726"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ParagraphStyle
    {
        /// <summary>
        /// Name sits at DispId 0, the dispatch default member, which matches the DefaultMember
        /// attribute on the interface. It is marshaled as a BSTR in both directions.
        /// </summary>
        [DispId(0)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0), MethodImpl(MethodImplOptions.PreserveSig)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] set; }
        [DispId(0x70616c6e)]
        idJustification Justification { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x70616c6e)] get; [param: In] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x70616c6e)] set; }
        [DispId(0x64636c69)]
        short DropCapLines { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x64636c69)] get; [param: In] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x64636c69)] set; }
        /// <summary>
        /// The setter is declared before the getter. C# ignores accessor order, and dispatch picks
        /// the accessor by invoke kind, not by position.
        /// </summary>
        [DispId(0x64636361)]
        short DropCapCharacters { [param: In] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x64636361)] set; [DispId(0x64636361), MethodImpl(MethodImplOptions.PreserveSig)] get; }
    }
}
