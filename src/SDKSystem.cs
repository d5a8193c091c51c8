/*
 * Enumerations naming webview events and messages. The SDK event types have fixed values 0 to 3,
 * and ON_WEBVIEW_EVENT follows as 4.
 */
namespace ILGame
{
    public class SDKSystem
    {
        public enum SDKEventType
        {
            ON_WEBVIEW_STARTED = 0,
            ON_WEBVIEW_FINISHED = 1,
            ON_WEBVIEW_PROGRESS = 2,
            ON_WEBVIEW_ERROR = 3,
            ON_WEBVIEW_EVENT,
        }
    }

    public enum WebViewJumType
    {
        CLOSE,
    }

    public enum WebViewMsgEnum
    {
        CLOSE_WEBVIEW,
    }
}
