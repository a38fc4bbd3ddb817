/*
 * Declares the managed side of a COM automation server: an int-backed enumeration of
 * special-character constants, and dispatch-only interfaces for table cells, characters, character
 * styles, documents and their preferences, fonts, groups, lines and links. No member has a body.
 * The runtime turns each call into an IDispatch invocation keyed by the member's dispatch id, so a
 * wrong id shows up only at run time. A Document leads to preference objects and to collections.
 * Each collection pairs Count with a default indexer that returns items as dynamic. The enum has
 * no zero member, so default(idSpecialCharacters) names no constant.
 */
namespace InDesign {
    
    
    /// <summary>
    /// Supported values of the idSpecialCharacters enumeration.
    /// </summary>
    /// <remarks>
    /// The InDesign type library represents the idSpecialCharacters enumeration as a set of integer constants. You can use
    /// the constants below as a convenience in your code as an alternative to manipulating the raw constant values.
    /// </remarks>
    public enum idSpecialCharacters {
        
        /// <remarks/>
        idAutoPageNumber = 1396797550,
        
        /// <remarks/>
        idNextPageNumber = 1397649518,
        
        /// <remarks/>
        idPreviousPageNumber = 1397780590,
        
        /// <remarks/>
        idSectionMarker = 1400073805,
        
        /// <remarks/>
        idBulletCharacter = 1396862068,
        
        /// <remarks/>
        idCopyrightSymbol = 1396929140,
        
        /// <remarks/>
        idDegreeSymbol = 1396991858,
        
        /// <remarks/>
        idEllipsisCharacter = 1397518451,
        
        /// <remarks/>
        idForcedLineBreak = 1397124194,
        
        /// <remarks/>
        idParagraphSymbol = 1397776754,
        
        /// <remarks/>
        idRegisteredTrademark = 1397904493,
        
        /// <remarks/>
        idSectionSymbol = 1400073811,
        
        /// <remarks/>
        idTrademarkSymbol = 1398041963,
        
        /// <remarks/>
        idRightIndentTab = 1397909876,
        
        /// <remarks/>
        idIndentHereTab = 1397319796,
        
        /// <remarks/>
        idEmDash = 1397058884,
        
        /// <remarks/>
        idEnDash = 1397059140,
        
        /// <remarks/>
        idDiscretionaryHyphen = 1396983920,
        
        /// <remarks/>
        idNonbreakingHyphen = 1397645928,
        
        /// <remarks/>
        idEndNestedStyle = 1396855379,
        
        /// <remarks/>
        idDoubleLeftQuote = 1396984945,
        
        /// <remarks/>
        idDoubleRightQuote = 1396986481,
        
        /// <remarks/>
        idSingleLeftQuote = 1397967985,
        
        /// <remarks/>
        idSingleRightQuote = 1397969521,
        
        /// <remarks/>
        idEmSpace = 1397058899,
        
        /// <remarks/>
        idEnSpace = 1397059155,
        
        /// <remarks/>
        idFlushSpace = 1397124179,
        
        /// <remarks/>
        idHairSpace = 1397256787,
        
        /// <remarks/>
        idNonbreakingSpace = 1397645907,
        
        /// <remarks/>
        idThinSpace = 1398042195,
        
        /// <remarks/>
        idFigureSpace = 1397122899,
        
        /// <remarks/>
        idPunctuationSpace = 1397780051,
        
        /// <remarks/>
        idColumnBreak = 1396927554,
        
        /// <remarks/>
        idFrameBreak = 1397125698,
        
        /// <remarks/>
        idPageBreak = 1397778242,
        
        /// <remarks/>
        idOddPageBreak = 1397715010,
        
        /// <remarks/>
        idEvenPageBreak = 1397059650,
        
        /// <remarks/>
        idFootnoteSymbol = 1399221837,
        
        /// <remarks/>
        idLeftToRightEmbedding = 1399616101,
        
