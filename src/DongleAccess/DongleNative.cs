/*
 * Declares P/Invoke bindings to a native library loaded from the x86 folder, one static extern per
 * exported function, each returning a uint status code. DongleEnum is the only entry point without
 * a handle. DongleOpen writes a handle into its ref argument, and every other method takes that
 * handle as its first argument. No managed state is shared. Data moves through caller-owned byte
 * arrays and DongleNativeTypes structs, which the marshaler pins or copies for the duration of
 * each call. Results come back in those arrays or in ref and out parameters.
 */
using System.Runtime.InteropServices;

namespace DongleAccess;

/// <summary>
/// CharSet.Unicode here and on each import governs only string and char marshaling. No signature
/// below passes a string, so byte data crosses the boundary unchanged.
/// </summary>
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
internal class DongleNative {
    /// <summary>
    /// Count is an out long that the native side sets. The native side writes one record per
    /// attached key into the caller's array, which must hold a record for each.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_Enum", CharSet = CharSet.Unicode)]
    internal static extern uint DongleEnum([In, Out] DongleNativeTypes.Structs.DongleEnumInfo[] dongleInfo, out long count);

    /// <summary>
    /// Because handle is ref, the caller's current value is passed in as well, and the native side
    /// overwrites it. Keep the value it leaves for the later calls and for DongleClose.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_Open", CharSet = CharSet.Unicode)]
    internal static extern uint DongleOpen(ref uint handle, int index);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_Close", CharSet = CharSet.Unicode)]
    internal static extern uint DongleClose(uint handle);

    /// <summary>
    /// The PIN goes across as raw bytes, so any text PIN must be encoded to bytes by the caller
    /// first. remainCount is out, so it needs no initial value.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_VerifyPIN", CharSet = CharSet.Unicode)]
    internal static extern uint DongleVerifyPin(uint handle, uint pinFlag, byte[] pin,
        out int remainCount);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_CreateFile", CharSet = CharSet.Unicode)]
    internal static extern uint DongleCreateFile(uint handle, uint fileType, ushort fileId, int fileAttributes);

    /// <summary>
    /// offset is a short, so offsets above 32767 cannot be expressed. length tells the native side
    /// how many bytes to take from buffer, so it must not exceed buffer.Length.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_WriteFile", CharSet = CharSet.Unicode)]
    internal static extern uint DongleWriteFile(uint handle, uint fileType, ushort fileId, short offset,
        byte[] buffer, int length);

    /// <summary>
    /// fileId is a short here but a ushort in the create and write calls. An ID such as 32769
    /// (0x8001) must therefore be passed as (short)-32767, which is the same 16-bit pattern.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_ReadFile", CharSet = CharSet.Unicode)]
    internal static extern uint DongleReadFile(uint handle, short fileId, short offset, byte[] buffer,
        int length);

    /// <summary>
    /// fileList is a single struct passed by reference, so the native side receives a pointer to
    /// it. dataLength is ref: the caller sets it before the call, and the native side may overwrite
    /// it.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_ListFile", CharSet = CharSet.Unicode)]
    internal static extern uint DongleListFile(uint handle, uint fileType, ref DongleNativeTypes.Structs.DongleFileInfo fileList, ref int dataLength);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_DeleteFile", CharSet = CharSet.Unicode)]
    internal static extern uint DongleDeleteFile(uint handle, uint fileType, short fileId);

    /// <summary>
    /// The array has no [Out] attribute. If DongleExeFile is not blittable, the marshaler copies
    /// elements in only, and native changes to them do not reach the managed array. count is passed
    /// separately and should not exceed exeFiles.Length.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_DownloadExeFile", CharSet = CharSet.Unicode)]
    internal static extern uint DongleDownloadExeFile(uint handle, DongleNativeTypes.Structs.DongleExeFile[] exeFiles, int count);

    /// <summary>
    /// length is a short, which caps the buffer size that can be described at 32767 bytes.
    /// mainReturn is ref, so initialize it before the call.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_RunExeFile", CharSet = CharSet.Unicode)]
    internal static extern uint DongleRunExeFile(uint handle, short fileId, byte[] inOutBuffer, short length, ref int mainReturn);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_WriteShareMemory", CharSet = CharSet.Unicode)]
    internal static extern uint DongleWriteShareMemory(uint handle, byte[] data, int length);

