/*
 * Front for the in-game web view: WebviewMgr picks a platform implementation of IMyWebview on
 * first use. It forwards load, navigation, JavaScript and show or hide calls to that
 * implementation. InitWebview must run first with the scene's ILContent; it binds the
 * WebViewPanel, starts view creation on Windows platforms and sets up the panel's buttons.
 * Implementations report page events back through OnWebviewEventFunc as WebviewEventResult
 * objects. Hiding the view through SetWebviewActive broadcasts a close event to the game.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zero;
using ZeroHot;
using LitJson;
using GameStone;
using GameProtocol;

namespace ILGame
{
    public class WebviewEventResult
    {
        public int platform; //哪种平台
        /// <summary>
        /// Holds an SDKSystem.SDKEventType value cast to int, as the implementations set it.
        /// </summary>
        public int eventType; //0:开始，1成功，2进度，3错误
        public float progress; //进度
        public string url; //网页加载链接 
        public string ext1; //文本信息 、错误码等
        public string ext2; //扩展字段，传递其他需要回传的数据
        public string ext3; //扩展字段，传递其他需要回传的数据
        public string ext4; //扩展字段，传递其他需要回传的数据
    }

    public class WebviewPostMessageData
    {
        public int type; //跳转的链接页面
    }
    
    public class WebviewMgr : HotSingleton<WebviewMgr>
    {
        private IMyWebview mWebview = null;
        private GameObject WebViewPanel;

        /// <summary>
        /// Chosen once from Application.platform and cached. It stays null on platforms other than
        /// iOS, Android and Windows, where only InitWebview checks it for null.
        /// </summary>
        private IMyWebview MyWebview
        {
            get
            {
                if (mWebview == null)
                {
                    switch (Application.platform)
                    {
                        case RuntimePlatform.IPhonePlayer:
                        case RuntimePlatform.Android:
                            mWebview = new AndroidIosWebview();
                            break;
                        case RuntimePlatform.WindowsPlayer:
                        case RuntimePlatform.WindowsEditor:
                            mWebview = new WindowWebview();
                            break;
                        default:
                            break;
                    }
                }

                return mWebview;
            }
        }

        /// <summary>
        /// webview事件触发 
        /// 安卓把数据转成字符串回传，否则回调错误，未知原因
        /// </summary>
        public void OnWebviewEventFunc(System.Object sender)
        {
            if (sender is WebviewEventResult)
            {
                WebviewEventResult result = sender as WebviewEventResult;
                // Only page messages are handled; start, finish, progress and error events arrive
                // here and are ignored.
                if (result.eventType == (int)SDKSystem.SDKEventType.ON_WEBVIEW_EVENT)
                {
                    switch (Application.platform) 
                    {
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                        // Windows 和 编辑器方式通信
                        JsonData messageData = JsonMapper.ToObject(result.ext1);
                        if (messageData == null) {
                            if (PathUtils.IsEditor) {
                                Debug.LogError("ERROR@@@OnWebviewEventFunc=>messageData=" + result.ext1);
                            }
                            return;
                        }
                        if (messageData.Keys.Contains("type") &&  messageData["type"].IsInt && (int)messageData["type"] == (int)WebViewJumType.CLOSE) 
                        {
                            SetWebviewActive(false);//不能重复调用
                        }
                        break;
                    case RuntimePlatform.IPhonePlayer:
                    case RuntimePlatform.Android:
                        break;
                    default:
                        break;
                    }
                   
                }
            }
        }

        public IEnumerator CreateWebview(Transform transform) 
        {
            // Yielding the implementation's coroutine makes the caller's coroutine wait until it
            // finishes.
            yield return MyWebview.CreateWebview(transform);
        }

        /// <summary>
        /// The CLOSE_WEBVIEW event is sent only when the panel is hidden.
        /// </summary>
        public void SetWebviewActive(bool isActive)
        {
            MyWebview.SetWebviewActive(isActive);
            if (!isActive)
                EventID.SDK_EVENT_WEBVIEW.gameEventNotifyAll((int)WebViewMsgEnum.CLOSE_WEBVIEW);
        }
        public void WebviewLoadUrl(string url)
        {
            MyWebview.WebviewLoadUrl(url);
        }
        public void WebviewReload()
        {
            MyWebview.WebviewReload();
        }
        public void WebviewGoBack()
        {
            MyWebview.WebviewGoBack();
        }
        public void WebviewGoForward()
        {
            MyWebview.WebviewGoForward();
        }
        public bool WebviewCanGoBack()
        {
            return MyWebview.WebviewCanGoBack();
        }
        public bool WebviewCanGoForward()
        {
            return MyWebview.WebviewCanGoForward();
        }
        public void EvaluateJavaScript(string jsString, Action<System.Object> completionHandler = null) {
             MyWebview.EvaluateJavaScript(jsString, completionHandler);
        }
        public void InitWebview(ILContent ilContent)
        {
            if (ilContent == null)
            {
                return;
            }

            // The current implementation's Destroy runs before the panel is rebound.
            if (MyWebview !=null)
            {
                MyWebview.Destroy();
            }
            
            WebViewPanel = ilContent.WebViewPanel;
            // Only Windows platforms start creating the view here, under the panel's WebViewCanvas
            // child.
            switch (Application.platform) 
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    ilContent.StartCoroutine(CreateWebview(WebViewPanel.transform.Find("WebViewCanvas")));
                    break;
                default:
                    break;
            }

            //编辑器调试按钮 接口webview的关闭
            WebViewPanel.transform.Find("btn_back").gameObject.GetComponent<Button>().gameObject.SetActive(false);
            WebViewPanel.transform.Find("btn_go").gameObject.GetComponent<Button>().gameObject.SetActive(false);
            
            
            // The close button is hidden but still gets a listener that closes through
            // SetWebviewActive(false), so the close event is sent as well.
            Button btn_close = WebViewPanel.transform.Find("btn_close").gameObject.GetComponent<Button>();
            btn_close.gameObject.SetActive(false);
            btn_close.onClick.AddListener(()=>{
                WebviewMgr.Ins.SetWebviewActive(false);
            });
            WebViewPanel.transform.Find("btn_reload").gameObject.GetComponent<Button>().gameObject.SetActive(false);
            WebViewPanel.transform.Find("btn_loadUrl").gameObject.GetComponent<Button>().gameObject.SetActive(false);
        }
        protected override void Init()
        {
        }
        public override void Destroy()
        {
        }
    }
}