        /// <remarks/>
        idRightToLeftEmbedding = 1400007781,
        
        /// <remarks/>
        idPopDirectionalFormatting = 1399874662,
        
        /// <remarks/>
        idLeftToRightOverride = 1399616111,
        
        /// <remarks/>
        idRightToLeftOverride = 1400007791,
        
        /// <remarks/>
        idDottedCircle = 1399092323,
        
        /// <remarks/>
        idZeroWidthJoiner = 1400534890,
        
        /// <remarks/>
        idTextVariable = 1397781622,
        
        /// <remarks/>
        idSingleStraightQuote = 1397969777,
        
        /// <remarks/>
        idDoubleStraightQuote = 1396986737,
        
        /// <remarks/>
        idDiscretionaryLineBreak = 1397777484,
        
        /// <remarks/>
        idZeroWidthNonjoiner = 1397780074,
        
        /// <remarks/>
        idThirdSpace = 1398040659,
        
        /// <remarks/>
        idQuarterSpace = 1397847379,
        
        /// <remarks/>
        idSixthSpace = 1397975379,
        
        /// <remarks/>
        idFixedWidthNonbreakingSpace = 1399746146,
        
        /// <remarks/>
        idHebrewMaqaf = 1397252717,
        
        /// <remarks/>
        idHebrewGeresh = 1397253989,
        
        /// <remarks/>
        idHebrewGershayim = 1397254003,
        
        /// <remarks/>
        idArabicKashida = 1396798059,
        
        /// <remarks/>
        idArabicComma = 1396798051,
        
        /// <remarks/>
        idArabicSemicolon = 1396798307,
        
        /// <remarks/>
        idArabicQuestionMark = 1396797805,
        
        /// <remarks/>
        idLeftToRightMark = 1399616109,
        
        /// <remarks/>
        idRightToLeftMark = 1400007789,
        
