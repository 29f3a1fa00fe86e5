// Stand-in for the unity-webview plugin's WebViewObject: no web view; LoadURL prints the address, margins and visibility are kept.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> onError, onLoaded;
    public bool Visibility { get; private set; }
    public (int left, int top, int right, int bottom) Margins { get; private set; }

    public void Init(Action<string> cb = null, Action<string> err = null, Action<string> ld = null)
    {
        onError = err; onLoaded = ld;
    }

    public void LoadURL(string url)
    {
        Engine.Output("web: " + url);
        if (Application.internetReachability == NetworkReachability.NotReachable) onError?.Invoke(url);
        else onLoaded?.Invoke(url);
    }

    public void SetMargins(int left, int top, int right, int bottom) => Margins = (left, top, right, bottom);
    public void SetVisibility(bool v) => Visibility = v;
}
