// Plain stand-in for the phone's Android side (not Unity's code): the activity that
// UnityPlayer.currentActivity gives, and the permission dialog. canRecord gives true; the
// recording and the banner ads keep and log their state; any other method throws, as JNI does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        public static bool recording { get; private set; }
        public static string resultBannerAd { get; private set; } = "hidden";
        public static string playBannerAd { get; private set; } = "hidden";

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            object result = null;
            switch (methodName)
            {
                case "canRecord": result = true; break;
                case "startRecording": recording = true; break;
                case "stopRecording": recording = false; break;
                case "showGameResultBottomAd": resultBannerAd = "shown"; break;
                case "hideGameResultBottomAd": resultBannerAd = "hidden"; break;
                case "showGamePlayBottomAd": playBannerAd = "shown"; break;
                case "hideGamePlayBottomAd": playBannerAd = "hidden"; break;
                default: throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName);
            }
            Debug.Log("[activity] " + methodName + ": recording " + (recording ? "on" : "off")
                + ", result banner " + resultBannerAd + ", play banner " + playBannerAd);
            return result == null ? default : (T)result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            // Only UnityPlayer.currentActivity resolves in this stub; Unity's AndroidJavaClass
            // reads any static field of the Java class.
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)activity;
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }
    }
}

namespace UnityEngine.Android
{
    /// <summary>None granted at first; a request grants it and, as the dialog does, pauses and resumes the app.</summary>
    public static class Permission
    {
        public const string Microphone = "android.permission.RECORD_AUDIO";
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";
        static readonly HashSet<string> granted = new HashSet<string>();

        public static bool HasUserAuthorizedPermission(string permission) => granted.Contains(permission);

        /// <summary>
        /// In this stub the permission is granted within the call, with the pause and resume around
        /// it; in Unity the call returns before the user answers, and the user may refuse.
        /// </summary>
        public static void RequestUserPermission(string permission)
        {
            Debug.Log("[phone] permission dialog: " + permission + " granted");
            UnityPlayer.Pause(true);
            granted.Add(permission);
            UnityPlayer.Pause(false);
        }
    }
}
