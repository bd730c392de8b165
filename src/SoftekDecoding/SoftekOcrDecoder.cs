using System.IO;
using HandyModule.Camera;
using Newtonsoft.Json;

namespace SoftekDecoding
{
    /// <summary>
    /// Settings file of a camera client: its options, as JSON.
    /// </summary>
    class SoftekOcrDecoder
    {
        CameraOptions result;

        /// <summary>
        /// Reads the options of a settings file; false when there is none or it doesn't read.
        /// </summary>
        internal bool Load(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                result = JsonConvert.DeserializeObject<CameraOptions>(File.ReadAllText(path));
                return result != null;
            }
            catch (JsonException)
            {
                return false;
            }
        }

        /// <summary>
        /// The options that Load read last.
        /// </summary>
        internal CameraOptions GetResult()
        {
            return result;
        }

        internal void Save(string path, CameraOptions options)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(options, Formatting.Indented));
        }
    }
}
