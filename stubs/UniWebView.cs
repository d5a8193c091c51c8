// Stand-in for the UniWebView plug-in, the platform browser: only the members the game's code calls.
// No page is fetched: a load becomes the current page of a back/forward history and raises the page
// events on the next frame, a uniwebview:// link raises a message, and scripts run in Jint.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UniWebViewMessage
{
    public string Path;
    public Dictionary<string, string> Args = new Dictionary<string, string>();
}

public class UniWebView : MonoBehaviour
{
    private readonly List<string> history = new List<string>();
    private int current = -1;
    private Jint.Engine engine;

    public RectTransform ReferenceRectTransform { get; set; }

    public event Action<UniWebView, string> OnPageStarted;
    public event Action<UniWebView, int, string> OnPageFinished;
    public event Action<UniWebView, float> OnPageProgressChanged;
    public event Action<UniWebView, int, string> OnPageErrorReceived;
    public event Func<UniWebView, bool> OnShouldClose;
    public event Action<UniWebView, UniWebViewMessage> OnMessageReceived;
    public event Action<UniWebView, int, string> OnCaptureSnapshotFinished;
    public event Action<UniWebView, string, string> OnFileDownloadStarted;
    public event Action<UniWebView, int, string, string> OnFileDownloadFinished;

    public bool CanGoBack
    {
        get { return current > 0; }
    }

    public bool CanGoForward
    {
        get { return current < history.Count - 1; }
    }

    /// <summary>
    /// These settings are accepted and ignored here. The plug-in changes its back-button and
    /// toolbar behaviour.
    /// </summary>
    public void SetBackButtonEnabled(bool enabled)
    {
    }

    public void SetShowToolbar(bool show)
    {
    }

    public void SetShowToolbarNavigationButtons(bool show)
    {
    }

    public void Load(string url)
    {
        StartCoroutine(Navigate(url, true));
    }

    public void Reload()
    {
        if (current >= 0)
        {
            StartCoroutine(Navigate(history[current], false));
        }
    }

    public void GoBack()
    {
        if (CanGoBack)
        {
            StartCoroutine(Navigate(history[--current], false));
        }
    }

    public void GoForward()
    {
        if (CanGoForward)
        {
            StartCoroutine(Navigate(history[++current], false));
        }
    }

    public void EvaluateJavaScript(string jsString, Action<object> completionHandler = null)
    {
        if (engine == null)
        {
            engine = new Jint.Engine();
        }
        // Runs at once in a script engine with no page loaded. The plug-in evaluates the script in
        // the loaded page and answers later.
        object result = engine.Evaluate(jsString).ToObject();
        Console.WriteLine("UniWebView: " + jsString + " => " + result);
        if (completionHandler != null)
        {
            completionHandler(result);
        }
    }

    public void CleanCache()
    {
        Console.WriteLine("UniWebView: cache cleaned");
    }

    /// <summary>
    /// The user's tap on the web view's close control, played by the host.
    /// </summary>
    public void TapClose()
    {
        if (OnShouldClose == null || OnShouldClose(this))
        {
            Destroy(gameObject);
        }
    }

    private IEnumerator Navigate(string url, bool isNewPage)
    {
        yield return null;
        if (url.StartsWith("uniwebview://"))
        {
            UniWebViewMessage message = new UniWebViewMessage();
            string[] parts = url.Substring("uniwebview://".Length).Split('?');
            message.Path = parts[0];
            if (parts.Length > 1)
            {
                foreach (string pair in parts[1].Split('&'))
                {
                    string[] keyValue = pair.Split('=');
                    message.Args[Uri.UnescapeDataString(keyValue[0])] = keyValue.Length > 1 ? Uri.UnescapeDataString(keyValue[1]) : "";
                }
            }
            Console.WriteLine("UniWebView: message " + message.Path);
            if (OnMessageReceived != null)
            {
                OnMessageReceived(this, message);
            }
        }
        else if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
        {
            Console.WriteLine("UniWebView: cannot load " + url);
            if (OnPageErrorReceived != null)
            {
                OnPageErrorReceived(this, -1, "unsupported URL: " + url);
            }
        }
        else
        {
            if (isNewPage)
            {
                history.RemoveRange(current + 1, history.Count - current - 1);
                history.Add(url);
                current++;
            }
            Console.WriteLine("UniWebView: page loaded " + url);
            if (OnPageStarted != null)
            {
                OnPageStarted(this, url);
            }
            if (OnPageProgressChanged != null)
            {
                OnPageProgressChanged(this, 1f);
            }
            if (OnPageFinished != null)
            {
                // Always reports status 200 after full progress. The plug-in reports the status
                // the server actually returned.
                OnPageFinished(this, 200, url);
            }
        }
    }
}
