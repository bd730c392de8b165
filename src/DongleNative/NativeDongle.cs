/*
 * Declares P/Invoke bindings to the native dongle library for enumeration, open and close, PINs,
 * on-device files and executables, shared memory and data areas, clock and deadline, TDES, SM4,
 * RSA, ECC, SM2 and hashing, random and seed generation, mother/son initialization and update
 * packets. Every entry returns a uint status code that the caller must check, because a failing
 * status raises no exception. The handle that Open writes into h is the value every later entry
 * takes, so Open comes before any other handle call and Close ends the session. Byte arrays are
 * pinned and passed as bare pointers, so the native side sees only their start and relies on the
 * length arguments or on buffers the caller has already sized.
 */
using System.Runtime.InteropServices;
using Structs = DongleNativeTypes.Structs;

namespace DongleNative
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	internal class NativeDongle
	{
		/// <summary>
		/// The relative library path is resolved on the first call to an entry, not when this class
		/// loads: a missing file raises DllNotFoundException and a missing export raises
		/// EntryPointNotFoundException at that call. Enum fills info through ref and returns the
		/// device count through out.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_Enum", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_Enum(ref Structs.DongleEnumInfo info, out long count);

		/// <summary>
		/// h is passed by ref so the native side can write the opened handle back; index selects
		/// one of the devices Enum counted.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_Open", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_Open(ref long h, int index);

		/// <summary>
		/// Close takes h by value; after it returns, the same handle should not be passed to any
		/// other entry.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_Close", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_Close(long h);

		/// <summary>
		/// pin is a raw byte array with no length argument, so it must hold exactly the bytes the
		/// native side expects; the remaining retry count comes back through out.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_VerifyPIN", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_VerifyPIN(long h, uint pinType, byte[] pin, out int retryCount);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_CreateFile", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_CreateFile(long h, uint fileType, ushort fileId, long fileIdInfo);

		/// <summary>
		/// offset is a 16-bit short, so offsets above 32767 cannot be expressed; length is the
		/// number of bytes of buffer to write and must not exceed buffer.Length, because only a
		/// pointer crosses.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_WriteFile", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_WriteFile(long h, uint fileType, ushort fileId, short offset, byte[] buffer, int length);

		/// <summary>
		/// buffer is pinned, so the bytes the native side writes land directly in the caller's
		/// array, which must be at least length bytes long.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_ReadFile", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_ReadFile(long h, short fileId, short offset, byte[] buffer, int length);

		/// <summary>
		/// num is passed by ref and travels in both directions. Struct arrays marshal In by
		/// default, so entries written into fileList come back only when DongleFileInfo is
		/// blittable and the array is pinned.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_ListFile", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_ListFile(long h, uint type, Structs.DongleFileInfo[] fileList, ref int num);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_DeleteFile", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_DeleteFile(long h, uint fileType, short fileId);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_DownloadExeFile", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_DownloadExeFile(long h, Structs.DongleExeFile[] file, int fileLen);

		/// <summary>
		/// len is a 16-bit short, so at most 32767 bytes of buff can be described; executed comes
		/// back through ref.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_RunExeFile", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_RunExeFile(long h, short fileid, byte[] buff, short len, ref int executed);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_WriteShareMemory", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_WriteShareMemory(long h, byte[] data, int len);

		/// <summary>
		/// Unlike the write, the read passes no length, so the caller must size data for whatever
		/// the native side writes.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_ReadShareMemory", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_ReadShareMemory(long h, byte[] data);

		/// <summary>
		/// offset and len are 32-bit here, unlike the 16-bit offsets of the file calls.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_WriteData", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_WriteData(long h, int offset, byte[] data, int len);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_ReadData", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_ReadData(long h, int offset, byte[] data, int len);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_LEDControl", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_LEDControl(long h, uint mode);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_SwitchProtocol", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_SwitchProtocol(long h, uint protocol);

		/// <summary>
		/// timestamp is filled through ref as an unsigned 32-bit value, so it ranges from 0 to
		/// 4294967295.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_GetUTCTime", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_GetUTCTime(long h, ref uint timestamp);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_SetDeadline", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_SetDeadline(long h, uint timestamp);

		/// <summary>
		/// Only seedLen is given, so random and key must be allocated by the caller large enough
		/// for what the native side writes.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_GenUniqueKey", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_GenUniqueKey(long h, int seedLen, byte[] seed, byte[] random, byte[] key);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_ResetState", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_ResetState(long h);

		/// <summary>
		/// retry goes in by value here, while VerifyPIN returns its retry count through out.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_ChangePIN", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_ChangePIN(long h, uint pinType, byte[] oldPIN, byte[] newPIN, int retry);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_RFS", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_RFS(long h);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_SetUserID", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_SetUserID(long h, uint userid);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_ResetUserPIN", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_ResetUserPIN(long h, byte[] newPIN);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_RsaGenPubPriKey", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_RsaGenPubPriKey(long h, ushort fid, ref Structs.EccKeyPair pubKey, ref Structs.DongleUpdateKey priKey);

		/// <summary>
		/// outLen is ref and carries a length both ways; out_buff must be allocated before the
		/// call.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_RsaPri", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_RsaPri(long h, ushort fid, uint mode, byte[] in_buff, uint inLen, byte[] out_buff, ref uint outLen);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_RsaPub", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_RsaPub(long h, uint mode, ref Structs.EccKeyPair pubKey, byte[] in_buff, uint inLen, byte[] out_buff, ref uint outLen);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_TDES", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_TDES(long h, ushort fid, uint mode, byte[] in_buff, byte[] out_buff, uint len);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_SM4", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_SM4(long h, ushort fid, uint mode, byte[] in_buff, byte[] out_buff, uint len);

		/// <summary>
		/// hash receives the digest with no length argument, so the caller sizes it for the chosen
		/// hashType.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_HASH", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_HASH(long h, uint hashType, byte[] in_buff, uint len, byte[] hash);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_LimitSeedCount", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_LimitSeedCount(long h, int count);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_Seed", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_Seed(long h, byte[] seed, uint len, byte[] result);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_EccGenPubPriKey", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_EccGenPubPriKey(long h, ushort fid, ref Structs.EccKeyPair pubKey, ref Structs.EccKeyBlob priFileInfo);

		/// <summary>
		/// signature has no length argument either, so it is sized by the caller.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_EccSign", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_EccSign(long h, ushort fid, byte[] in_buff, uint len, byte[] signature);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_EccVerify", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_EccVerify(long h, ref Structs.EccKeyPair pubKey, byte[] in_buff, uint len, byte[] signature);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_SM2GenPubPriKey", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_SM2GenPubPriKey(long h, ushort fid, ref Structs.EccKeyPair pubKey, ref Structs.EccKeyBlob priFileInfo);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_SM2Sign", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_SM2Sign(long h, ushort fid, byte[] in_buff, uint len, byte[] signature);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_SM2Verify", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_SM2Verify(long h, ref Structs.EccKeyPair pubKey, byte[] in_buff, uint len, byte[] signature);

		/// <summary>
		/// random must hold at least length bytes, since the native side receives only its pointer.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_GenRandom", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_GenRandom(long h, long length, byte[] random);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_GenMotherKey", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_GenMotherKey(long h, Structs.MotherKeyEntry[] mother);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_RequestInit", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_RequestInit(long h, byte[] _part1);

		/// <summary>
		/// daughter and _part1 carry no length arguments, while part2Len travels by ref in both
		/// directions.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_GetInitDataFromMother", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_GetInitDataFromMother(long h, byte[] daughter, byte[] _part1, ref long part2Len);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_InitSon", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_InitSon(long h, byte[] part2, long part2Len);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_SetUpdatePriKey", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_SetUpdatePriKey(long h, Structs.DongleUpdateKey[] set);

		/// <summary>
		/// Only pointers cross for appData, triDesKey and encData, so appLen, triDesLen and
		/// encDataLen must match those arrays; descDataLen is passed by ref and travels both ways.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_MakeUpdatePacket", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_MakeUpdatePacket(long h, byte[] appData, int appLen, int mark, ushort alg, int triDesLen, byte[] triDesKey, int encDataLen, Structs.RsaKeyPair[] keyInfo, byte[] encData, ref int descDataLen);

		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_MakeUpdatePacketFromMother", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_MakeUpdatePacketFromMother(long h, byte[] appData, int appLen, int mark, ushort alg, int triDesLen, byte[] triDesKey, int encDataLen, byte[] encData, ref int descDataLen);

		/// <summary>
		/// len must not exceed usbufdata.Length, because only a pointer reaches the native side.
		/// </summary>
		[DllImport("x64/Dongle_d.dll", EntryPoint = "Dongle_Update", CharSet = CharSet.Unicode)]
		internal static extern uint Dongle_Update(long h, byte[] usbufdata, int len);
	}
}
