/*
 * Names the camera and card kinds, plus File and USB. With no values given, MindVision is 0 and
 * each later member is one more, so reordering changes each member's number.
 */
namespace HandyModule.Camera
{
    /// <summary>
    /// 相机类型
    /// </summary>
    public enum CameraType
    {
        MindVision,
        CardNormal,
        CardHalcon,
        CardColor,
        GigEDahua,
        GigE,
        GigEHik,
        GigEOmron,
        GigENormal,
        Polaroid,
        File,
        USB
    }
}
