// Stand-in for MindVision's camera SDK (MVSDK), which isn't served here: only what the MindVision
// class calls. It behaves as a machine with no camera attached: opening a camera fails with
// CAMERA_STATUS_NO_DEVICE_FOUND, so no handle is ever valid and every call on a handle answers
// CAMERA_STATUS_NOT_INITIALIZED.
using System;

public static class MVSDK
{
    public const int CAMERA_STATUS_SUCCESS = 0;
    public const int CAMERA_STATUS_NO_DEVICE_FOUND = -1;
    public const int CAMERA_STATUS_NOT_INITIALIZED = -2;

    /// <summary>
    /// Called with each captured frame.
    /// </summary>
    public delegate void CAMERA_SNAP_PROC(int hCamera, IntPtr frameBuffer, IntPtr context);

    /// <summary>
    /// Called when a camera's connection changes.
    /// </summary>
    public delegate void CAMERA_CONNECTION_STATUS_CALLBACK(int hCamera, uint msg, uint param, IntPtr context);

    /// <summary>
    /// Opens the camera of a serial number.
    /// </summary>
    public static int CameraInit(string serialNumber, out int hCamera)
    {
        hCamera = -1;
        return CAMERA_STATUS_NO_DEVICE_FOUND;
    }

    public static int CameraUnInit(int hCamera)
    {
        return CAMERA_STATUS_NOT_INITIALIZED;
    }

    public static int CameraShowSettingPage(int hCamera, int show)
    {
        return CAMERA_STATUS_NOT_INITIALIZED;
    }

    /// <summary>
    /// 0 continuous, 1 software trigger, 2 hardware trigger.
    /// </summary>
    public static int CameraSetTriggerMode(int hCamera, int mode)
    {
        return CAMERA_STATUS_NOT_INITIALIZED;
    }

    public static int CameraSetExposureTime(int hCamera, double exposureTime)
    {
        return CAMERA_STATUS_NOT_INITIALIZED;
    }

    public static int CameraSetAnalogGain(int hCamera, double gain)
    {
        return CAMERA_STATUS_NOT_INITIALIZED;
    }
}
