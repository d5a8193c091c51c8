/*
 * Drives a UniWebView on mobile behind the IMyWebview interface that WebviewMgr calls.
 * CreateWebview(Transform) must run first. It stores the host transform, builds the view once from
 * a prefab in an asset bundle, fits it to the host rect, loads a start page and hides the host's
 * parent panel. Load, navigation and JavaScript calls pass through only while a view exists. Page
 * start, finish, progress, error and message callbacks are each packed into a WebviewEventResult
 * tagged with an SDKSystem event type and handed to WebviewMgr.OnWebviewEventFunc. A close request
 * drops the view, so the next WebviewLoadUrl builds a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zero;
using ZeroHot;

namespace ILGame
{
    public class AndroidIosWebview : IMyWebview
    {
        /// <summary>
        /// Null until CreateWebview builds it, and set back to null by OnShouldClose. The Unity
        /// bool checks below are false while it is null or destroyed.
        /// </summary>
        private UniWebView _uniWebView;
        /// <summary>
        /// Host transform for the view. Its parent's GameObject is the panel that SetWebviewActive
        /// shows and hides.
        /// </summary>
        Transform m_transform;
        
        /// <summary>
        /// Coroutine form so callers can yield on it; the view is built synchronously before the
        /// single yield.
        /// </summary>
        public IEnumerator CreateWebview(Transform transform)
        {
            m_transform = transform;
            CreateWebview();
            yield return null;
        }

        private void CreateWebview()
        {
            // This guard keeps repeat calls from building a second view or subscribing the
            // handlers twice. After OnShouldClose clears the field, a fresh instance gets its own
            // subscriptions.
            if(_uniWebView == null)
            {
                GameObject obj = GameObject.Instantiate(ResMgr.Ins.Load<GameObject>("root_assets.ab", "UniWebView.prefab"));
                _uniWebView = obj.GetComponent<UniWebView>();
                _uniWebView.transform.parent = m_transform;
                RectTransform rectTransform = m_transform as RectTransform;
                // The view follows the host rect's screen area; if the host is not a RectTransform
                // this is null.
                _uniWebView.ReferenceRectTransform = rectTransform;
                _uniWebView.SetBackButtonEnabled(false);
                _uniWebView.SetShowToolbar(false);//toolbar是个导航条，包括关闭和来回刷新
                _uniWebView.SetShowToolbarNavigationButtons(false);
                _uniWebView.Load("http://www.webhome.example/home.html"); // 初始加载页面
                // The panel starts hidden; WebviewLoadUrl or SetWebviewActive(true) shows it.
                m_transform.parent.gameObject.SetActive(false);
                _uniWebView.OnPageStarted += OnPageStarted;
                _uniWebView.OnPageFinished += OnPageFinished;
                _uniWebView.OnPageProgressChanged += OnPageProgressChanged;
                _uniWebView.OnPageErrorReceived += OnPageErrorReceived;
                _uniWebView.OnShouldClose += OnShouldClose;
                _uniWebView.OnMessageReceived += OnMessageReceived;
                _uniWebView.OnCaptureSnapshotFinished += OnCaptureSnapshotFinished;
                _uniWebView.OnFileDownloadStarted += OnFileDownloadStarted;
                _uniWebView.OnFileDownloadFinished += OnFileDownloadFinished;
            }
        }
        public void SetWebviewActive(bool isActive)
        {
            if (m_transform!=null)
            {
                // Needs the host to have a parent. Only the panel GameObject is toggled, and no
                // close event is sent here, unlike WebviewMgr.SetWebviewActive.
                m_transform.parent.gameObject.SetActive(isActive);
            }
        }
        public void WebviewLoadUrl(string url)
        {
            // Without a prior CreateWebview(Transform) there is no host to attach to, so the call
            // logs and is dropped.
            if (m_transform == null)
            {
                Log.Zero1("webview 节点没有初始化成功！");
                return;
            }

            if (_uniWebView == null && m_transform != null)
            {
                // Rebuilds a view that OnShouldClose released; this also loads the start page
                // before the requested url replaces it.
                CreateWebview();
            }
            if (_uniWebView)
            {
                _uniWebView.Load(url);
                SetWebviewActive(true);
            }
        }
        public void WebviewReload()
        {
            if (_uniWebView)
                _uniWebView.Reload();
        }
        public void WebviewGoBack()
        {
            if (_uniWebView)
                _uniWebView.GoBack();
        }
        public void WebviewGoForward()
        {
            if (_uniWebView)
                _uniWebView.GoForward();
        }
        public bool WebviewCanGoBack()
        {
            return _uniWebView ? _uniWebView.CanGoBack : false;
        }
        public bool WebviewCanGoForward()
        {
            return _uniWebView ? _uniWebView.CanGoForward : false;
        }
        /// <summary>
        /// Before a view exists the script is not run and completionHandler is never called.
        /// </summary>
        public void EvaluateJavaScript(string jsString, Action<System.Object> completionHandler = null) {
            if (_uniWebView)
            {
                _uniWebView.EvaluateJavaScript(jsString, completionHandler); //执行js代码
            }
        }
        public void Destroy()
        {
        }
        private void OnCaptureSnapshotFinished(UniWebView webView, int errorCode, string diskPath)
        {
        }

        private void OnMessageReceived(UniWebView webView, UniWebViewMessage message)
        {
            WebviewEventResult result = new WebviewEventResult();
            result.platform = (int)Application.platform;
            result.eventType = (int)SDKSystem.SDKEventType.ON_WEBVIEW_EVENT;
            // Only the sendunitymessage path fills ext1 and ext2; messages on other paths are
            // still forwarded with both fields left null.
            if (message.Path.Equals("sendunitymessage"))
            {
                // A page that omits funcid or eventargs leaves that field empty.
                message.Args.TryGetValue("funcid", out result.ext1); //调用函数名
                message.Args.TryGetValue("eventargs", out result.ext2); //调用的参数
            }
            // WebviewMgr acts on this event type only on Windows platforms, so on iOS and Android
            // it is received there and ignored.
            WebviewMgr.Ins.OnWebviewEventFunc(result);
        }
        private void OnFileDownloadStarted(UniWebView webView, string remoteUrl, string fileName)
        {
        }
        private void OnFileDownloadFinished(UniWebView webView, int errorCode, string remoteUrl, string diskPath)
        {
        }
        /// <summary>
        /// 页面要关闭确认逻辑
        /// </summary>
        private bool OnShouldClose(UniWebView webView)
        {
            // With a live view, a close request clears its cache and releases the reference so
            // WebviewLoadUrl rebuilds it. It then hides the panel and returns true to let the
            // close go ahead. With no view it only hides the panel and returns false.
            if (_uniWebView)
            {
                _uniWebView.CleanCache();
                _uniWebView = null;
                Log.Zero1("UniWebview---OnShouldClose()");
                SetWebviewActive(false);
                return true;
            }
            else {
                SetWebviewActive(false);
                return false;
            }
        }
        /// <summary>
        /// 页面开始加载回到
        /// </summary>
        private void OnPageStarted(UniWebView webView, string url)
        {
            WebviewEventResult result = new WebviewEventResult();
            result.platform = (int)Application.platform;
            result.eventType = (int)SDKSystem.SDKEventType.ON_WEBVIEW_STARTED;
            result.url = url;
            WebviewMgr.Ins.OnWebviewEventFunc(result);
        }

        /// <summary>
        /// 页面加载完毕回调
        /// </summary>
        private void OnPageFinished(UniWebView webView, int statusCode, string url)
        {
            WebviewEventResult result = new WebviewEventResult();
            result.platform = (int)Application.platform;
            result.eventType = (int)SDKSystem.SDKEventType.ON_WEBVIEW_FINISHED;
            // The finished url is passed on so listeners can tell which page completed.
            result.url = url;
            // The status code is sent as text in ext1.
            result.ext1 = statusCode.ToString();
            WebviewMgr.Ins.OnWebviewEventFunc(result);
        }
        /// <summary>
        /// 页面加载进度回调
        /// </summary>
        private void OnPageProgressChanged(UniWebView webView, float progress)
        {
            WebviewEventResult result = new WebviewEventResult();
            result.platform = (int)Application.platform;
            result.eventType = (int)SDKSystem.SDKEventType.ON_WEBVIEW_PROGRESS;
            // Progress is passed on as UniWebView reports it; no url or ext fields are set for
            // this event.
            result.progress = progress;
            WebviewMgr.Ins.OnWebviewEventFunc(result);
        }

        /// <summary>
        /// 页面加载失败
        /// </summary>
        private void OnPageErrorReceived(UniWebView webView, int errorCode, string errorMessage)
        {
            WebviewEventResult result = new WebviewEventResult();
            result.platform = (int)Application.platform;
            result.eventType = (int)SDKSystem.SDKEventType.ON_WEBVIEW_ERROR;
            // Error code as text in ext1 and the message in ext2, with url left null.
            result.ext1 = errorCode.ToString();
            result.ext2 = errorMessage;
            WebviewMgr.Ins.OnWebviewEventFunc(result);
        }
    }
}
