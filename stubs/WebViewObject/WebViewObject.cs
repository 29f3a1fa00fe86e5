// Stand-in for the web view plugin's WebViewObject: there is no web view; LoadURL prints the address.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public void Init() { }
    public void LoadURL(string url) => Engine.Output("web: " + url);
    public void SetMargins(int left, int top, int right, int bottom) { }
    public void SetVisibility(bool v) { }
}
