/*
 * Finds the cameras attached through the MvCameraControl SDK and checks whether a chosen one is
 * still present. LoadingMindVision asks DeviceEnumerator for the devices on the listed transport
 * layers. It copies each one's names and serial number into a CameraInfo array whose positions
 * follow the enumeration order. CameraConnected calls it again on every check and looks for a
 * matching serial number, showing a message through MessageHandler when there are no devices or no
 * match. No state is kept between calls, so each check reflects the hardware at that moment.
 */
using System.Linq;
using System.Runtime.InteropServices;
using MvCameraControl;

namespace HandyModule.Camera
{
    /// <summary>
    /// Static helpers only, with no fields, so calls need no setup and no particular order.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class CameraMethod
    {
        /// <summary>
        /// Enumerates the connected cameras.
        /// </summary>
        /// <returns>CameraInfo[].</returns>
        public static CameraInfo[] LoadingMindVision()
        {
            // Stays null unless devices are found, so callers test for null rather than for an
            // empty array.
            CameraInfo[] cameraInfos = null;
            // The flags are OR-ed so that one EnumDevices call covers GigE, USB and the GenTL
            // GigE, CXP, CameraLink and XoF layers.
            DeviceTLayerType enumTLayerType = DeviceTLayerType.MvGigEDevice | DeviceTLayerType.MvUsbDevice | DeviceTLayerType.MvGenTLGigEDevice | DeviceTLayerType.MvGenTLCXPDevice | DeviceTLayerType.MvGenTLCameraLinkDevice | DeviceTLayerType.MvGenTLXoFDevice;
            int nRet = DeviceEnumerator.EnumDevices(enumTLayerType, out var deviceInfoList);
            // A failed call and an empty result both return null.
            if (nRet != MvError.MV_OK || deviceInfoList.Count == 0)
            {
                return null;
            }
            // One slot per enumerated device. A slot stays null when the device's layer type has
            // no case below, or when the device does not implement the interface its case expects.
            cameraInfos = new CameraInfo[deviceInfoList.Count];
            for (int i = 0; i < deviceInfoList.Count; i++)
            {
                var device = deviceInfoList[i];
                CameraInfo cameraInfo = new CameraInfo();
                cameraInfo.index = i;
                switch (device.TLayerType)
                {
                    case DeviceTLayerType.MvGigEDevice:
                    case DeviceTLayerType.MvGenTLGigEDevice:
                        if (device is IGigEDeviceInfo gigeInfo)
                        {
                            cameraInfo.Name = gigeInfo.UserDefinedName;
                            cameraInfo.ProductName = gigeInfo.ModelName;
                            cameraInfo.ProductSeries = gigeInfo.ManufacturerName;
                            cameraInfo.SerialNumber = gigeInfo.SerialNumber;
                            cameraInfos[i] = cameraInfo;
                        }
                        break;
                    case DeviceTLayerType.MvUsbDevice:
                    case DeviceTLayerType.MvGenTLCameraLinkDevice:
                    case DeviceTLayerType.MvGenTLCXPDevice:
                    case DeviceTLayerType.MvGenTLXoFDevice:
                        if (device is IUSBDeviceInfo usbInfo)
                        {
                            // The USB case also takes the CameraLink, CXP and XoF GenTL types, and
                            // reads all of them through IUSBDeviceInfo. A user-defined name of
                            // "Line1" becomes "USB-Line1".
                            cameraInfo.Name = $"USB-{usbInfo.UserDefinedName}";
                            cameraInfo.ProductName = usbInfo.ModelName;
                            cameraInfo.ProductSeries = usbInfo.ManufacturerName;
                            cameraInfo.SerialNumber = usbInfo.SerialNumber;
                            cameraInfos[i] = cameraInfo;
                        }
                        break;
                    case DeviceTLayerType.MvVirtualDevice:
                        if (device is IVirtualDeviceInfo vInfo)
                        {
                            cameraInfo.Name = $"VIRTUAL-{vInfo.UserDefinedName}";
                            cameraInfo.ProductName = vInfo.ModelName;
                            cameraInfo.ProductSeries = vInfo.ManufacturerName;
                            cameraInfo.SerialNumber = vInfo.SerialNumber;
                            cameraInfos[i] = cameraInfo;
                        }
                        break;
                    default:
                        break;
                }
            }
            return cameraInfos;
        }
        /// <summary>
        /// Checks whether the camera is connected.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="camera">The camera.</param>
        /// <returns><c>true</c> if the camera is connected, <c>false</c> otherwise.</returns>
        public static bool CameraConnected(CameraType type, CameraInfo camera)
        {
            // Only MindVision is checked; any other type leaves the switch and returns true.
            switch (type)
            {
                case CameraType.MindVision:
                    var cameraInfos_MindVision = CameraMethod.LoadingMindVision();
                    if (cameraInfos_MindVision == null)
                    {
                        MessageHandler.Show("相机接口未连接任何相机,请检查设备.");
                        return false;
                    }
                    // Null slots from LoadingMindVision are skipped, and the first device with the
                    // same serial number counts as connected.
                    var value_MindVision = cameraInfos_MindVision.FirstOrDefault(t => t != null && t.SerialNumber == camera.SerialNumber);
                    if (value_MindVision == null)
                    {
                        MessageHandler.Show("未检测到相机,请检查设备.");
                        return false;
                    }
                    break;
            }
            return true;
        }

    }
}
