/*
 * Declares late-bound COM interop types for reaching a server's XML structure, plus the integer
 * constants its scripting interface takes. An XMLElement hands out its child XMLElements
 * collection, which can add an element for a markup tag and index existing children. XMLTags adds,
 * counts and indexes XMLTag objects. Every declared member carries a DispId and each interface is
 * IDispatch-only, so each call is resolved on the server by that number, which must match the
 * server's. The enums hold no logic: their values are passed to the server unchanged as ints.
 */
namespace InDesignServer
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Collections;
    using System.Reflection;

    /// <summary>
    /// Only the members shown are declared; the interop type is matched to the server's interface
    /// by this GUID, so the GUID must not change.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("88E69192-43A2-11D4-BE38-005004B43E1C")]
    public interface XMLElement 
    {
        //
        // All properties:
        //

        // Property XMLAttributes
        XMLAttributes XMLAttributes 
        {
            // Only a getter is declared, so the property is read-only from .NET. The result is
            // marshalled as a COM interface pointer rather than a VARIANT.
            [DispId(1635021656)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get;
        }

        // Property XMLElements
        XMLElements XMLElements 
        {
            // Each read is a call into the server, so a loop over children can keep the returned
            // collection instead of reading the property again each time.
            [DispId(1935166796)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get;
        }
    }

    /// <summary>
    /// Inheriting IEnumerable lets callers walk children with foreach, with the enumeration
    /// supplied by the server. Add takes the markup tag as a VARIANT, and its XMLContent argument
    /// is marked optional, so callers may leave it out.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("02D7A301-43A3-11D4-BE38-005004B43E1C")]
    public interface XMLElements : IEnumerable 
    {
        // Methods:
        [DispId(1668441452)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        XMLElement Add([In, MarshalAs(UnmanagedType.Struct)] object MarkupTag, [In, Optional, MarshalAs(UnmanagedType.Struct)] object XMLContent);
        /// <summary>
        /// Index is passed as a VARIANT, so a position or any other key the server accepts can be
        /// given. The result is dynamic, so member names used on it are only checked at run time,
        /// and a misspelt name fails then rather than at compile time.
        /// </summary>
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
        {
            // DispId 0 is the IDispatch default member, which is what lets the server treat this
            // getter as the collection's indexer.
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get;
        }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("1DAF831A-ABD6-4DE7-8ADF-A93FC2319046")]
    [DefaultMember("Name")]
    public interface XMLTag 
    {
        // Property TagColor
        dynamic TagColor 
        {
            // The getter and setter share one DispId because IDispatch tells a get from a put by
            // the invoke kind, so both attributes must carry the same number.
            [DispId(1481917298)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get;
            // The new value is sent as a VARIANT, so its type is checked by the server when the
            // call runs, not by the compiler.
            [DispId(1481917298)]
            [param: In, MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set;
        }
    }

    /// <summary>
    /// Shaped like XMLElements: enumerable, indexed through DispId 0, and with an Add that uses the
    /// same DispId as XMLElements.Add. Here both Add arguments are optional, so a call may give
    /// neither a name nor a colour.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("1794DA80-BF48-48CD-BB4A-97AD338D6014")]
    public interface XMLTags : IEnumerable 
    {
        // Methods:
        [DispId(1668441452)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        XMLTag Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object TagColor);
        // Properties:
        int Count
        {
            // Declared as a plain int with no MarshalAs, so the server's value is read as a 32-bit
            // integer.
            [DispId(1668183141)]
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get;
        }
        /// <summary>
        /// Together with Count, this indexer allows a counted loop as an alternative to foreach,
        /// with each lookup being a separate call into the server.
        /// </summary>
        dynamic this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get;
        }
    }

    /// <summary>
    /// The enum values are passed to the server as plain ints and must match its numbers exactly.
    /// </summary>
    public enum idJustification : int
    {

        /// <summary>
        /// idCenterAlign has the same value, 1667591796, as idVerticalJustification.idCenterAlign,
        /// so one int means centred in both settings.
        /// </summary>
        idLeftAlign = 1818584692,
        idCenterAlign = 1667591796,
        idRightAlign = 1919379572,
        idLeftJustified = 1818915700,
        idRightJustified = 1919578996,
        idCenterJustified = 1667920756,
        idFullyJustified = 1718971500,
        idToBindingSide = 1630691955,
        idAwayFromBindingSide = 1633772147,
    }

    /// <summary>
    /// Every name this enum shares with idSpecialCharacters has the same value in both. For
    /// example, idAutoPageNumber is 1396797550 in each, so an int read back from the server does
    /// not show by its value alone which enum it belongs to.
    /// </summary>
    public enum idNestedStyleDelimiters : int
    {
        idSentence = 1380541555,
        idAnyWord = 1380541559,
        idAnyCharacter = 1380541539,
        idLetters = 1380541548,
        idDigits = 1380541540,
        idTabs = 1380541556,
        idInlineGraphic = 1380541545,
        idDropcap = 1380541507,
        idForcedLineBreak = 1397124194,
        idEndNestedStyle = 1396855379,
        idIndentHereTab = 1397319796,
        idEmSpace = 1397058899,
        idEnSpace = 1397059155,
        idNonbreakingSpace = 1397645907,
        idAutoPageNumber = 1396797550,
        idSectionMarker = 1400073805,
        idRepeat = 1380545132,
    }

    /// <summary>
    /// Casting an int from the server to this enum does not check it. A value not listed here still
    /// converts and then prints as its number instead of a name.
    /// </summary>
    public enum idSpecialCharacters : int
    {
        idAutoPageNumber = 1396797550,
        idNextPageNumber = 1397649518,
        idPreviousPageNumber = 1397780590,
        idSectionMarker = 1400073805,
        idBulletCharacter = 1396862068,
        idCopyrightSymbol = 1396929140,
        idDegreeSymbol = 1396991858,
        idEllipsisCharacter = 1397518451,
        idForcedLineBreak = 1397124194,
        idParagraphSymbol = 1397776754,
        idRegisteredTrademark = 1397904493,
        idSectionSymbol = 1400073811,
        idTrademarkSymbol = 1398041963,
        idRightIndentTab = 1397909876,
        idIndentHereTab = 1397319796,
        idEmDash = 1397058884,
        idEnDash = 1397059140,
        idDiscretionaryHyphen = 1396983920,
        idNonbreakingHyphen = 1397645928,
        idEndNestedStyle = 1396855379,
        idDoubleLeftQuote = 1396984945,
        idDoubleRightQuote = 1396986481,
        idSingleLeftQuote = 1397967985,
        idSingleRightQuote = 1397969521,
        idEmSpace = 1397058899,
        idEnSpace = 1397059155,
        idFlushSpace = 1397124179,
        idHairSpace = 1397256787,
        idNonbreakingSpace = 1397645907,
        idThinSpace = 1398042195,
        idFigureSpace = 1397122899,
        idPunctuationSpace = 1397780051,
        idColumnBreak = 1396927554,
        idFrameBreak = 1397125698,
        idPageBreak = 1397778242,
        idOddPageBreak = 1397715010,
        idEvenPageBreak = 1397059650,
        idFootnoteSymbol = 1399221837,
        idLeftToRightEmbedding = 1399616101,
        idRightToLeftEmbedding = 1400007781,
        idPopDirectionalFormatting = 1399874662,
        idLeftToRightOverride = 1399616111,
        idRightToLeftOverride = 1400007791,
        idDottedCircle = 1399092323,
        idZeroWidthJoiner = 1400534890,
        idTextVariable = 1397781622,
        idSingleStraightQuote = 1397969777,
        idDoubleStraightQuote = 1396986737,
        idDiscretionaryLineBreak = 1397777484,
        idZeroWidthNonjoiner = 1397780074,
        idThirdSpace = 1398040659,
        idQuarterSpace = 1397847379,
        idSixthSpace = 1397975379,
        idFixedWidthNonbreakingSpace = 1399746146,
        idHebrewMaqaf = 1397252717,
        idHebrewGeresh = 1397253989,
        idHebrewGershayim = 1397254003,
        idArabicKashida = 1396798059,
        idArabicComma = 1396798051,
        idArabicSemicolon = 1396798307,
        idArabicQuestionMark = 1396797805,
        idLeftToRightMark = 1399616109,
        idRightToLeftMark = 1400007789,
        idHebrewSofPasuk = 1397252723,
    }

    public enum idRulerOrigin : int
    {
        idSpreadOrigin = 1380143983,
        idPageOrigin = 1380143215,
        idSpineOrigin = 1380143984,
    }

    public enum idUIColors : int
    {
        idLightBlue = 1766613612,
        idRed = 1767007588,
        idGreen = 1766290030,
        idBlue = 1765960821,
        idYellow = 1767468151,
        idMagenta = 1766680430,
        idCyan = 1766029678,
        idGray = 1766290041,
        idBlack = 1765960811,
        idOrange = 1766814318,
        idDarkGreen = 1766090610,
        idTeal = 1767138668,
        idTan = 1767137646,
        idBrown = 1765962350,
        idViolet = 1767271540,
        idGold = 1766288484,
        idDarkBlue = 1766089324,
        idPink = 1766878827,
        idLavender = 1766618734,
        idBrickRed = 1765962340,
        idOliveGreen = 1766812790,
        idPeach = 1766876008,
        idBurgundy = 1765962343,
        idGrassGreen = 1766287218,
        idOchre = 1766810482,
        idPurple = 1766879856,
        idLightGray = 1766614898,
        idCharcoal = 1766025324,
        idGridBlue = 1766285932,
        idGridOrange = 1766289266,
        idFiesta = 1766222181,
        idLightOlive = 1766616940,
        idLipstick = 1766615408,
        idCuteTeal = 1766028396,
        idSulphur = 1767077228,
        idGridGreen = 1766286439,
        idWhite = 1767336052,
    }

    /// <summary>
    /// Only idCenterAlign repeats a value from another enum in this file; the other three values
    /// appear nowhere else here.
    /// </summary>
    public enum idVerticalJustification : int
    {
        idTopAlign = 1953460256,
        idCenterAlign = 1667591796,
        idBottomAlign = 1651471469,
        idJustifyAlign = 1785951334,
    }

    public enum idPosition : int
    {
        idNormal = 1852797549,
        idSuperscript = 1936749411,
        idSubscript = 1935831907,
        idOTSuperscript = 1884247155,
        idOTSubscript = 1884247138,
        idOTNumerator = 1884247150,
        idOTDenominator = 1884247140,
    }

    /// <summary>
    /// idNormal equals idPosition.idNormal (1852797549), so the same int serves as the normal
    /// setting for both properties.
    /// </summary>
    public enum idCapitalization : int
    {
        idNormal = 1852797549,
        idSmallCaps = 1936548720,
        idAllCaps = 1634493296,
        idCapToSmallCap = 1664250723,
    }

    /// <summary>
    /// idInches and idInchesDecimal differ by exactly one (2053729891 and 2053729892), so a
    /// mistyped literal would quietly select the other unit. Passing the enum names rather than raw
    /// numbers avoids that.
    /// </summary>
    public enum idMeasurementUnits : int
    {
        idPoints = 2054188905,
        idPicas = 2054187363,
        idInches = 2053729891,
        idInchesDecimal = 2053729892,
        idMillimeters = 2053991795,
        idCentimeters = 2053336435,
        idCiceros = 2053335395,
        idCustom = 1131639917,
        idAgates = 2051106676,
        idU = 2051691808,
        idBai = 2051170665,
        idMils = 2051893612,
        idPixels = 2054187384,
        idQ = 2054255973,
        idHa = 1516790048,
        idAmericanPoints = 1514238068,
    }

    public enum idContentType : int
    {
        idUnassigned = 1970168179,
        idGraphicType = 1735553140,
        idTextType = 1952412773,
    }
}