        /// <remarks/>
        idHebrewSofPasuk = 1397252723,
    }
}
namespace InDesignServer {
    
    
    /// <summary>
    /// A rectangular portion of a table consisting of one or more merged cells
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("2AEDEE08-3B9C-43A1-8D17-E51098755F02")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public interface Cell {
        
        /// <summary>
        /// Read-only and typed int, so no dynamic conversion is needed. Because no setter is
        /// declared, assigning RowSpan does not compile.
        /// </summary>
        int RowSpan {
            // The runtime passes this dispatch id to Invoke instead of looking the property up by
            // name. Renaming the C# property therefore keeps working as long as the id is
            // unchanged.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1381199982)]
            get;
        }
        
        /// <summary>
        /// RowSpan and ColumnSpan together describe the rectangle the cell covers. For example,
        /// RowSpan 2 and ColumnSpan 3 give 2 × 3 = 6 grid positions under one cell.
        /// </summary>
        int ColumnSpan {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1129541742)]
            get;
        }
        
        /// <summary>
        /// Marshaled as a VARIANT and typed dynamic, so a read yields whatever the server packed
        /// into it. Using the value in arithmetic is bound at run time, and a type mismatch
        /// surfaces as a RuntimeBinderException rather than a compile error.
        /// </summary>
        dynamic Width {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(2003072872)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            // The setter reuses the getter's dispatch id; the two differ only in being a
            // property-put rather than a property-get invoke. Any managed value compiles here, and
            // only the server decides whether it is acceptable.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(2003072872)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Read-write like Width and equally untyped, so the compiler cannot check what kind of
        /// value is stored or returned.
        /// </summary>
        dynamic FillColor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1718379372)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            // A null assigned here is sent as an empty VARIANT. How that is treated is decided by
            // the server, not by this declaration.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1718379372)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Typed with an enum rather than dynamic, so reads come back as idVerticalJustification.
        /// An integer from the server that matches no named member still converts, and it appears
        /// as a bare number.
        /// </summary>
        idVerticalJustification VerticalJustification {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1447715180)]
            get;
            
            // Any value of the enum type compiles, including an integer cast to it that has no
            // name. Its range is checked only on the server side.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1447715180)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// First of four edge pairs (left, top, right, bottom), each a stroke weight plus a stroke
        /// type. Setting every border of one cell takes four weight writes and four type writes,
        /// eight dispatch calls in all.
        /// </summary>
        dynamic LeftEdgeStrokeWeight {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1279421559)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            // Each assignment is its own dispatch call. Through this interface, a sequence of edge
            // changes is not applied as one unit.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1279421559)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Typed dynamic rather than as a string or enum, so the compiler gives no help choosing a
        /// valid stroke type; an unsuitable value fails only when the call runs.
        /// </summary>
        dynamic LeftEdgeStrokeType {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1279421555)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            // Shares the getter's id. When copying a getter/setter pair to add another edge,
            // change both ids together, or the property would read one server value and write
            // another.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1279421555)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Same shape as the left edge with its own dispatch id; only the id tells the server which
        /// edge is meant.
        /// </summary>
        dynamic TopEdgeStrokeWeight {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1413639287)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            // A write here affects only the top edge's weight; the other edges need their own
            // writes.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1413639287)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Top-edge counterpart of LeftEdgeStrokeType, read and written through the same id.
        /// </summary>
        dynamic TopEdgeStrokeType {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1413639283)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1413639283)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Right-edge weight. The getter and the setter below must keep the same id.
        /// </summary>
        dynamic RightEdgeStrokeWeight {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1380084855)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1380084855)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Right-edge stroke type; dynamic for the same reason as the left edge.
        /// </summary>
        dynamic RightEdgeStrokeType {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1380084851)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1380084851)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Bottom-edge weight, last of the four weight properties.
        /// </summary>
        dynamic BottomEdgeStrokeWeight {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1111649399)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1111649399)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Bottom-edge stroke type, closing the edge pairs; its getter and setter share one id like
        /// the rest.
        /// </summary>
        dynamic BottomEdgeStrokeType {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1111649395)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1111649395)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
    }
    
    /// <summary>
    /// A collection of all the Cells in the processing scope
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("32123964-F287-47F8-A447-F291E6C4E2C8")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface Cells : System.Collections.IEnumerable {
        
        /// <summary>
        /// Uses the same dispatch id as Count on Characters, Groups and Lines. Every access is a
        /// fresh dispatch call, so when looping, read it once into a local rather than on every
        /// iteration.
        /// </summary>
        int Count {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1668183141)]
            get;
        }
        
        /// <summary>
        /// The index is an object sent as a VARIANT, so an int and a string both compile; which
        /// kinds the server accepts, and where numbering starts, is up to the server. Dispatch id 0
        /// makes this the default member. The item arrives as an IDispatch pointer typed dynamic,
        /// and members called on it are bound by name at run time, not by the ids in this file.
        /// </summary>
        dynamic this[[System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index] {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
    }
    
    /// <summary>
    /// A single character of text
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("EE964064-06C6-11D2-AAC9-00C04FA349C7")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface Character {
        
        /// <summary>
        /// Reading returns the server's VARIANT as dynamic, so treating the result as a string
        /// needs a type check or a conversion first.
        /// </summary>
        dynamic Contents {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1885564532)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            // Writing sends a property-put with the getter's id. A value the server does not
            // accept is noticed only when the call runs.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1885564532)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
    }
    
    /// <summary>
    /// A style that can be applied to a character range
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("496F0BE5-7834-11D2-AAF0-00C04FA37726")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public interface CharacterStyle {
        
        /// <summary>
        /// Dispatch id 0 is the COM default-value id and matches the DefaultMember attribute on the
        /// interface. A late-bound read of the style's value without a member name therefore
        /// reaches Name.
        /// </summary>
        string Name {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            
            // Strings cross as BSTR in both directions, and a null string is sent as a null BSTR;
            // what the server makes of that is up to the server.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
    }
    
    /// <summary>
    /// A collection of all the Characters in the processing scope
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("EE964076-06C6-11D2-AAC9-00C04FA349C7")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface Characters : System.Collections.IEnumerable {
        
        /// <summary>
        /// Same id and behavior as Cells.Count; every access is a new call, so cache it while
        /// iterating.
        /// </summary>
        int Count {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1668183141)]
            get;
        }
        
        /// <summary>
        /// Default indexer with the same marshaling as Cells. The result is bound late by name, so
        /// typos in members called on it compile and fail at run time.
        /// </summary>
        dynamic this[[System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index] {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
        
        /// <summary>
        /// A method, not a property: a no-argument dispatch invoke whose IDispatch result is handed
        /// back as dynamic. What happens on an empty collection is decided by the server, so check
        /// Count first to avoid depending on that.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [System.Runtime.InteropServices.DispIdAttribute(1718186611)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        dynamic FirstItem();
        
        /// <summary>
        /// Mirror of FirstItem at the other end. When Count is 1, both calls refer to the same
        /// single character.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [System.Runtime.InteropServices.DispIdAttribute(1818325876)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        dynamic LastItem();
    }
    
    /// <summary>
    /// A document, giving access to its preferences, XML structure, pages
    /// and spreads.
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("1A5E8DB4-3443-11D1-803C-0060B03C02E4")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public interface Document {
        
        /// <summary>
        /// The document preferences
        /// </summary>
        /// <remarks/>
        DocumentPreference DocumentPreferences {
            // Marshaled as Interface, so the returned pointer is wrapped and cast to
            // DocumentPreference. The runtime asks the COM object for that interface's GUID, and
            // an object lacking it makes the cast fail with InvalidCastException.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1684238448)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Typed return, so no dynamic binding is involved. For example,
        /// doc.GuidePreferences.GuidesLocked = true issues one get on this property and then one
        /// put on the returned object.
        /// </summary>
        GuidePreference GuidePreferences {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1734635632)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Read-only typed access, like the other preference getters. The document itself exposes
        /// no setter for any preference object.
        /// </summary>
        ViewPreference ViewPreferences {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1987539056)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// FullName, Name and FilePath are all read-only here, so none of them can be changed
        /// through this interface. The BSTR results arrive as ordinary managed strings.
        /// </summary>
        string FullName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1718509933)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Dispatch id 0 together with the DefaultMember attribute make Name the document's default
        /// member. A late-bound read of the document's value yields this string.
        /// </summary>
        string Name {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Typed string here, while Link.FilePath uses the same dispatch id but is typed dynamic.
        /// Code shared between the two must convert the link's value explicitly.
        /// </summary>
        string FilePath {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1885434984)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Declared bool with no MarshalAs, so the dispatch layer converts the server's VARIANT
        /// boolean into a managed bool.
        /// </summary>
        bool Saved {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1769174628)]
            get;
        }
        
        /// <summary>
        /// Typed dynamic with no shape declared. The value's structure is whatever the server
        /// returns, and indexing into it is bound at run time.
        /// </summary>
        dynamic ZeroPoint {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(2053468783)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            // The value written is sent as a VARIANT without any client-side check, so a shape the
            // server rejects is discovered only at the call.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(2053468783)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// The property and its type share the name XMLElements. C# resolves the name to the type
        /// where a type is expected and to the property on member access, so both uses compile
        /// inside this interface.
        /// </summary>
        XMLElements XMLElements {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1935166796)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Same name pattern as XMLElements, with a typed interface return cast through its GUID.
        /// </summary>
        XMLTags XMLTags {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1952936792)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Returns the Pages interface typed. A cast failure here would surface as
        /// InvalidCastException rather than a binder error.
        /// </summary>
        Pages Pages {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1885431667)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Typed like Pages and reached with one dispatch get per access.
        /// </summary>
        Spreads Spreads {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1886545011)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
    
    /// <summary>
    /// The page size of a document
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("EE964063-06C6-11D2-AAC9-00C04FA349C7")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface DocumentPreference {
        
        /// <summary>
        /// Height and width are separate properties, so changing the page size takes two
        /// assignments.
        /// </summary>
        dynamic PageHeight {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1885890420)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            // For example, going from 600 × 800 to 800 × 600 by setting height first leaves 600 ×
            // 600 after the first call, as far as this interface shows. The order of the two
            // writes therefore decides the intermediate size.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1885890420)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Counterpart to PageHeight with its own id. Reading it gives a dynamic value to convert
        /// before doing arithmetic.
        /// </summary>
        dynamic PageWidth {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1886872692)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            // Written with a property-put on the same id as the getter; its acceptance is decided
            // by the server.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1886872692)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
    }
    
    /// <summary>
    /// A font available in the font list
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("758A3D29-A294-4E59-AFE8-05F8F4E0F130")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public interface Font {
        
        /// <summary>
        /// The font family name for this font
        /// </summary>
        /// <remarks/>
        string FontFamily {
            // No setter is declared, so the family cannot be changed through a Font object.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1715888493)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Read separately from FontFamily, so identifying a face needs two calls. Like FontFamily
        /// it is read-only here, which makes Font entirely read-only through this interface.
        /// </summary>
        string FontStyleName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1716745337)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
    }
    
    /// <summary>
    /// A collection of all the Groups in the processing scope
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("EE964062-06C6-11D2-AAC9-00C04FA349C7")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface Groups : System.Collections.IEnumerable {
        
        /// <summary>
        /// Same dispatch id and per-call cost as the other collections' Count.
        /// </summary>
        int Count {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1668183141)]
            get;
        }
        
        /// <summary>
        /// Same default-indexer contract as Cells: a VARIANT index goes in and a dynamic IDispatch
        /// item comes out, and further calls on the item are bound by name.
        /// </summary>
        dynamic this[[System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index] {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
    }
    
    /// <summary>
    /// Defines the behavior for a Guide
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("EE964069-06C6-11D2-AAC9-00C04FA349C7")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface GuidePreference {
        
        /// <summary>
        /// Whether guides are locked
        /// </summary>
        /// <remarks/>
        bool GuidesLocked {
            // Typed bool rather than dynamic, so reads need no conversion.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1734634603)]
            get;
            
            // The setter shares the getter's id; each assignment is one property-put call on the
            // preference object.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1734634603)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }
    
    /// <summary>
    /// A collection of all the Lines in the processing scope
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("EE96406A-06C6-11D2-AAC9-00C04FA349C7")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface Lines : System.Collections.IEnumerable {
        
        /// <summary>
        /// Same id and behavior as the other Count properties; cache it while iterating.
        /// </summary>
        int Count {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1668183141)]
            get;
        }
        
        /// <summary>
        /// Same marshaling as the other indexers. Items come back untyped, so casting to a specific
        /// interface is the caller's job.
        /// </summary>
        dynamic this[[System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index] {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
    }
    
    /// <summary>
    /// A linked resource
    /// </summary>
    /// <remarks/>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("77617589-D3DE-11D1-AAA6-00C04FA349C7")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Reflection.DefaultMemberAttribute("Name")]
    public interface Link {
        
        /// <summary>
        /// The name of the linked resource
        /// </summary>
        /// <remarks/>
        string Name {
            // Dispatch id 0 matches the DefaultMember attribute, making Name the link's default
            // member. It is read-only here.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// The file path of the linked resource
        /// </summary>
        /// <remarks/>
        dynamic FilePath {
            // Read-only and typed dynamic despite sharing its id with the string-typed
            // Document.FilePath, so callers must convert the value before using it as a string.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(1885434984)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
        }
    }
}