    /// <summary>
    /// No length is passed, so data must already be at least as large as whatever the native side
    /// writes into it.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_ReadShareMemory", CharSet = CharSet.Unicode)]
    internal static extern uint DongleReadShareMemory(uint handle, byte[] data);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_WriteData", CharSet = CharSet.Unicode)]
    internal static extern uint DongleWriteData(uint handle, int offset, byte[] data, int length);

    /// <summary>
    /// Byte arrays are blittable, so the marshaler pins them instead of copying. Bytes the native
    /// side writes into data are therefore visible after the call even without [Out].
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_ReadData", CharSet = CharSet.Unicode)]
    internal static extern uint DongleReadData(uint handle, int offset, byte[] data, int length);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_LEDControl", CharSet = CharSet.Unicode)]
    internal static extern uint DongleLedControl(uint handle, uint flag);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_SwitchProtocol", CharSet = CharSet.Unicode)]
    internal static extern uint DongleSwitchProtocol(uint handle, uint protocol);

    /// <summary>
    /// utcTime is ref rather than out, so C# requires it to be assigned before the call, even
    /// though the native side writes the result there.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_GetUTCTime", CharSet = CharSet.Unicode)]
    internal static extern uint DongleGetUtcTime(uint handle, ref uint utcTime);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_SetDeadline", CharSet = CharSet.Unicode)]
    internal static extern uint DongleSetDeadline(uint handle, uint time);

    /// <summary>
    /// Only the seed carries a length. pid and adminPin are passed as bare pointers, so each array
    /// must be at least as large as the native side reads or writes.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_GenUniqueKey", CharSet = CharSet.Unicode)]
    internal static extern uint DongleGenUniqueKey(uint handle, int seedLength, byte[] seed,
        byte[] pid, byte[] adminPin);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_GenRandom", CharSet = CharSet.Unicode)]
    internal static extern uint DongleGenRandom(uint handle, int length, byte[] buffer);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_ResetState", CharSet = CharSet.Unicode)]
    internal static extern uint DongleResetState(uint handle);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_ChangePIN", CharSet = CharSet.Unicode)]
    internal static extern uint DongleChangePin(uint handle, uint pinFlag, byte[] oldPin,
        byte[] newPin, int tryCount);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_RFS", CharSet = CharSet.Unicode)]
    internal static extern uint DongleRfs(uint handle);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_SetUserID", CharSet = CharSet.Unicode)]
    internal static extern uint DongleSetUserId(uint handle, uint userId);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_ResetUserPIN", CharSet = CharSet.Unicode)]
    internal static extern uint DongleResetUserPin(uint handle, byte[] adminPin);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_RsaGenPubPriKey", CharSet = CharSet.Unicode)]
    internal static extern uint DongleRsaGenPubPriKey(uint handle, ushort fileId, ref DongleNativeTypes.Structs.RsaKeyPair publicKey,
        ref DongleNativeTypes.Structs.DongleUpdateKey privateKey);

    /// <summary>
    /// output must be allocated by the caller before the call. outputLength is ref, so the caller's
    /// value goes in and the native side may replace it.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_RsaPri", CharSet = CharSet.Unicode)]
    internal static extern uint DongleRsaPri(uint handle, ushort fileId, uint flag, byte[] input,
        uint inputLength, byte[] output, ref uint outputLength);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_RsaPub", CharSet = CharSet.Unicode)]
    internal static extern uint DongleRsaPub(uint handle, uint flag, ref DongleNativeTypes.Structs.RsaKeyPair publicKey,
        byte[] input, uint inputLength, byte[] output,
        ref uint outputLength);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_TDES", CharSet = CharSet.Unicode)]
    internal static extern uint DongleTdes(uint handle, ushort fileId, uint flag, byte[] input,
        byte[] output, uint length);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_SM4", CharSet = CharSet.Unicode)]
    internal static extern uint DongleSm4(uint handle, ushort fileId, uint flag, byte[] input,
        byte[] output, uint length);

    /// <summary>
    /// digest has no length argument, so size it for the largest digest the chosen flag can
    /// produce.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_HASH", CharSet = CharSet.Unicode)]
    internal static extern uint DongleHash(uint handle, uint flag, byte[] input, uint length,
        byte[] digest);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_LimitSeedCount", CharSet = CharSet.Unicode)]
    internal static extern uint DongleLimitSeedCount(uint handle, int count);

