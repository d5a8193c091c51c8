// Stand-in for the Zero framework (Zero and ZeroHot): only the members the game's code calls. Assets
// are blank placeholders and a view's window is printed as it opens and closes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Zero
{
    public static class Log
    {
        public static void Zero1(string message)
        {
            Console.WriteLine(message);
        }

        public static void error(string message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    public static class PathUtils
    {
        public static bool IsEditor
        {
            get { return Application.platform == RuntimePlatform.WindowsEditor; }
        }
    }
}

namespace ZeroHot
{
    public abstract class HotSingleton<T> where T : HotSingleton<T>, new()
    {
        private static T ins;

        public static T Ins
        {
            get
            {
                if (ins == null)
                {
                    ins = new T();
                    ins.Init();
                }
                return ins;
            }
        }

        protected abstract void Init();

        public abstract void Destroy();
    }

    public class ResMgr : HotSingleton<ResMgr>
    {
        public T Load<T>(string abName, string assetName) where T : UnityEngine.Object
        {
            return new GameObject(Path.GetFileNameWithoutExtension(assetName)) as T;
        }

        protected override void Init()
        {
        }

        public override void Destroy()
        {
        }
    }

    public abstract class AView
    {
        public GameObject gameObject { get; internal set; }

        public virtual void OnInit(object data)
        {
        }

        public void Close()
        {
            UIWinMgr.Ins.openViews.Remove(this);
            UnityEngine.Object.Destroy(gameObject);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            MonoBehaviour.Start(gameObject, routine);
        }
    }

    public class UIWinMgr : HotSingleton<UIWinMgr>
    {
        public readonly List<AView> openViews = new List<AView>();

        public T Open<T>(object data = null, bool isBlur = true, bool isCloseOthers = true) where T : AView, new()
        {
            T view = new T();
            view.gameObject = new GameObject(typeof(T).Name);
            openViews.Add(view);
            Console.WriteLine(typeof(T).Name + " opened");
            view.OnInit(data);
            return view;
        }

        public void OpenAsync<T>(object data = null) where T : AView, new()
        {
            Open<T>(data);
        }

        protected override void Init()
        {
        }

        public override void Destroy()
        {
        }
    }
}
