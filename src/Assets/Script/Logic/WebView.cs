/*
 * Thin bridge to the Android activity obtained from UnityPlayer.currentActivity when the singleton
 * is built. RegistCallback hands the Java side a GameObject name and method name through
 * "InitWebView", and OpenUrl calls "OpenURL" with the address.
 */
using UnityEngine;

public class WebView
{
    AndroidJavaClass androidClass;
    AndroidJavaObject androidObj;

    private WebView()
    {
        init();
    }

    public void RegistCallback(MonoBehaviour _target, string _callback)
    {
        registCallback(_target, _callback);
    }

    public void OpenUrl(string _url)
    {
        openUrl(_url);
    }

    void init()
    {
        androidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        androidObj = androidClass.GetStatic<AndroidJavaObject>("currentActivity");
    }

    void registCallback(MonoBehaviour _target, string _callback)
    {
        // Passes the GameObject's name, not the component, along with the method name that the
        // Java side is given to call back.
        androidObj.Call("InitWebView", _target.name, _callback);
    }

    void openUrl(string _url)
    {
        androidObj.Call("OpenURL", _url);
    }
}
