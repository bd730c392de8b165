// Stand-in for Hikvision's MvCameraControl SDK (the camera device list), which isn't served here:
// only what CameraMethod calls. It behaves as a machine with no camera attached: the device list
// is empty.
using System;
using System.Collections.Generic;

namespace MvCameraControl
{
    /// <summary>
    /// Transport layers that a device list can be asked for.
    /// </summary>
    [Flags]
    public enum DeviceTLayerType
    {
        MvGigEDevice = 1 << 0,
        MvUsbDevice = 1 << 1,
        MvVirtualDevice = 1 << 2,
        MvGenTLGigEDevice = 1 << 3,
        MvGenTLCXPDevice = 1 << 4,
        MvGenTLCameraLinkDevice = 1 << 5,
        MvGenTLXoFDevice = 1 << 6
    }

    public static class MvError
    {
        public const int MV_OK = 0;
    }

    public interface IDeviceInfo
    {
        DeviceTLayerType TLayerType { get; }
        string UserDefinedName { get; }
        string ModelName { get; }
        string ManufacturerName { get; }
        string SerialNumber { get; }
    }

    public interface IGigEDeviceInfo : IDeviceInfo
    {
    }

    public interface IUSBDeviceInfo : IDeviceInfo
    {
    }

    public interface IVirtualDeviceInfo : IDeviceInfo
    {
    }

    public static class DeviceEnumerator
    {
        /// <summary>
        /// Lists the attached devices of the given transports: none on this machine.
        /// </summary>
        public static int EnumDevices(DeviceTLayerType types, out List<IDeviceInfo> deviceInfoList)
        {
            deviceInfoList = new List<IDeviceInfo>();
            return MvError.MV_OK;
        }
    }
}
