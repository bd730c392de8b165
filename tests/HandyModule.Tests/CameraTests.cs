/*
 * Checks CameraMethod where no camera is attached. Listing MindVision cameras gives null, and
 * CameraConnected reports true for GigEHik and USB with a camera that exists nowhere.
 */
using HandyModule.Camera;
using Xunit;

namespace HandyModule.Tests
{
    public class CameraTests
    {
        [Fact]
        public void NoCameraAttachedGivesNoList()
        {
            // The MvCameraControl stand-in is a machine with no camera attached.
            Assert.Null(CameraMethod.LoadingMindVision());
        }

        [Fact]
        public void OtherTypesThanMindVisionCountAsConnected()
        {
            var camera = new CameraInfo { SerialNumber = "SN-1", Name = "line 1" };
            // The serial number and the name are never looked up for these types, as the true
            // result shows.
            Assert.True(CameraMethod.CameraConnected(CameraType.GigEHik, camera));
            Assert.True(CameraMethod.CameraConnected(CameraType.USB, camera));
        }
    }
}
