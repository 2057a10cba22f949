/*
 * Asks Android for the external-storage permission through a native Java plugin and returns the
 * answer to one caller. The plugin class and the current Unity activity are looked up lazily on
 * the first check. The plugin's answer arrives as a string message, which is turned into a bool
 * and given once to the stored callback.
 */
using UnityEngine;
using System;

public class AndroidNativeManager : MonoSingleton<AndroidNativeManager>
{
    public enum AndroidNativePermission : int
    {
        WRITE_EXTERNAL_STORAGE
    }

    private const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
    private const string PERMISSION_DENIED = "PERMISSION_DENIED";

    /// <summary>
    /// Static, so a newer permission check replaces a caller still waiting for its answer.
    /// </summary>
    public static Action<bool> PermissionRequestCallBack;
    private AndroidJavaClass AndroidNativeClass;
    private AndroidJavaObject currentActivity;

    private bool isInitAndroidNativeManager = false;

    /// <summary>
    /// Fetches the current Android activity from UnityPlayer so the plugin can show its dialogs
    /// against it.
    /// </summary>
    private void Init()
    {
        AndroidNativeClass = new AndroidJavaClass("com.zenderex.androidnativeplugin.AndroidNativeActivity");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        isInitAndroidNativeManager = true;
    }

    /// <summary>
    /// Check and request Android application permission , this method invoke PermissionRequestCallback event 
    /// </summary>
    public void AndroidPerMissionCheck(Action<bool> callback)
    {
        PermissionRequestCallBack = callback;
        if (!isInitAndroidNativeManager)
        {
            Init();
        }

        string mainText = "Allow permission to access photos, media, and files on your device? You will not lose any app data.";
        string confirmText = "Confirm";
        string goToSettingMessage = "You must allow access to the game. \nDo you want to go to the Setting menu?";

        // The enum value is passed as its int, 0 for WRITE_EXTERNAL_STORAGE, along with the dialog
        // texts.
        AndroidNativeClass.CallStatic("PermissionCheck", currentActivity, (int)AndroidNativePermission.WRITE_EXTERNAL_STORAGE, mainText, confirmText, goToSettingMessage);
    }

    /// <summary>
    /// Any message other than the exact denied string, including an unknown one, counts as granted.
    /// The callback is cleared after its single call, so a repeat message is ignored.
    /// </summary>
    private void PermissionRequestCallbackInternal(string message)
    {
        bool granted = true;
        if (message == PERMISSION_GRANTED)
        {
            granted = true;
        }
        else if (message == PERMISSION_DENIED)
        {
            granted = false;
        }

        if (PermissionRequestCallBack != null)
        {
            PermissionRequestCallBack(granted);
            PermissionRequestCallBack = null;
        }

    }

}
