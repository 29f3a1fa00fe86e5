// The in-app web page and custom banner dialogs that GameManagerScript opens when the app returns.
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Sets two dialog prefabs on the game manager: a web view and a custom banner, each with a
        /// close button. The web view's Frame is a RectTransform child added with SetParent(...,
        /// false), which keeps its local values. Frame is stored in _rectTrans by name through Set.
        /// </summary>
        static void WebViews(GameManagerScript gm)
        {
            gm.PreWebViewObj = Prefab(() =>
            {
                var web = Add<WebViewScript>("WebView");
                var frame = new GameObject("Frame", typeof(RectTransform));
                frame.transform.SetParent(web.transform, false);
                web.Set("_rectTrans", frame.transform);
                Button(web.transform, web.CloseButtonOn);
                return web.gameObject;
            });
            gm.PreCustomViewObj = Prefab(() =>
            {
                var banner = Add<CustomBannerScript>("CustomBanner");
                Button(banner.transform, banner.CloseButtonOn);
                return banner.gameObject;
            });
        }
    }
}
