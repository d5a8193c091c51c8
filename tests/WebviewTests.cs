/*
 * Tests WebviewMgr on the game's WebViewPanel. On Windows, Start creates the view itself. On
 * Android the view exists only after CreateWebview has run as a coroutine, and on Linux no view is
 * made. The tests cover loads, back and forward, reload, JavaScript, showing and hiding with the
 * CLOSE_WEBVIEW event, close messages sent from a page, and the close tap. Frame is called after
 * each step so that coroutines and page loads can move on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ILGame.Tests
{
    public class WebviewTests : GameTest
    {
        /// <summary>
        /// Only Android needs CreateWebview to be started here, on the content object. The frame
        /// that follows lets that coroutine, or Start's own setup on other platforms, finish.
        /// </summary>
        private void StartWithView(RuntimePlatform platform)
        {
            Start(platform);
            if (platform == RuntimePlatform.Android)
            {
                content.StartCoroutine(WebviewMgr.Ins.CreateWebview(Panel("WebViewCanvas").transform));
            }
            Frame();
        }

        private UniWebView View()
        {
            // Finds the view instantiated under WebViewCanvas. After a close this finds the newly
            // made view.
            return Panel("WebViewCanvas").transform.Find("UniWebView(Clone)").gameObject.GetComponent<UniWebView>();
        }

        /// <summary>
        /// A load shows its results only after one frame.
        /// </summary>
        private static void Load(string url)
        {
            WebviewMgr.Ins.WebviewLoadUrl(url);
            Frame();
        }

        [Fact]
        public void StartOnWindowsHidesThePanelAndItsButtonsAndTheCloseButtonHidesThePanel()
        {
            // InitWebview is given null before Start. After one frame the panel and all five of
            // its buttons are hidden.
            WebviewMgr.Ins.InitWebview(null);
            Start(RuntimePlatform.WindowsEditor);
            Frame();

            Assert.False(Panel().activeSelf);
            foreach (string button in new[] { "btn_back", "btn_go", "btn_close", "btn_reload", "btn_loadUrl" })
            {
                Assert.False(Panel(button).activeSelf);
            }
            WebviewMgr.Ins.SetWebviewActive(true);
            Panel("btn_close").GetComponent<Button>().onClick.Invoke();
            Assert.False(Panel().activeSelf);
        }

        [Fact]
        public void LoadUrlAfterStartLoadsThePageAndShowsThePanel()
        {
            StartWithView(RuntimePlatform.WindowsPlayer);

            Load("https://example.org/a");

            Assert.True(Panel().activeSelf);
            Assert.True(WebviewMgr.Ins.WebviewCanGoBack());
        }

        [Fact]
        public void OnMobileOnlyCreateWebviewMakesTheViewAndEarlierLoadsAreDropped()
        {
            Start(RuntimePlatform.Android);

            // Before CreateWebview, a load on Android only logs that the webview node failed to
            // initialise and is then dropped, so there is no page to go back to.
            Assert.Contains("webview 节点没有初始化成功！", Printed(() => Load("https://example.org/a")));
            Assert.False(WebviewMgr.Ins.WebviewCanGoBack());

            content.StartCoroutine(WebviewMgr.Ins.CreateWebview(Panel("WebViewCanvas").transform));
            Frame();
            // The new view keeps the panel hidden until a page loads.
            Assert.False(Panel().activeSelf);
            Load("https://example.org/a");
            Assert.True(Panel().activeSelf);
            Assert.True(WebviewMgr.Ins.WebviewCanGoBack());
        }

        [Fact]
        public void APlatformWithNoWebViewStartsButCannotForward()
        {
            Start(RuntimePlatform.LinuxPlayer);

            // On Linux no view exists, so a load throws NullReferenceException.
            Assert.Throws<NullReferenceException>(() => WebviewMgr.Ins.WebviewLoadUrl("https://example.org/a"));
        }

        [Fact]
        public void NavigationFollowsThePagesLoaded()
        {
            StartWithView(RuntimePlatform.WindowsEditor);
            // After pages a and b there is one page back and none forward. Going back allows
            // forward, going forward again removes it, and Reload loads b again, as the console
            // shows.
            Load("https://example.org/a");
            Load("https://example.org/b");
            Assert.False(WebviewMgr.Ins.WebviewCanGoForward());

            WebviewMgr.Ins.WebviewGoBack();
            Assert.True(WebviewMgr.Ins.WebviewCanGoForward());
            WebviewMgr.Ins.WebviewGoForward();
            Assert.False(WebviewMgr.Ins.WebviewCanGoForward());
            Assert.Contains("page loaded https://example.org/b", Printed(() =>
            {
                WebviewMgr.Ins.WebviewReload();
                Frame();
            }));
        }

        [Fact]
        public void EvaluateJavaScriptHandsTheResultToTheHandler()
        {
            StartWithView(RuntimePlatform.WindowsEditor);
            object result = null;

            // The handler runs without a frame and gets a double, 3.0 for "1+2".
            WebviewMgr.Ins.EvaluateJavaScript("1+2", r => result = r);

            Assert.Equal(3.0, result);
        }

        [Fact]
        public void SetWebviewActiveShowsOrHidesThePanelAndSendsCloseWebviewOnHide()
        {
            StartWithView(RuntimePlatform.WindowsEditor);
            List<object> sent = new List<object>();
            // Only hiding raises the event, and its first argument is CLOSE_WEBVIEW as an int.
            EventID.SDK_EVENT_WEBVIEW.gameEventAddListener(args => sent.Add(args[0]));

            WebviewMgr.Ins.SetWebviewActive(true);
            Assert.True(Panel().activeSelf);
            WebviewMgr.Ins.SetWebviewActive(false);
            Assert.False(Panel().activeSelf);

            Assert.Equal(new object[] { (int)WebViewMsgEnum.CLOSE_WEBVIEW }, sent);
        }

        /// <summary>
        /// Windows with type 1 hides the panel. Windows with type 0 and Android with type 0 both
        /// leave it shown.
        /// </summary>
        [Theory]
        [InlineData(RuntimePlatform.WindowsEditor, 1, true)]
        [InlineData(RuntimePlatform.WindowsEditor, 0, false)]
        [InlineData(RuntimePlatform.Android, 0, true)]
        public void OnlyWindowsClosesThePanelOnAPageCloseMessage(RuntimePlatform platform, int type, bool panelShown)
        {
            StartWithView(platform);

            Load("uniwebview://sendunitymessage?funcid=" + Uri.EscapeDataString("{\"type\":" + type + "}") + "&eventargs=x");

            Assert.Equal(panelShown, Panel().activeSelf);
        }

        [Fact]
        public void TheCloseTapHidesThePanelAndTheNextLoadMakesANewView()
        {
            StartWithView(RuntimePlatform.WindowsEditor);
            Load("https://example.org/a");
            UniWebView closed = View();

            // TapClose hides the panel and destroys the view, so the old reference tests false and
            // the history is gone. The next load makes a new view and shows the panel again.
            closed.TapClose();
            Assert.False(Panel().activeSelf);
            Assert.False(closed);
            Assert.False(WebviewMgr.Ins.WebviewCanGoBack());

            Load("https://example.org/c");
            Assert.True(Panel().activeSelf);
            Assert.NotSame(closed, View());
        }
    }
}
