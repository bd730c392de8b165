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
    /// The size of the camera's largest frame.
    /// </summary>
    public static int CameraGetMaxImageSize(int hCamera, out int width, out int height)
    {
        width = 0;
        height = 0;
        return CAMERA_STATUS_NOT_INITIALIZED;
    }

    /// <summary>
    /// Starts the camera's frames.
    /// </summary>
    public static int CameraPlay(int hCamera)
    {
        return CAMERA_STATUS_NOT_INITIALIZED;
    }

    /// <summary>
    /// Pauses the camera's frames.
    /// </summary>
    public static int CameraPause(int hCamera)
    {
        return CAMERA_STATUS_NOT_INITIALIZED;
    }

    /// <summary>
    /// Sends a software trigger: the camera takes one frame.
    /// </summary>
    public static int CameraSoftTrigger(int hCamera)
    {
        return CAMERA_STATUS_NOT_INITIALIZED;
    }

    /// <summary>
    /// Waits up to timeout ms for the next frame; its raw buffer stays the SDK's until
    /// CameraReleaseImageBuffer.
    /// </summary>
    public static int CameraGetImageBuffer(int hCamera, out int width, out int height, out IntPtr rawBuffer, uint timeout)
    {
        width = 0;
        height = 0;
        rawBuffer = IntPtr.Zero;
        return CAMERA_STATUS_NOT_INITIALIZED;
    }

    /// <summary>
    /// Converts a raw frame into 32-bit BGR pixels (the fourth byte unused), rows of width * 4
    /// bytes.
    /// </summary>
    public static int CameraImageProcess(int hCamera, IntPtr rawBuffer, IntPtr outBuffer, int width, int height)
    {
        return CAMERA_STATUS_NOT_INITIALIZED;
    }

    public static int CameraReleaseImageBuffer(int hCamera, IntPtr rawBuffer)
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
