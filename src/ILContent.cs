/*
 * The game's entry component: its Start hands itself to the webview manager for setup.
 */
using UnityEngine;
using ILGame;

namespace GameStone
{
    public class ILContent : MonoBehaviour
    {
        public GameObject WebViewPanel;

        public void Start()
        {
            WebviewMgr.Ins.InitWebview(this);
        }
    }
}
