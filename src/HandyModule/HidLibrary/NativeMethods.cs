/*
 * Declares the Windows interop used to find, open and talk to HID devices. SetupAPI calls build a
 * device information set for an interface class GUID and walk its devices and interfaces to reach
 * a device path and its properties. CreateFile turns that path into a handle, and the HidD_ and
 * HidP_ calls use the handle to read attributes, capabilities, strings and reports. Reads and
 * writes go through overlapped kernel32 I/O. The only shared state is DevicePropertyKey, which the
 * static constructor sets once. A handful of entry points into two vendor libraries sit alongside.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace HandyModule.HidLibrary
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	public static class NativeMethods
	{
		
		/// <summary>
		/// Size must be set to Marshal.SizeOf of this struct before SetupDiEnumDeviceInterfaces
		/// fills it, or the call fails.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct DeviceInterfaceData
		{
			internal int Size;

			internal Guid InterfaceClassGuid;

			internal int Flags;

			internal IntPtr Reserved;
		}

		/// <summary>
		/// Names a device property by format GUID plus property id, the pair
		/// SetupDiGetDeviceProperty takes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct DEVPROPKEY
		{
			public Guid fmtid;

			public uint pid;
		}

		/// <summary>
		/// The field order must match the native HIDP_CAPS exactly. The 17 reserved shorts keep the
		/// count fields at their native offsets. The report byte lengths include the leading
		/// report-ID byte.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct HidpCaps
		{
			internal short Usage;

			internal short UsagePage;

			internal short InputReportByteLength;

			internal short OutputReportByteLength;

			internal short FeatureReportByteLength;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
			internal short[] Reserved;

			internal short NumberLinkCollectionNodes;

			internal short NumberInputButtonCaps;

			internal short NumberInputValueCaps;

			internal short NumberInputDataIndices;

			internal short NumberOutputButtonCaps;

			internal short NumberOutputValueCaps;

			internal short NumberOutputDataIndices;

			internal short NumberFeatureButtonCaps;

			internal short NumberFeatureValueCaps;

			internal short NumberFeatureDataIndices;
		}

		/// <summary>
		/// Length holds the struct size. The bool marshals as a 4-byte Win32 BOOL.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct SecurityAttributes
		{
			public int Length;

			public IntPtr SecurityDescriptor;

			public bool InheritHandle;
		}

		/// <summary>
		/// Size must be set to Marshal.SizeOf of this struct before SetupDiEnumDeviceInfo fills it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct SP_DEVINFO_DATA
		{
			internal int Size;

			internal Guid ClassGuid;

			internal int DevInst;

			internal IntPtr Reserved;
		}

		/// <summary>
		/// Size must be set before HidD_GetAttributes fills VendorId, ProductId and VersionNumber.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct HidAttributes
		{
			internal int Size;

			internal ushort VendorId;

			internal ushort ProductId;

			internal short VersionNumber;
		}

		/// <summary>
		/// Size must hold the size of the native fixed header, which is 8 in a 64-bit process, not
		/// the marshalled size of this struct. DevicePath keeps at most 255 characters plus the
		/// terminator.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct DeviceInterfaceDetailData
		{
			internal int Size;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			internal string DevicePath;
		}

		/// <summary>
		/// Passed by ref into SetupDiGetDeviceProperty. Being a static field, it is handed over in
		/// place.
		/// </summary>
		internal static DEVPROPKEY DevicePropertyKey;

		/// <summary>
		/// Passing IntPtr.Zero for overlapped cancels all pending I/O on the handle, whichever
		/// thread issued it.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
		internal static extern bool CancelIoEx(IntPtr fileHandle, IntPtr overlapped);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
		internal static extern bool CloseHandle(IntPtr handle);

		/// <summary>
		/// manualReset and initialState are Win32 BOOLs given as ints, where 0 is false. The
		/// returned event is what an overlapped read or write signals.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr CreateEvent(ref SecurityAttributes eventAttributes, int manualReset, int initialState, string name);

		/// <summary>
		/// Failure returns INVALID_HANDLE_VALUE (-1), not zero. Overlapped ReadFile and WriteFile
		/// only work if flagsAndAttributes requested overlapped I/O.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern IntPtr CreateFile(string fileName, uint desiredAccess, int shareMode, ref SecurityAttributes securityAttributes, int creationDisposition, int flagsAndAttributes, IntPtr templateFile);

		/// <summary>
		/// On an overlapped handle a pending read returns false with ERROR_IO_PENDING. The buffer
		/// and overlapped struct must stay valid until WaitForSingleObject or GetOverlappedResult
		/// reports completion.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern bool ReadFile(IntPtr fileHandle, IntPtr buffer, uint numberOfBytesToRead, out uint numberOfBytesRead, [In] ref NativeOverlapped overlapped);

		/// <summary>
		/// Returns 0 when the handle is signalled and 258 (WAIT_TIMEOUT) when the timeout runs out
		/// first.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		internal static extern uint WaitForSingleObject(IntPtr handle, int milliseconds);

		/// <summary>
		/// With wait false it returns at once, failing with ERROR_IO_INCOMPLETE while the operation
		/// is still running.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern bool GetOverlappedResult(IntPtr fileHandle, [In] ref NativeOverlapped overlapped, out uint numberOfBytesTransferred, bool wait);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		internal static extern bool WriteFile(IntPtr fileHandle, byte[] buffer, uint numberOfBytesToWrite, out uint numberOfBytesWritten, [In] ref NativeOverlapped overlapped);

		/// <summary>
		/// Calling with a null buffer and size 0 reports the needed byte count in requiredSize. A
		/// second call then uses a buffer of that size.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Unicode)]
		public unsafe static extern bool SetupDiGetDeviceRegistryProperty(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, int propertyVal, ref int propertyRegDataType, void* propertyBuffer, int propertyBufferSize, ref int requiredSize);

		/// <summary>
		/// flags must be 0. The same size-probing pattern applies as for
		/// SetupDiGetDeviceRegistryProperty.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public unsafe static extern bool SetupDiGetDeviceProperty(IntPtr deviceInfo, ref SP_DEVINFO_DATA deviceInfoData, ref DEVPROPKEY propkey, ref uint propertyDataType, void* propertyBuffer, int propertyBufferSize, ref int requiredSize, uint flags);

		/// <summary>
		/// Returns false once memberIndex passes the last device, which ends an enumeration loop
		/// counting up from 0.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Unicode)]
		internal static extern bool SetupDiEnumDeviceInfo(IntPtr deviceInfoSet, int memberIndex, ref SP_DEVINFO_DATA deviceInfoData);

		/// <summary>
		/// Frees a set from SetupDiGetClassDevs. It is needed once per set, after all enumeration
		/// of that set is done.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Unicode)]
		internal static extern int SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

		[DllImport("setupapi.dll", CharSet = CharSet.Unicode)]
		internal static extern bool SetupDiEnumDeviceInterfaces(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, ref Guid interfaceClassGuid, int memberIndex, ref DeviceInterfaceData deviceInterfaceData);

		/// <summary>
		/// Failure returns INVALID_HANDLE_VALUE rather than zero.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, string enumerator, IntPtr parentWindow, int flags);

		/// <summary>
		/// Call with IntPtr.Zero and size 0 first to learn the required size in requiredSize, then
		/// fill the struct with the overload below.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Unicode)]
		internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet, ref DeviceInterfaceData deviceInterfaceData, IntPtr deviceInterfaceDetailData, int deviceInterfaceDetailDataSize, ref int requiredSize, IntPtr deviceInfoData);

		/// <summary>
		/// deviceInterfaceDetailDataSize is the requiredSize the probing overload reported, capped
		/// by this struct's fixed size.
		/// </summary>
		[DllImport("setupapi.dll", CharSet = CharSet.Unicode)]
		internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet, ref DeviceInterfaceData deviceInterfaceData, ref DeviceInterfaceDetailData deviceInterfaceDetailData, int deviceInterfaceDetailDataSize, ref int requiredSize, IntPtr deviceInfoData);

		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern bool HidD_GetAttributes(IntPtr hidDeviceObject, ref HidAttributes attributes);

		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern bool HidD_GetFeature(IntPtr hidDeviceObject, byte[] reportBuffer, int reportBufferLength);

		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern bool HidD_GetInputReport(IntPtr hidDeviceObject, byte[] reportBuffer, int reportBufferLength);

		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern void HidD_GetHidGuid(ref Guid hidGuid);

		/// <summary>
		/// The pointer returned here is what HidP_GetCaps reads. It must be released with
		/// HidD_FreePreparsedData afterwards.
		/// </summary>
		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern bool HidD_GetPreparsedData(IntPtr hidDeviceObject, ref IntPtr preparsedData);

		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern bool HidD_FreePreparsedData(IntPtr preparsedData);

		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern bool HidD_SetFeature(IntPtr hidDeviceObject, byte[] reportBuffer, int reportBufferLength);

		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern bool HidD_SetOutputReport(IntPtr hidDeviceObject, byte[] reportBuffer, int reportBufferLength);

		/// <summary>
		/// Returns an NTSTATUS, where success is HIDP_STATUS_SUCCESS (0x00110000), not zero.
		/// </summary>
		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern int HidP_GetCaps(IntPtr preparsedData, ref HidpCaps capabilities);

		/// <summary>
		/// Writes a null-terminated UTF-16 string and bufferLength is in bytes: a 254-byte buffer
		/// holds 126 characters plus the terminator.
		/// </summary>
		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern bool HidD_GetProductString(IntPtr hidDeviceObject, byte[] buffer, int bufferLength);

		/// <summary>
		/// Uses the same null-terminated UTF-16, byte-length buffer convention as
		/// HidD_GetProductString.
		/// </summary>
		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern bool HidD_GetManufacturerString(IntPtr hidDeviceObject, byte[] buffer, int bufferLength);

		[DllImport("hid.dll", CharSet = CharSet.Unicode)]
		internal static extern bool HidD_GetSerialNumberString(IntPtr hidDeviceObject, byte[] buffer, int bufferLength);

		/// <summary>
		/// A ref byte marshals as a pointer, so passing ref array[0] hands the native side the
		/// start of a pinned array. No length travels with it.
		/// </summary>
		[DllImport("NetUMIDE.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		public static extern void Decrypt(ref byte buffer, byte key);

		/// <summary>
		/// Uses the default Winapi calling convention, unlike the Cdecl import above.
		/// </summary>
		[DllImport("SonixCamera.dll", CharSet = CharSet.Unicode)]
		public static extern int SonixCam_Init(IntPtr intPtr);

		[DllImport("SonixCamera.dll", CharSet = CharSet.Unicode)]
		public static extern int SonixCam_UnInit();

		/// <summary>
		/// data must be at least length bytes, since the native side writes into the managed array.
		/// </summary>
		[DllImport("SonixCamera.dll", CharSet = CharSet.Unicode)]
		public static extern int SonixCam_AsicRegisterRead(ushort addr, byte[] data, int length);

		/// <summary>
		/// bNormalExport marshals as a 4-byte BOOL.
		/// </summary>
		[DllImport("SonixCamera.dll", CharSet = CharSet.Unicode)]
		public static extern int SonixCam_GetFwVersion(byte[] data, int length, bool bNormalExport = true);

		[DllImport("SonixCamera.dll", CharSet = CharSet.Unicode)]
		public static extern int SonixCam_GetVidPid(byte[] data, int length);

		/// <summary>
		/// Runs once, before any member of the class is first used, so DevicePropertyKey is ready
		/// before any property query.
		/// </summary>
		static NativeMethods()
		{
			DevicePropertyKey = new DEVPROPKEY
			{
				fmtid = new Guid(1410045054u, 35648, 17852, 168, 162, 106, 11, 137, 76, 189, 162),
				pid = 4u
			};
		}
	}
}
