using System;
using System.Runtime.InteropServices;
using System.Text;

// The Windows Installer API (msi.dll) as the MSI wrapper calls it; the wrapper held it as
// the native part of its C++/CLI assembly.
internal static partial class Module1
{
    /// <summary>
    /// Every handle these calls return must be passed to MsiCloseHandle once it is no longer used.
    /// </summary>
    [DllImport("msi.dll")]
    internal static extern UInt32 MsiCreateRecord(UInt32 cParams);

    [DllImport("msi.dll")]
    internal static extern UInt32 MsiCloseHandle(UInt32 hAny);

    [DllImport("msi.dll")]
    internal static extern Int32 MsiRecordIsNull(UInt32 hRecord, UInt32 iField);

    [DllImport("msi.dll")]
    internal static extern UInt32 MsiRecordGetFieldCount(UInt32 hRecord);

    /// <summary>
    /// A null field comes back as MSI_NULL_INTEGER (int.MinValue), not as zero.
    /// </summary>
    [DllImport("msi.dll")]
    internal static extern Int32 MsiRecordGetInteger(UInt32 hRecord, UInt32 iField);

    [DllImport("msi.dll")]
    internal static extern UInt32 MsiRecordSetInteger(UInt32 hRecord, UInt32 iField, Int32 iValue);

    /// <summary>
    /// On entry pcchValueBuf holds the buffer's size in characters, null included. On return it
    /// holds the text's length without the null. ERROR_MORE_DATA means the buffer was too small.
    /// </summary>
    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern UInt32 MsiRecordGetStringW(UInt32 hRecord, UInt32 iField, StringBuilder szValueBuf, ref UInt32 pcchValueBuf);

    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern UInt32 MsiRecordSetStringW(UInt32 hRecord, UInt32 iField, String szValue);

    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern UInt32 MsiRecordSetStreamW(UInt32 hRecord, UInt32 iField, String szFilePath);

    [DllImport("msi.dll")]
    internal static extern UInt32 MsiRecordDataSize(UInt32 hRecord, UInt32 iField);

    [DllImport("msi.dll")]
    internal static extern UInt32 MsiRecordReadStream(UInt32 hRecord, UInt32 iField, byte[] szDataBuf, ref UInt32 pcbDataBuf);

    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern UInt32 MsiDatabaseOpenViewW(UInt32 hDatabase, String szQuery, out UInt32 phView);

    /// <summary>
    /// hRecord is 0 when the query has no ? parameters to fill.
    /// </summary>
    [DllImport("msi.dll")]
    internal static extern UInt32 MsiViewExecute(UInt32 hView, UInt32 hRecord);

    /// <summary>
    /// ERROR_NO_MORE_ITEMS marks the end of the rows, not a failure.
    /// </summary>
    [DllImport("msi.dll")]
    internal static extern UInt32 MsiViewFetch(UInt32 hView, out UInt32 phRecord);

    [DllImport("msi.dll")]
    internal static extern UInt32 MsiViewGetColumnInfo(UInt32 hView, Int32 eColumnInfo, out UInt32 phRecord);

    [DllImport("msi.dll")]
    internal static extern UInt32 MsiViewModify(UInt32 hView, tagMSIMODIFY eModifyMode, UInt32 hRecord);

    [DllImport("msi.dll")]
    internal static extern UInt32 MsiDatabaseCommit(UInt32 hDatabase);

    /// <summary>
    /// szTransformFile is a pointer so that null can be passed, which only tests whether the two
    /// databases differ and writes no file. Both reserved values must be 0.
    /// </summary>
    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern unsafe UInt32 MsiDatabaseGenerateTransformW(UInt32 hDatabase, UInt32 hDatabaseReference, char* szTransformFile, Int32 iReserved1, Int32 iReserved2);

    /// <summary>
    /// szPersist is IntPtr because it takes either an output path or one of the MSIDBOPEN_ values
    /// cast to a pointer.
    /// </summary>
    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern UInt32 MsiOpenDatabaseW(String szDatabasePath, IntPtr szPersist, out UInt32 phDatabase);

    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern UInt32 MsiDatabaseApplyTransformW(UInt32 hDatabase, String szTransformFile, Int32 iErrorConditions);

    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern UInt32 MsiCreateTransformSummaryInfoW(UInt32 hDatabase, UInt32 hDatabaseReference, String szTransformFile, Int32 iErrorConditions, Int32 iValidation);

    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern UInt32 MsiGetSummaryInformationW(UInt32 hDatabase, String szDatabasePath, UInt32 uiUpdateCount, out UInt32 phSummaryInfo);

    /// <summary>
    /// puiDataType tells which of piValue, pftValue (a FILETIME as Int64) or szValueBuf holds the
    /// property.
    /// </summary>
    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern UInt32 MsiSummaryInfoGetPropertyW(UInt32 hSummaryInfo, UInt32 uiProperty, out UInt32 puiDataType, out Int32 piValue, out Int64 pftValue, StringBuilder szValueBuf, ref UInt32 pcchValueBuf);

    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern UInt32 MsiSummaryInfoSetPropertyW(UInt32 hSummaryInfo, UInt32 uiProperty, UInt32 uiDataType, Int32 iValue, ref Int64 pftValue, String szValue);

    [DllImport("msi.dll")]
    internal static extern UInt32 MsiSummaryInfoPersist(UInt32 hSummaryInfo);

    [DllImport("kernel32.dll")]
    internal static extern unsafe Int32 FreeLibrary(HINSTANCE__* hLibModule);

    [DllImport("kernel32.dll")]
    internal static extern unsafe Int32 CloseHandle(void* hObject);

    // the marshal context's delete[] of a native string it holds (msclr's NativePointerHolder)
    internal static unsafe void ajw(sbyte* ptr)
    {
        // The pointer must come from the HGlobal allocator; memory from any other allocator cannot
        // be freed here.
        Marshal.FreeHGlobal(new IntPtr(ptr));
    }

    [DllImport("advapi32.dll")]
    internal static extern Int32 IsTextUnicode(UInt32 lpv, Int32 iSize, Int32 lpiResult);
}

// windows.h's HINSTANCE (DECLARE_HANDLE): the module handle the exe unwrapper holds its library under
internal struct HINSTANCE__
{
    internal Int32 unused;
}

// a string as the exe wrapper's resource holds it: the address of its text, then its length in bytes
internal struct StringResource
{
    internal UInt32 text;
    internal UInt32 length;
}

// msi.h's MSIMODIFY: what MsiViewModify does with the record
internal enum tagMSIMODIFY
{
    /// <summary>
    /// The values must stay as msi.h numbers them, since they go to msi.dll unchanged.
    /// </summary>
    MSIMODIFY_SEEK = -1,
    MSIMODIFY_REFRESH = 0,
    MSIMODIFY_INSERT = 1,
    MSIMODIFY_UPDATE = 2,
    MSIMODIFY_ASSIGN = 3,
    MSIMODIFY_REPLACE = 4,
    MSIMODIFY_MERGE = 5,
    MSIMODIFY_DELETE = 6,
    MSIMODIFY_INSERT_TEMPORARY = 7,
    MSIMODIFY_VALIDATE = 8,
    MSIMODIFY_VALIDATE_NEW = 9,
    MSIMODIFY_VALIDATE_FIELD = 10,
    MSIMODIFY_VALIDATE_DELETE = 11
}