    /// <summary>
    /// result, like digest and signature elsewhere, is filled without a length argument, so the
    /// caller must size it in advance.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_Seed", CharSet = CharSet.Unicode)]
    internal static extern uint DongleSeed(uint handle, byte[] seed, uint length,
        byte[] result);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_EccGenPubPriKey", CharSet = CharSet.Unicode)]
    internal static extern uint DongleEccGenPubPriKey(uint handle, ushort fileId, ref DongleNativeTypes.Structs.EccKeyPair publicKey,
        ref DongleNativeTypes.Structs.EccKeyBlob privateKey);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_EccSign", CharSet = CharSet.Unicode)]
    internal static extern uint DongleEccSign(uint handle, ushort fileId, byte[] hash, uint hashLength,
        byte[] signature);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_EccVerify", CharSet = CharSet.Unicode)]
    internal static extern uint DongleEccVerify(uint handle, ref DongleNativeTypes.Structs.EccKeyPair publicKey,
        byte[] hash, uint hashLength, byte[] signature);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_SM2GenPubPriKey", CharSet = CharSet.Unicode)]
    internal static extern uint DongleSm2GenPubPriKey(uint handle, ushort fileId, ref DongleNativeTypes.Structs.EccKeyPair publicKey,
        ref DongleNativeTypes.Structs.EccKeyBlob privateKey);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_SM2Sign", CharSet = CharSet.Unicode)]
    internal static extern uint DongleSm2Sign(uint handle, ushort fileId, byte[] hash, uint hashLength, byte[] signature);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_SM2Verify", CharSet = CharSet.Unicode)]
    internal static extern uint DongleSm2Verify(uint handle, ref DongleNativeTypes.Structs.EccKeyPair publicKey, byte[] hash, uint hashLength,
        byte[] signature);

    /// <summary>
    /// The array's length is not marshaled, so the native side receives only a pointer to the first
    /// MotherKeyEntry and decides on its own how many entries to read.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_GenMotherKey", CharSet = CharSet.Unicode)]
    internal static extern uint DongleGenMotherKey(uint handle, DongleNativeTypes.Structs.MotherKeyEntry[] motherData);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_RequestInit", CharSet = CharSet.Unicode)]
    internal static extern uint DongleRequestInit(uint handle, byte[] request);

    /// <summary>
    /// request is input, initData is filled by the native side, and initDataLength is ref so the
    /// caller's value reaches the native side and may be overwritten.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_GetInitDataFromMother", CharSet = CharSet.Unicode)]
    internal static extern uint DongleGetInitDataFromMother(uint handle, byte[] request,
        byte[] initData, ref int initDataLength);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_InitSon", CharSet = CharSet.Unicode)]
    internal static extern uint DongleInitSon(uint handle, byte[] initData, int length);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_SetUpdatePriKey", CharSet = CharSet.Unicode)]
    internal static extern uint DongleSetUpdatePriKey(uint handle, DongleNativeTypes.Structs.DongleUpdateKey[] privateKey);

    /// <summary>
    /// publicKey is an array here, while the other RSA methods take a single RsaKeyPair by ref. In
    /// both forms the native side receives a pointer to the first struct. packetLength is ref, like
    /// the other in-out lengths.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_MakeUpdatePacket", CharSet = CharSet.Unicode)]
    internal static extern uint DongleMakeUpdatePacket(uint handle, byte[] hid, int function, int fileType, ushort fileId, int offset, byte[] buffer, int bufferLength,
        DongleNativeTypes.Structs.RsaKeyPair[] publicKey, byte[] packet,
        ref int packetLength);

    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_MakeUpdatePacketFromMother", CharSet = CharSet.Unicode)]
    internal static extern uint DongleMakeUpdatePacketFromMother(uint handle, byte[] hid, int function, int fileType, ushort fileId, int offset, byte[] buffer, int bufferLength,
        byte[] packet, ref int packetLength);

    /// <summary>
    /// length tells the native side how many bytes of packet to read, so it must not exceed
    /// packet.Length.
    /// </summary>
    [DllImport("x86/Dongle_d.dll", EntryPoint = "Dongle_Update", CharSet = CharSet.Unicode)]
    internal static extern uint DongleUpdate(uint handle, byte[] packet, int length);
}
