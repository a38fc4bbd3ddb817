/*
 * Declares IDispatch-based COM interfaces that let .NET code reach a layout server's tables, text,
 * text frames, style ranges, view preferences and XML attributes through late-bound dispatch. Each
 * member carries a DispId, and the runtime sends every get, set or call on these interfaces to the
 * server as an IDispatch invoke with that id, so the id decides what runs, not the member's name
 * or its position. The collection interfaces pair a DispId 0 indexer with IEnumerable, and all but
 * Texts also expose Count. Their items come back as dynamic, so the caller resolves item types at
 * run time. Object-valued properties return other interfaces from this set, so a caller can walk
 * from text to its style ranges, frames, tables and words.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace InDesignServer
{
    /// <summary>
    /// The fixed Guid names the server's type library type; the Guid and every DispId must stay
    /// as they are, or late-bound calls reach a different member or fail at run time.
    /// </summary>
    [ComImport, Guid("9CDC7984-8607-455F-818E-8BE6F828DEEC"), DefaultMember("Name"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Table
    {
        /// <summary>
        /// Read-only int. TextFrame.Id uses the same DispId, so both interfaces read their
        /// identifier through one dispatch number.
        /// </summary>
        [DispId(1229201440)]
        int Id { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1229201440)] get; }

        /// <summary>
        /// Returned as an int. It shares its DispId with TextStyleRange.Index.
        /// </summary>
        [DispId(1885955192)]
        int Index { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1885955192)] get; }

        /// <summary>
        /// Typed dynamic and marshalled as a VARIANT in both directions. The getter yields whatever
        /// the VARIANT carries, and the setter sends the boxed value in the type the caller gave;
        /// the server decides whether to accept it.
        /// </summary>
        [DispId(1751607412)]
        dynamic Height { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1751607412)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1751607412)] set; }

        /// <summary>
        /// Returns a Rows interface pointer wrapped for .NET, so later calls on the result bind to
        /// that interface's own DispIds rather than going through dynamic binding.
        /// </summary>
        [DispId(1416787827)]
        Rows Rows { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1416787827)] get; }

        /// <summary>
        /// Marshalled like Height: it is read and written as a VARIANT, with no type check on the
        /// .NET side.
        /// </summary>
        [DispId(2003072872)]
        dynamic Width { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(2003072872)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(2003072872)] set; }

        /// <summary>
        /// Each of the four sides has its own stroke weight and stroke type member, and each has a
        /// distinct DispId. If a line is copied for another side and the id is left unchanged, it
        /// reads or writes the wrong edge.
        /// </summary>
        [DispId(1413641079)]
        dynamic TopBorderStrokeWeight { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1413641079)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1413641079)] set; }

        /// <summary>
        /// Stroke type is also a VARIANT, so the caller chooses what value to send and the server
        /// interprets it.
        /// </summary>
        [DispId(1413641075)]
        dynamic TopBorderStrokeType { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1413641075)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1413641075)] set; }

        [DispId(1279423351)]
        dynamic LeftBorderStrokeWeight { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1279423351)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1279423351)] set; }

        [DispId(1279423347)]
        dynamic LeftBorderStrokeType { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1279423347)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1279423347)] set; }

        [DispId(1111651191)]
        dynamic BottomBorderStrokeWeight { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1111651191)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1111651191)] set; }

        [DispId(1111651187)]
        dynamic BottomBorderStrokeType { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1111651187)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1111651187)] set; }

        [DispId(1380086647)]
        dynamic RightBorderStrokeWeight { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1380086647)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1380086647)] set; }

        /// <summary>
        /// The right side closes the set of four weight and type pairs, and every pair is both
        /// readable and writable.
        /// </summary>
        [DispId(1380086643)]
        dynamic RightBorderStrokeType { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1380086643)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1380086643)] set; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("FF49C1CA-AF19-458E-AF21-0C3A797E8F89")]
    public interface Tables : IEnumerable
    {
        /// <summary>
        /// Read-only. Count on each other collection here that has one uses this same DispId,
        /// because the server resolves a dispatch id against the object it is invoked on.
        /// </summary>
        [DispId(1668183141)]
        int Count { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1668183141)] get; }

        /// <summary>
        /// DispId 0 is the COM default-value id, used here for the item accessor. The index goes
        /// out as a VARIANT, so the boxed type the caller passes reaches the server as given. The
        /// item comes back as an IDispatch pointer handled as dynamic.
        /// </summary>
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] get; }
    }

    [ComImport, Guid("EE96407D-06C6-11D2-AAC9-00C04FA349C7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Text
    {
        /// <summary>
        /// Read-write, and it shares its DispId with TextStyleRange.Contents. Values travel as a
        /// VARIANT, so a reader gets a dynamic value it must convert.
        /// </summary>
        [DispId(1885564532)]
        dynamic Contents { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1885564532)] [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1885564532)] set; }

        /// <summary>
        /// Baseline, Ascent, Descent and the offset members have getters only, so assigning to them
        /// fails at compile time.
        /// </summary>
        [DispId(1883398515)]
        dynamic Baseline { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1883398515)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        [DispId(1667789427)]
        Characters Characters { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1667789427)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Typed dynamic rather than TextFrames, so the result is not bound to that interface and
        /// its shape is known only at run time.
        /// </summary>
        [DispId(1884584019)]
        dynamic ParentTextFrames { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1884584019)] get; }

        [DispId(1883337571)]
        dynamic Ascent { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1883337571)] get; }

        [DispId(1883534196)]
        dynamic Descent { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1883534196)] get; }

        [DispId(1883787110)]
        dynamic HorizontalOffset { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1883787110)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        /// <summary>
        /// Returns the TextStyleRanges collection declared in this file, which supports Count, the
        /// DispId 0 indexer and foreach.
        /// </summary>
        [DispId(1953722995)]
        TextStyleRanges TextStyleRanges { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1953722995)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(1953263219)]
        Lines Lines { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1953263219)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Words is declared in this file, so the result can be counted, indexed and enumerated.
        /// </summary>
        [DispId(2003985523)]
        Words Words { [MethodImpl(MethodImplOptions.PreserveSig), DispId(2003985523)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(1883588719)]
        dynamic EndHorizontalOffset { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1883588719)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        /// <summary>
        /// The End members have getters only, like Baseline and HorizontalOffset.
        /// </summary>
        [DispId(1883587169)]
        dynamic EndBaseline { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1883587169)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    [ComImport, Guid("77617580-D3DE-11D1-AAA6-00C04FA349C7"), DefaultMember("Name"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface TextFrame
    {
        /// <summary>
        /// Same DispId as Table.Id.
        /// </summary>
        [DispId(1229201440)]
        int Id { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1229201440)] get; }

        /// <summary>
        /// Returns a Page interface pointer marshalled as a typed interface, not as a VARIANT.
        /// </summary>
        [DispId(1348554849)]
        Page ParentPage { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1348554849)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("77617581-D3DE-11D1-AAA6-00C04FA349C7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface TextFrames : IEnumerable
    {
        [DispId(1668183141)]
        int Count { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1668183141)] get; }

        /// <summary>
        /// Works like the Tables indexer: the index goes in as a VARIANT, and the item comes out as
        /// an IDispatch pointer treated as dynamic.
        /// </summary>
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    [ComImport, Guid("A3736541-4F5C-11D2-AB07-00C04FA349C7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface TextStyleRange
    {
        /// <summary>
        /// Its attributes are listed in a different order than on Table.Index, but attribute order
        /// does not change behavior; only the DispId matters.
        /// </summary>
        [DispId(1885955192)]
        int Index { [DispId(1885955192), MethodImpl(MethodImplOptions.PreserveSig)] get; }

        [DispId(1883398515)]
        dynamic Baseline { [DispId(1883398515), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        [DispId(1883787110)]
        dynamic HorizontalOffset { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1883787110)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        [DispId(1885564532)]
        dynamic Contents { [DispId(1885564532), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1885564532)] set; }

        /// <summary>
        /// Applied styles are read-write VARIANTs. The setter passes on whatever boxed value the
        /// caller gives, and the getter returns it untyped.
        /// </summary>
        [DispId(1886548852)]
        dynamic AppliedParagraphStyle { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1886548852)] [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1886548852)] set; }

        [DispId(1668445044)]
        dynamic AppliedCharacterStyle { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1668445044)] [return: MarshalAs(UnmanagedType.Struct)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1668445044)] set; }

        /// <summary>
        /// Returns an Objects interface pointer, so results are not wrapped as dynamic.
        /// </summary>
        [DispId(1632072294)]
        Objects AllGraphics { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1632072294)] get; }

        /// <summary>
        /// Texts exposes the ItemByRange lookup declared below.
        /// </summary>
        [DispId(1954051187)]
        Texts Texts { [return: MarshalAs(UnmanagedType.Interface)] [DispId(1954051187), MethodImpl(MethodImplOptions.PreserveSig)] get; }

        [DispId(1667789427)]
        Characters Characters { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1667789427)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Tables, TextFrames and Groups each return an interface pointer. Tables and TextFrames
        /// are declared in this file and support Count, indexing and foreach.
        /// </summary>
        [DispId(1415736435)]
        Tables Tables { [return: MarshalAs(UnmanagedType.Interface)] [DispId(1415736435), MethodImpl(MethodImplOptions.PreserveSig)] get; }

        [DispId(1954047603)]
        TextFrames TextFrames { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1954047603)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(1735553139)]
        Groups Groups { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1735553139)] get; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("A3736542-4F5C-11D2-AB07-00C04FA349C7")]
    public interface TextStyleRanges : IEnumerable
    {
        /// <summary>
        /// Read-only, and it uses the same Count DispId as the other collections.
        /// </summary>
        [DispId(1668183141)]
        int Count { [DispId(1668183141), MethodImpl(MethodImplOptions.PreserveSig)] get; }

        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    /// <summary>
    /// Collection of text ranges: a run of text is taken by range, and the indexer picks one.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("EE96407E-06C6-11D2-AAC9-00C04FA349C7")]
    public interface Texts : IEnumerable
    {
        /// <summary>
        /// Unlike the other collection interfaces here, Texts declares the item accessor but no
        /// Count.
        /// </summary>
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] get; }

        /// <summary>
        /// A method rather than a property, invoked under its own DispId. Both bounds travel as
        /// VARIANTs, so either may be any boxed value the server accepts, and the result comes back
        /// as an Objects interface pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.PreserveSig), DispId(1918987879)]
        Objects ItemByRange([In, MarshalAs(UnmanagedType.Struct)] object From, [In, MarshalAs(UnmanagedType.Struct)] object To);
    }

    [ComImport, Guid("EE964077-06C6-11D2-AAC9-00C04FA349C7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ViewPreference
    {
        /// <summary>
        /// The measurement-unit and ruler-origin properties are typed as enums, which interop
        /// marshals as their underlying integer. Both get and set are declared.
        /// </summary>
        [DispId(1752526452)]
        idMeasurementUnits HorizontalMeasurementUnits { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1752526452)] get; [param: In] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1752526452)] set; }

        [DispId(1987407476)]
        idMeasurementUnits VerticalMeasurementUnits { [DispId(1987407476), MethodImpl(MethodImplOptions.PreserveSig)] get; [param: In] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1987407476)] set; }

        [DispId(1380152432)]
        idRulerOrigin RulerOrigin { [DispId(1380152432), MethodImpl(MethodImplOptions.PreserveSig)] get; [param: In] [MethodImpl(MethodImplOptions.PreserveSig), DispId(1380152432)] set; }
    }

    [ComImport, Guid("EE964068-06C6-11D2-AAC9-00C04FA349C7"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Words : IEnumerable
    {
        /// <summary>
        /// Read-only count for the Words collection, under the shared Count DispId.
        /// </summary>
        [DispId(1668183141)]
        int Count { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1668183141)] get; }

        /// <summary>
        /// The item comes back as IDispatch and is used as dynamic, so a word's members resolve at
        /// run time.
        /// </summary>
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.IDispatch)] [DispId(0), MethodImpl(MethodImplOptions.PreserveSig)] get; }
    }

    [ComImport, DefaultMember("Name"), Guid("B439E755-2FBF-4D6F-9737-61F455757DF2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface XMLAttribute
    {
        /// <summary>
        /// A void method with no parameters, invoked under its DispId.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig), DispId(1684368495)]
        void Delete();

        /// <summary>
        /// DispId 0 makes Name the default value member, matching DefaultMember("Name") on this
        /// interface. It is marshalled as a BSTR in both directions.
        /// </summary>
        [DispId(0)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0), MethodImpl(MethodImplOptions.PreserveSig)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.PreserveSig), DispId(0)] set; }
    }

    [ComImport, Guid("D7A8B643-E3C2-4157-A0C8-06697AB5D6DC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface XMLAttributes : IEnumerable
    {
        /// <summary>
        /// Read-only, using the same Count DispId as the other collections here.
        /// </summary>
        [DispId(1668183141)]
        int Count { [MethodImpl(MethodImplOptions.PreserveSig), DispId(1668183141)] get; }

        /// <summary>
        /// Returns each attribute as dynamic, not as the XMLAttribute interface, so a caller that
        /// wants typed access must cast.
        /// </summary>
        [DispId(0)]
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [DispId(0), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    /// <summary>
    /// The layout server application. Its members are reached late-bound.
    /// </summary>
    [ComImport, Guid("CA49FF56-4F43-413D-9E09-0EE4C6DCE3D8"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Application
    {
    }

    /// <summary>
    /// A rectangle page item. Its members are reached late-bound.
    /// </summary>
    [ComImport, Guid("328F58B9-BCEB-41C5-8B53-C4309D6F2070"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Rectangle
    {
    }

    /// <summary>
    /// An oval page item. Its members are reached late-bound.
    /// </summary>
    [ComImport, Guid("851E12CA-CA9A-4A19-ACAF-ACC6A240D351"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Oval
    {
    }

    /// <summary>
    /// A polygon page item. Its members are reached late-bound.
    /// </summary>
    [ComImport, Guid("71DAFE94-5739-4547-B037-0A1F067150F8"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Polygon
    {
    }

    /// <summary>
    /// A group of page items. Its members are reached late-bound.
    /// </summary>
    [ComImport, Guid("461B4E35-8E6B-427D-942E-20C25D0F3649"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Group
    {
    }

    /// <summary>
    /// Text on a path. Its members are reached late-bound.
    /// </summary>
    [ComImport, Guid("F365CE31-AF31-4CA0-8FB4-C5E5C851F7CD"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface TextPath
    {
    }

    /// <summary>
    /// A colour swatch. Its members are reached late-bound.
    /// </summary>
    [ComImport, Guid("5B5A7829-C901-459E-B06A-0311E368BD47"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Color
    {
    }

    /// <summary>
    /// A gradient swatch. Its members are reached late-bound.
    /// </summary>
    [ComImport, Guid("E41C5DEE-3A4D-4ED3-B44D-2277812B0B50"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Gradient
    {
    }
}
