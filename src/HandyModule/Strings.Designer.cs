using System.Globalization;
using System.Resources;

namespace HandyModule
{
    /// <summary>
    /// Accessor of the texts in Strings.resx.
    /// </summary>
    internal class Strings
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("HandyModule.Strings", typeof(Strings).Assembly);
                }
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string Debug_Log
        {
            get { return ResourceManager.GetString("Debug_Log", Culture); }
        }

        internal static string Show_Folder_Error
        {
            get { return ResourceManager.GetString("Show_Folder_Error", Culture); }
        }

        internal static string Debug_Message_1
        {
            get { return ResourceManager.GetString("Debug_Message_1", Culture); }
        }

        internal static string Unknown_error
        {
            get { return ResourceManager.GetString("Unknown_error", Culture); }
        }

        internal static string Error_Occurs
        {
            get { return ResourceManager.GetString("Error_Occurs", Culture); }
        }

        internal static string Crash_Error_Details
        {
            get { return ResourceManager.GetString("Crash_Error_Details", Culture); }
        }
    }
}
