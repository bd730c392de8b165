/*
 * Binds a native barcode-recognition library through platform invoke and keeps the managed state
 * needed to drive it. mtCreateBarcodeInstance returns an IntPtr, every other mt import takes such
 * an IntPtr as its first argument, and mtDestroyBarcodeInstance takes one back. So option, scan
 * and result calls need a pointer obtained from the creator and must come before it is destroyed.
 * Options are native get/set pairs, scans take a file name, a DIB, a bitmap handle or raw pixel
 * data, and per-result queries take a short index. Text goes in as byte arrays and comes out as
 * raw pointers, so encoding and decoding happen on the managed side.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace BarcodeScanning
{
	/// <summary>
	/// LayoutKind.Auto lets the runtime reorder these fields, so the object as a whole cannot be
	/// marshaled to native code as a fixed-layout block. Only individual values, byte buffers and
	/// handles cross the boundary. CharSet on this attribute would matter only for string fields
	/// marshaled as part of the type.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	internal class BarcodeScanner : IDisposable
	{
		/// <summary>
		/// Option values such as this one live only in managed memory; nothing stored in a field
		/// reaches the native instance until a native setter is called with it. The native length
		/// setters take a short, so an int here passes unchanged only within -32768..32767. An
		/// unchecked cast of 40000 would arrive as 40000 - 65536 = -25536.
		/// </summary>
		internal int MinLengthValue;

		/// <summary>
		/// Same short-range rule as MinLengthValue when handed to the native length setter.
		/// </summary>
		internal int MaxLengthValue;

		/// <summary>
		/// The native page setter and getter exchange a short, while mtGetBarStringPage returns an
		/// int, so a page value must fit the short range before it can be set.
		/// </summary>
		internal int PageNumber;

		/// <summary>
		/// Symbology switches like this one are plain bools. The native flag imports declare bool,
		/// which the runtime marshals as a 4-byte Win32 BOOL where 0 is false and any nonzero value
		/// reads as true.
		/// </summary>
		internal bool ReadCode39Flag;

		internal bool ReadEan13Flag;

		/// <summary>
		/// Int copy of a value whose native getter and setter use short, so the short range
		/// applies.
		/// </summary>
		internal int RotationValue;

		internal bool ReadUpcaFlag;

		internal int QuietZoneSize;

		/// <summary>
		/// Int copy of a short-valued native option; keep it within the short range.
		/// </summary>
		internal int NoiseReductionLevel;

		internal int ColorThreshold;

		internal bool ReadCode128Flag;

		internal bool ReadCodabarFlag;

		internal bool ReadPdf417Flag;

		internal bool ReadQrCodeFlag;

		internal bool ReadDataMatrixFlag;

		internal bool ReadDatabarFlag;

		internal bool ReadCode93Flag;

		internal bool ReadCode25Flag;

		internal bool ShowCheckDigitFlag;

		internal bool MultipleReadFlag;

		internal bool DespeckleFlag;

		internal bool MedianFilterFlag;

		internal bool PatchCodesFlag;

		internal bool OverSamplingFlag;

		internal bool ReadEan8Flag;

		internal int MinSeparation;

		internal bool AllowDuplicatesFlag;

		/// <summary>
		/// Both occurrence counts map to short-valued native imports, so each must fit
		/// -32768..32767.
		/// </summary>
		internal int MinOccurrence;

		internal int PrefOccurrence;

		/// <summary>
		/// The line-jump imports, including the skew variant, take a short, so the same range limit
		/// holds for this field and SkewLineJumpValue.
		/// </summary>
		internal int LineJumpValue;

		internal int SkewTolerance;

		internal bool ExtendedCode39Flag;

		internal bool ErrorCorrectionFlag;

		internal bool NumericReadFlag;

		internal bool Code39ChecksumFlag;

		/// <summary>
		/// Kept as a managed string, while the native key setter takes a byte array. The text
		/// therefore has to be encoded into bytes, with whatever terminator the native side
		/// expects, before it is passed.
		/// </summary>
		internal string LicenseKey;

		internal string LastBarString;

		internal int ResolutionValue;

		internal int DatabarOptionsValue;

		internal bool Code25ChecksumFlag;

		internal bool ReadMicroPdf417Flag;

		/// <summary>
		/// Managed path text; the native split-path setter takes a byte array, so the path must be
		/// encoded before the call.
		/// </summary>
		internal string TifSplitPath;

		/// <summary>
		/// The PDF DPI and bits-per-pixel imports both use short, so these ints must fit that
		/// range.
		/// </summary>
		internal int PdfDpiValue;

		internal int PdfBppValue;

		/// <summary>
		/// Settings text; mtLoadXMLSettings receives it as a byte array together with a separate
		/// bool for its silent argument.
		/// </summary>
		internal string XmlSettingsText;

		internal int EncodingValue;

		internal int GammaCorrectionValue;

		internal int SkewLineJumpValue;

		internal bool ImageOnlyFlag;

		internal bool Interleaved25Flag;

		internal int ColorProcessingLevel;

		internal bool UseImageFlag;

		internal string BarStringValue;

		internal bool ReadShortCode128Flag;

		internal bool ConvertUpceToEan13Flag;

		internal bool ReadCode39StartStopFlag;

		internal bool ReadUpceFlag;

		internal int MinSpaceBarWidth;

		internal int ShortCode128MinLength;

		internal int TifSplitMode;

		/// <summary>
		/// Int holder for a status value; the native scan imports return short and the file/XML
		/// imports return int, so a short result widens here without loss.
		/// </summary>
		internal int ReturnCodeValue;

		/// <summary>
		/// Same IntPtr type that mtCreateBarcodeInstance returns and the instance-taking imports
		/// expect first. It is IntPtr.Zero by default until assigned.
		/// </summary>
		private IntPtr instanceHandle;

		/// <summary>
		/// Array of raw pointers of the kind mtGetBarString returns, one slot per result index. The
		/// runtime does not free the memory they point to.
		/// </summary>
		private IntPtr[] barStringHandles;

		/// <summary>
		/// Parallel array for pointers of the kind mtGetBarStringType returns. Keeping it the same
		/// length as barStringHandles lets one index address both.
		/// </summary>
		private IntPtr[] barTypeHandles;

		/// <summary>
		/// Flag of the standard dispose pattern, letting a second Dispose call see that resources
		/// were already released.
		/// </summary>
		private bool disposed;

		private string libraryPath;

		/// <summary>
		/// Module handle of the kind LoadLibrary returns and FreeLibrary takes; IntPtr.Zero means
		/// no module handle is held.
		/// </summary>
		private IntPtr libraryHandle;

		/// <summary>
		/// Readonly, so it can be assigned only in a constructor or field initializer.
		/// Encoding.GetBytes adds no terminating zero byte, so a buffer for a native call that
		/// reads up to a terminator needs one appended.
		/// </summary>
		private readonly UTF8Encoding utf8;

		private bool libraryLoaded;

		/// <summary>
		/// Each library import names its entry point explicitly and sets CharSet.Unicode without
		/// ExactSpelling. The runtime therefore first looks for the name with a W suffix and falls
		/// back to the exact name. CharSet does not change the byte[], IntPtr, short, bool or
		/// double parameters used here.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtCreateBarcodeInstance", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtCreateBarcodeInstance();

		/// <summary>
		/// Takes the pointer obtained from mtCreateBarcodeInstance. After this call, that pointer
		/// must not be passed to any other import.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtDestroyBarcodeInstance", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtDestroyBarcodeInstance(IntPtr instance);

		/// <summary>
		/// Getter/setter pairs like this exchange a 16-bit short. The setter also returns a short,
		/// which the declaration alone does not define.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtGetBitmapResolution", CharSet = CharSet.Unicode)]
		private static extern short mtGetBitmapResolution(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetBitmapResolution", CharSet = CharSet.Unicode)]
		private static extern short mtSetBitmapResolution(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetDebugTraceFile", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtGetDebugTraceFile(IntPtr instance);

		/// <summary>
		/// A byte[] marshaled as LPArray is pinned for the call and passed as a pointer to its
		/// first element, with no length. The native side must find the end by itself, such as by a
		/// terminating zero.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtSetDebugTraceFile", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtSetDebugTraceFile(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetLicenseKey", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtSetLicenseKey(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] value);

		/// <summary>
		/// String-valued getters return IntPtr instead of string. With a string return type the
		/// marshaler would free the native buffer with CoTaskMemFree, whereas IntPtr leaves
		/// ownership with the library. The caller then copies the text out and decodes it.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtGetLicenseKey", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtGetLicenseKey(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetLineJumpA", CharSet = CharSet.Unicode)]
		private static extern short mtGetLineJumpA(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetLineJumpA", CharSet = CharSet.Unicode)]
		private static extern short mtSetLineJumpA(IntPtr instance, short value);

		/// <summary>
		/// Ratio options use double, passed and returned by value in both directions.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtGetLowerRatio", CharSet = CharSet.Unicode)]
		private static extern double mtGetLowerRatio(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetLowerRatio", CharSet = CharSet.Unicode)]
		private static extern double mtSetLowerRatio(IntPtr instance, double value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetMinOccurrence", CharSet = CharSet.Unicode)]
		private static extern short mtGetMinOccurrence(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetMinOccurrence", CharSet = CharSet.Unicode)]
		private static extern short mtSetMinOccurrence(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetMultipleRead", CharSet = CharSet.Unicode)]
		private static extern bool mtGetMultipleRead(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetMultipleRead", CharSet = CharSet.Unicode)]
		private static extern bool mtSetMultipleRead(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetNoiseReduction", CharSet = CharSet.Unicode)]
		private static extern short mtGetNoiseReduction(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetNoiseReduction", CharSet = CharSet.Unicode)]
		private static extern short mtSetNoiseReduction(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetPageNo", CharSet = CharSet.Unicode)]
		private static extern short mtGetPageNo(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetPageNo", CharSet = CharSet.Unicode)]
		private static extern short mtSetPageNo(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetPrefOccurrence", CharSet = CharSet.Unicode)]
		private static extern short mtGetPrefOccurrence(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetPrefOccurrence", CharSet = CharSet.Unicode)]
		private static extern short mtSetPrefOccurrence(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetQuietZoneSize", CharSet = CharSet.Unicode)]
		private static extern short mtGetQuietZoneSize(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetQuietZoneSize", CharSet = CharSet.Unicode)]
		private static extern short mtSetQuietZoneSize(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetRotation", CharSet = CharSet.Unicode)]
		private static extern short mtGetRotation(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetRotation", CharSet = CharSet.Unicode)]
		private static extern short mtSetRotation(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetUpperRatio", CharSet = CharSet.Unicode)]
		private static extern double mtGetUpperRatio(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetUpperRatio", CharSet = CharSet.Unicode)]
		private static extern double mtSetUpperRatio(IntPtr instance, double value);

		/// <summary>
		/// Per-result accessors take a short index, so only indexes up to 32767 can be expressed.
		/// An int index must be range-checked rather than cast, because (short)40000 becomes
		/// -25536.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtGetBarString", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtGetBarString(IntPtr instance, short index);

		/// <summary>
		/// Scans a file whose name arrives as bytes and returns a short status. The name must
		/// already be encoded in the form the native side reads.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtScanBarCode", CharSet = CharSet.Unicode)]
		private static extern short mtScanBarCode(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] fileName);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetPDFTool", CharSet = CharSet.Unicode)]
		private static extern short mtSetPDFTool(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetPDFTool", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtGetPDFTool(IntPtr instance);

		/// <summary>
		/// Takes a pointer to a device-independent bitmap in memory. The pointer is passed as-is,
		/// and the memory stays owned by whoever allocated it.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtScanBarCodeFromDIB", CharSet = CharSet.Unicode)]
		private static extern short mtScanBarCodeFromDIB(IntPtr instance, IntPtr dib);

		/// <summary>
		/// Takes a GDI bitmap handle rather than a managed Bitmap object; a System.Drawing.Bitmap
		/// has to be converted to such a handle first.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtScanBarCodeFromBitmap", CharSet = CharSet.Unicode)]
		private static extern short mtScanBarCodeFromBitmap(IntPtr instance, IntPtr bitmapHandle);

		[DllImport("softekbarcode.dll", EntryPoint = "mtScanBarCodeFromBitmapA", CharSet = CharSet.Unicode)]
		private static extern short mtScanBarCodeFromBitmapA(IntPtr instance, int param1, int param2, int param3, int param4, int param5, int param6, IntPtr data);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadCode39", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadCode39(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadCode39", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadCode39(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadEAN13", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadEAN13(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadEAN13", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadEAN13(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadEAN8", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadEAN8(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadEAN8", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadEAN8(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadUPCA", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadUPCA(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadUPCA", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadUPCA(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadUPCE", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadUPCE(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadUPCE", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadUPCE(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetShowCheckDigit", CharSet = CharSet.Unicode)]
		private static extern bool mtGetShowCheckDigit(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetShowCheckDigit", CharSet = CharSet.Unicode)]
		private static extern bool mtSetShowCheckDigit(IntPtr instance, bool value);

		/// <summary>
		/// Returns a raw pointer per result index, with the same ownership and decoding rules as
		/// the other IntPtr-returning getters.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtGetBarStringType", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtGetBarStringType(IntPtr instance, short index);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadCode128", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadCode128(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadCode128", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadCode128(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadShortCode128", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadShortCode128(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadShortCode128", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadShortCode128(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetCode39NeedStartStop", CharSet = CharSet.Unicode)]
		private static extern bool mtGetCode39NeedStartStop(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetCode39NeedStartStop", CharSet = CharSet.Unicode)]
		private static extern bool mtSetCode39NeedStartStop(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetColorThreshold", CharSet = CharSet.Unicode)]
		private static extern short mtGetColorThreshold(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetColorThreshold", CharSet = CharSet.Unicode)]
		private static extern short mtSetColorThreshold(IntPtr instance, short value);

		/// <summary>
		/// The per-result page and the four per-result int values that follow all use the same
		/// short index as mtGetBarString.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtGetBarStringPage", CharSet = CharSet.Unicode)]
		private static extern int mtGetBarStringPage(IntPtr instance, short index);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetBarStringTlx", CharSet = CharSet.Unicode)]
		private static extern int mtGetBarStringTlx(IntPtr instance, short index);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetBarStringTly", CharSet = CharSet.Unicode)]
		private static extern int mtGetBarStringTly(IntPtr instance, short index);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetBarStringBrx", CharSet = CharSet.Unicode)]
		private static extern int mtGetBarStringBrx(IntPtr instance, short index);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetBarStringBry", CharSet = CharSet.Unicode)]
		private static extern int mtGetBarStringBry(IntPtr instance, short index);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadCode25", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadCode25(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadCode25", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadCode25(IntPtr instance, bool value);

		/// <summary>
		/// Takes four separate edges and a short mode rather than a struct. A
		/// System.Drawing.Rectangle must be unpacked: its Right is X + Width and its Bottom is Y +
		/// Height, so X=10, Y=20, Width=100, Height=50 gives right 110 and bottom 70.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtSetScanRectA", CharSet = CharSet.Unicode)]
		private static extern bool mtSetScanRectA(IntPtr instance, int left, int top, int right, int bottom, short mappingMode);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadPatchCodes", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadPatchCodes(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadPatchCodes", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadPatchCodes(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetUseOverSampling", CharSet = CharSet.Unicode)]
		private static extern bool mtGetUseOverSampling(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetUseOverSampling", CharSet = CharSet.Unicode)]
		private static extern bool mtSetUseOverSampling(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetScanDirection", CharSet = CharSet.Unicode)]
		private static extern short mtGetScanDirection(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetScanDirection", CharSet = CharSet.Unicode)]
		private static extern short mtSetScanDirection(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetMinLength", CharSet = CharSet.Unicode)]
		private static extern short mtGetMinLength(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetMinLength", CharSet = CharSet.Unicode)]
		private static extern short mtSetMinLength(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetShortCode128MinLength", CharSet = CharSet.Unicode)]
		private static extern short mtGetShortCode128MinLength(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetShortCode128MinLength", CharSet = CharSet.Unicode)]
		private static extern short mtSetShortCode128MinLength(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetMaxLength", CharSet = CharSet.Unicode)]
		private static extern short mtGetMaxLength(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetMaxLength", CharSet = CharSet.Unicode)]
		private static extern short mtSetMaxLength(IntPtr instance, short value);

		/// <summary>
		/// The split path and split values are set from byte arrays and read back as raw pointers,
		/// the same pattern as the other string options.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtSetTifSplitPath", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtSetTifSplitPath(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetTifSplitPath", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtGetTifSplitPath(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetTifSplitValues", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtSetTifSplitValues(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetTifSplitValues", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtGetTifSplitValues(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetTifSplitMode", CharSet = CharSet.Unicode)]
		private static extern short mtGetTifSplitMode(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetTifSplitMode", CharSet = CharSet.Unicode)]
		private static extern short mtSetTifSplitMode(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadCodabar", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadCodabar(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadCodabar", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadCodabar(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetBarStringDirection", CharSet = CharSet.Unicode)]
		private static extern short mtGetBarStringDirection(IntPtr instance, short index);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetConvertUPCEToEAN13", CharSet = CharSet.Unicode)]
		private static extern bool mtGetConvertUPCEToEAN13(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetConvertUPCEToEAN13", CharSet = CharSet.Unicode)]
		private static extern bool mtSetConvertUPCEToEAN13(IntPtr instance, bool value);

		/// <summary>
		/// Same byte-array file-name convention as mtScanBarCode, with a short result.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtScanBarCodeFromBitmapDump", CharSet = CharSet.Unicode)]
		private static extern short mtScanBarCodeFromBitmapDump(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] fileName);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetSkewTolerance", CharSet = CharSet.Unicode)]
		private static extern short mtGetSkewTolerance(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetSkewTolerance", CharSet = CharSet.Unicode)]
		private static extern short mtSetSkewTolerance(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadCode25ni", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadCode25ni(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadCode25ni", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadCode25ni(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetPhotometric", CharSet = CharSet.Unicode)]
		private static extern bool mtSetPhotometric(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetPhotometric", CharSet = CharSet.Unicode)]
		private static extern bool mtGetPhotometric(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetAllowDuplicateValues", CharSet = CharSet.Unicode)]
		private static extern bool mtSetAllowDuplicateValues(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetAllowDuplicateValues", CharSet = CharSet.Unicode)]
		private static extern bool mtGetAllowDuplicateValues(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetDespeckle", CharSet = CharSet.Unicode)]
		private static extern bool mtSetDespeckle(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetDespeckle", CharSet = CharSet.Unicode)]
		private static extern bool mtGetDespeckle(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetMinSeparation", CharSet = CharSet.Unicode)]
		private static extern short mtGetMinSeparation(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetMinSeparation", CharSet = CharSet.Unicode)]
		private static extern short mtSetMinSeparation(IntPtr instance, short value);

		/// <summary>
		/// Returns a short per result index, read with the same index range limit as the other
		/// per-result calls.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtGetBarCodeConfidence", CharSet = CharSet.Unicode)]
		private static extern short mtGetBarCodeConfidence(IntPtr instance, short index);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetExtendedCode39", CharSet = CharSet.Unicode)]
		private static extern bool mtSetExtendedCode39(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetExtendedCode39", CharSet = CharSet.Unicode)]
		private static extern bool mtGetExtendedCode39(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetCode39Checksum", CharSet = CharSet.Unicode)]
		private static extern bool mtSetCode39Checksum(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetCode39Checksum", CharSet = CharSet.Unicode)]
		private static extern bool mtGetCode39Checksum(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetErrorCorrection", CharSet = CharSet.Unicode)]
		private static extern bool mtSetErrorCorrection(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetErrorCorrection", CharSet = CharSet.Unicode)]
		private static extern bool mtGetErrorCorrection(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadNumeric", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadNumeric(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadNumeric", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadNumeric(IntPtr instance);

		/// <summary>
		/// Pattern text goes in as bytes and comes back as a raw pointer, with ownership kept by
		/// the library.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtSetPattern", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtSetPattern(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetPattern", CharSet = CharSet.Unicode)]
		private static extern IntPtr mtGetPattern(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetPdfBpp", CharSet = CharSet.Unicode)]
		private static extern short mtSetPdfBpp(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetPdfBpp", CharSet = CharSet.Unicode)]
		private static extern short mtGetPdfBpp(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetPdfDpi", CharSet = CharSet.Unicode)]
		private static extern short mtSetPdfDpi(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetPdfDpi", CharSet = CharSet.Unicode)]
		private static extern short mtGetPdfDpi(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetMinSpaceBarWidth", CharSet = CharSet.Unicode)]
		private static extern short mtSetMinSpaceBarWidth(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetMinSpaceBarWidth", CharSet = CharSet.Unicode)]
		private static extern short mtGetMinSpaceBarWidth(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadPDF417", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadPDF417(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadPDF417", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadPDF417(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadMicroPDF417", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadMicroPDF417(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadMicroPDF417", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadMicroPDF417(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetMedianFilter", CharSet = CharSet.Unicode)]
		private static extern bool mtGetMedianFilter(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetMedianFilter", CharSet = CharSet.Unicode)]
		private static extern bool mtSetMedianFilter(IntPtr instance, bool value);

		/// <summary>
		/// The file and XML entry points here return int rather than short, unlike the scan calls.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtSaveResults", CharSet = CharSet.Unicode)]
		private static extern int mtSaveResults(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] fileName);

		[DllImport("softekbarcode.dll", EntryPoint = "mtLoadXMLSettings", CharSet = CharSet.Unicode)]
		private static extern int mtLoadXMLSettings(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] settings, bool silent);

		[DllImport("softekbarcode.dll", EntryPoint = "mtExportXMLSettings", CharSet = CharSet.Unicode)]
		private static extern int mtExportXMLSettings(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] fileName);

		/// <summary>
		/// Takes separate input and output file names as two byte arrays plus a bool for silent
		/// operation; each buffer must be encoded and terminated independently.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtProcessXML", CharSet = CharSet.Unicode)]
		private static extern int mtProcessXML(IntPtr instance, [MarshalAs(UnmanagedType.LPArray)] byte[] inputFile, [MarshalAs(UnmanagedType.LPArray)] byte[] outputFile, bool silent);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetCode25Checksum", CharSet = CharSet.Unicode)]
		private static extern bool mtGetCode25Checksum(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetCode25Checksum", CharSet = CharSet.Unicode)]
		private static extern bool mtSetCode25Checksum(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetEncoding", CharSet = CharSet.Unicode)]
		private static extern short mtSetEncoding(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetEncoding", CharSet = CharSet.Unicode)]
		private static extern short mtGetEncoding(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetGammaCorrection", CharSet = CharSet.Unicode)]
		private static extern short mtSetGammaCorrection(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetGammaCorrection", CharSet = CharSet.Unicode)]
		private static extern short mtGetGammaCorrection(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetSkewLineJump", CharSet = CharSet.Unicode)]
		private static extern short mtSetSkewLineJump(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetSkewLineJump", CharSet = CharSet.Unicode)]
		private static extern short mtGetSkewLineJump(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadDataMatrix", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadDataMatrix(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadDataMatrix", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadDataMatrix(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadQRCode", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadQRCode(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadQRCode", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadQRCode(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadDatabar", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadDatabar(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadDatabar", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadDatabar(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetColorProcessingLevel", CharSet = CharSet.Unicode)]
		private static extern short mtGetColorProcessingLevel(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetColorProcessingLevel", CharSet = CharSet.Unicode)]
		private static extern short mtSetColorProcessingLevel(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetDatabarOptions", CharSet = CharSet.Unicode)]
		private static extern short mtGetDatabarOptions(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetDatabarOptions", CharSet = CharSet.Unicode)]
		private static extern short mtSetDatabarOptions(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetPdfImageOnly", CharSet = CharSet.Unicode)]
		private static extern bool mtGetPdfImageOnly(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetPdfImageOnly", CharSet = CharSet.Unicode)]
		private static extern bool mtSetPdfImageOnly(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetReadCode93", CharSet = CharSet.Unicode)]
		private static extern bool mtGetReadCode93(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetReadCode93", CharSet = CharSet.Unicode)]
		private static extern bool mtSetReadCode93(IntPtr instance, bool value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetPdfImageExtractOptions", CharSet = CharSet.Unicode)]
		private static extern short mtGetPdfImageExtractOptions(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetPdfImageExtractOptions", CharSet = CharSet.Unicode)]
		private static extern short mtSetPdfImageExtractOptions(IntPtr instance, short value);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetPdfImageRasterOptions", CharSet = CharSet.Unicode)]
		private static extern short mtGetPdfImageRasterOptions(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtSetPdfImageRasterOptions", CharSet = CharSet.Unicode)]
		private static extern short mtSetPdfImageRasterOptions(IntPtr instance, short value);

		/// <summary>
		/// One of only two library imports that take no instance argument, so it can be called
		/// before any instance exists.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "getFunctionalityLevel", CharSet = CharSet.Unicode)]
		private static extern int GetFunctionalityLevel();

		/// <summary>
		/// None of these imports set SetLastError, so Marshal.GetLastWin32Error does not reflect
		/// their failures. The library's own status is read through this call and its Windows-error
		/// companion instead, passing the same instance pointer.
		/// </summary>
		[DllImport("softekbarcode.dll", EntryPoint = "mtGetLastError", CharSet = CharSet.Unicode)]
		private static extern int mtGetLastError(IntPtr instance);

		[DllImport("softekbarcode.dll", EntryPoint = "mtGetLastWinError", CharSet = CharSet.Unicode)]
		private static extern int mtGetLastWinError(IntPtr instance);

		/// <summary>
		/// Releases a GDI object such as an HBITMAP. A handle created by Bitmap.GetHbitmap belongs
		/// to the caller and stays allocated until it is passed here.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "DeleteObject", CharSet = CharSet.Unicode)]
		private static extern bool DeleteObject(IntPtr handle);

		/// <summary>
		/// With CharSet.Unicode the runtime binds LoadLibraryW, which reads the buffer as a
		/// zero-terminated UTF-16 path, so the byte array must be in that form. It returns
		/// IntPtr.Zero on failure. A module already loaded under the same file name is reused by
		/// later lookups of that name.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Unicode)]
		private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPArray)] byte[] fileName);

		/// <summary>
		/// Decrements the loaded module's reference count. Any native instance created from that
		/// module should be destroyed first, because freeing the module can unmap the code that
		/// instance depends on.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "FreeLibrary", CharSet = CharSet.Unicode)]
		private static extern bool FreeLibrary(IntPtr module);

		/// <summary>
		/// NoInlining is applied to every method below. It stops the JIT from folding a method into
		/// its callers, so each keeps its own stack frame and appears in stack traces.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal BarcodeScanner(string dllPath)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal BarcodeScanner()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Initialize(string dllPath)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReleaseResources()
		{
		}

		/// <summary>
		/// Public IDisposable entry of the standard dispose pattern; the protected virtual overload
		/// carries the release logic.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
		}

		/// <summary>
		/// In the standard pattern, disposing is true on an explicit Dispose call, when managed
		/// members may still be used. It is false on a finalizer path, where only native handles
		/// should be released. Being virtual lets a subclass add its own cleanup and chain to this
		/// one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Its byte[] result matches the LPArray byte[] parameters that the string-taking imports
		/// expect.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte[] EncodeString(string value)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int GetBarcodeCount()
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int GetPageCount()
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int FindBarcodeIndex(string value)
		{
			return 0;
		}

		/// <summary>
		/// Takes an int index while the native per-result imports take short, so only values within
		/// the short range can be forwarded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal string GetBarString(int index)
		{
			return null;
		}

		/// <summary>
		/// Returning bytes instead of a string leaves the choice of decoding to the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal byte[] GetBarStringBytes(int index)
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal string GetBarStringValue(int index)
		{
			return null;
		}

		/// <summary>
		/// System.Drawing.Rectangle stores a size, not edges; converting it for the edge-based
		/// native scan-rectangle import uses Right and Bottom as described there.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int SetScanRegion(Rectangle region)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int SetScanRegionLevel(Rectangle region, int level)
		{
			return 0;
		}

		/// <summary>
		/// The int page argument must fit the short range of the native page setter.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int SetPageIndex(int page)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int SetScanMode(int mode)
		{
			return 0;
		}

		/// <summary>
		/// A managed GDI+ Bitmap cannot be passed to native code directly. The native scan imports
		/// accept a bitmap handle, a DIB pointer or raw pixel data, so one of those has to be
		/// produced first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int ScanBitmap(Bitmap bitmap)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int ScanDib(IntPtr dib)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int ScanBitmapHandle(IntPtr bitmapHandle)
		{
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool ConvertFile(string inputPath, string outputPath)
		{
			return true;
		}

		/// <summary>
		/// Mirrors mtProcessXML's three arguments: input name, output name and the silent flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool ProcessXmlFile(string inputPath, string outputPath, bool silent)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool LoadXmlSettings(string settings)
		{
			return true;
		}

		/// <summary>
		/// Returns bool, while the native save import returns int.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool SaveResultsFile(string path)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool ExportXmlSettings(string path)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool ApplyPattern(string pattern, bool enabled)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteSettings()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReadSettings()
		{
		}
	}
}
