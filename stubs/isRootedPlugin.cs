// Stand-in for the Java plug-in that isRooted calls, outside code that can't be had: a small working
// replacement. The device is not rebuilt: its file system is the folder that ANDROID_DEVICE_ROOT
// names (default /).
using UnityEngine;

namespace com.elvovex.isRooted {
    public static class isRootedPlugin {
        private static readonly string[] _suPaths = {
            "system/bin/su", "system/xbin/su", "sbin/su", "system/sd/xbin/su", "system/bin/failsafe/su", "data/local/su",
            "data/local/bin/su", "data/local/xbin/su"
        };

        // Answers as the plug-in does, by a message to the GameObject that isRooted.Instance creates.
        public static void isRooted() {
            var root = Environment.GetEnvironmentVariable("ANDROID_DEVICE_ROOT") ?? "/";
            var rooted = _suPaths.Any(path => File.Exists(Path.Combine(root, path)));
            GameObject.Find("isRootedContainer").SendMessage("ToUnity", rooted ? "isRooted" : "clean");
        }
    }
}
