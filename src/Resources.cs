/*
 * Holds one resource path in static state. SetPath stores it and GetPath returns it, empty until
 * set.
 */
namespace SettingBluetooth
{
    static class Resources
    {
        static private string mResourcePath = "";

        public static void SetPath(string path)
        {
            mResourcePath = path;
        }

        public static string GetPath()
        {
            return mResourcePath;
        }

    }
}
