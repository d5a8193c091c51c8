using System;
using System.Collections;
using UnityEngine;

namespace ILGame
{
    public interface IMyWebview
    {
        IEnumerator CreateWebview(Transform transform);
        void SetWebviewActive(bool isActive);
        void WebviewLoadUrl(string url);
        void WebviewReload();
        void WebviewGoBack();
        void WebviewGoForward();
        bool WebviewCanGoBack();
        bool WebviewCanGoForward();
        void EvaluateJavaScript(string jsString, Action<System.Object> completionHandler = null);
        void Destroy();
    }

    // The Windows player and the editor drive the same UniWebView component as the mobile platforms.
    public class WindowWebview : AndroidIosWebview
    {
    }
}
