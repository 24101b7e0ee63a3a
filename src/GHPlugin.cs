/*
 * Bridges to a Java plugin on Android. The static constructor fetches the plugin object once, and
 * the two photo-path requests forward to it. On every other platform the requests do nothing.
 */
using UnityEngine;

public class GHPlugin
{
    private static AndroidJavaObject _plugin = null;

    static GHPlugin()
    {
        // Off Android _plugin stays null, which is why each method repeats this platform check
        // before using it.
        if (Application.platform != RuntimePlatform.Android) {
            return;
        }

        using (var pluginClass = new AndroidJavaClass("com.evtazocorp.kicktheboss2.GHPlugin")) {
            _plugin = pluginClass.CallStatic<AndroidJavaObject>("init");
        }
    }

    public static void GetPhotoAlbumPath()
    {
        if (Application.platform != RuntimePlatform.Android) {
            return;
        }

        _plugin.CallStatic("GetPhotoAlbumPath");
    }

    public static void GetCameraPhotoPath()
    {
        if (Application.platform != RuntimePlatform.Android) {
            return;
        }

        _plugin.CallStatic("GetCameraPhotoPath");
    }
}
