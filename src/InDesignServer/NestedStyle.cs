/*
 * Exposes a nested style's applied character style, delimiter, repetition count and inclusive flag
 * through late-bound IDispatch calls, and each of them can be read and written.
 */
namespace InDesignServer
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("9D630202-57E3-4DC6-8400-FA4FF179CA76"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface NestedStyle
    {
        /// <summary>
        /// Marshaled as a VARIANT, so this property can carry whatever object or value the server
        /// hands back, and a caller must check the runtime type before using it.
        /// </summary>
        [DispId(0x63727374)]
        dynamic AppliedCharacterStyle { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x63727374)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x63727374)] set; }
        [DispId(0x72697465)]
        dynamic Delimiter { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x72697465)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig)] [DispId(0x72697465)] set; }
        /// <summary>
        /// Repetition and Inclusive have fixed CLR types, unlike the dynamic members, so the
        /// interop layer coerces the returned value to int or bool.
        /// </summary>
        [DispId(0x72696374)]
        int Repetition { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x72696374)] get; [param: In] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x72696374)] set; }
        [DispId(0x72696963)]
        bool Inclusive { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x72696963)] get; [param: In] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0x72696963)] set; }
    }
}
