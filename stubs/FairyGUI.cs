// Stand-in for FairyGUI, the UI renderer: only the members the game's code calls. No published UI
// package is here, so a component is made blank under the name asked for, and what the screen would
// show is printed.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void EventCallback0();

    public class EventListener
    {
        private EventCallback0 callbacks;

        public bool isEmpty
        {
            get { return callbacks == null; }
        }

        public void Add(EventCallback0 callback)
        {
            callbacks -= callback;
            callbacks += callback;
        }

        public void Remove(EventCallback0 callback)
        {
            callbacks -= callback;
        }

        public void Call()
        {
            if (callbacks != null)
            {
                callbacks();
            }
        }
    }

    public class GObject
    {
        public string name = "";
        public int sortingOrder;
        public readonly EventListener onClick = new EventListener();
        public readonly EventListener onRemovedFromStage = new EventListener();
        private string mText;

        public GComponent parent { get; internal set; }

        public string text
        {
            get { return mText; }
            set
            {
                mText = value;
                Console.WriteLine((parent != null ? parent.name + "/" : "") + name + ": " + value);
            }
        }

        public GComponent asCom
        {
            get { return this as GComponent; }
        }

        public GButton asButton
        {
            get { return this as GButton; }
        }

        public void RemoveFromParent()
        {
            if (parent != null)
            {
                parent.RemoveChild(this);
            }
        }

        public void Dispose()
        {
            RemoveFromParent();
            Console.WriteLine(name + " disposed");
        }
    }

    public class GComponent : GObject
    {
        private readonly List<GObject> children = new List<GObject>();

        /// <summary>
        /// A child the unwritten UI package would hold is made on the first ask, as a button, so that
        /// it reads as a component or a button alike.
        /// </summary>
        public GObject GetChild(string name)
        {
            GObject child = children.Find(c => c.name == name);
            if (child == null)
            {
                child = new GButton { name = name };
                AddChild(child);
            }
            return child;
        }

        public void AddChild(GObject child)
        {
            if (child.parent != this)
            {
                child.RemoveFromParent();
                children.Add(child);
                child.parent = this;
            }
        }

        public void RemoveChild(GObject child)
        {
            if (children.Remove(child))
            {
                child.parent = null;
                child.onRemovedFromStage.Call();
            }
        }
    }

    public class GButton : GComponent
    {
        public bool selected;
    }

    public class UIPackage
    {
        /// <summary>
        /// Always gives a blank component with the requested name, whatever the package. FairyGUI
        /// gives null when the package or component cannot be found.
        /// </summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            return new GComponent { name = resName };
        }
    }

    public class GRoot : GComponent
    {
        private static GRoot mInst;
        private readonly List<GObject> popups = new List<GObject>();

        public static GRoot inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new GRoot { name = "GRoot" };
                }
                return mInst;
            }
        }

        public void ShowPopup(GObject popup)
        {
            AddChild(popup);
            if (!popups.Contains(popup))
            {
                popups.Add(popup);
            }
            Console.WriteLine("popup " + popup.name + " shown, sorting order " + popup.sortingOrder);
        }

        /// <summary>
        /// Hides that popup, or every popup when none is named, as a click outside them does.
        /// </summary>
        public void HidePopup(GObject popup = null)
        {
            foreach (GObject shown in popups.ToArray())
            {
                if (popup == null || popup == shown)
                {
                    popups.Remove(shown);
                    if (shown.parent == this)
                    {
                        RemoveChild(shown);
                        Console.WriteLine("popup " + shown.name + " hidden");
                    }
                }
            }
        }
    }

    public class Window : GComponent
    {
        /// <summary>
        /// A plain field in this stub. In FairyGUI, setting contentPane also adds it as a child of
        /// the window.
        /// </summary>
        public GComponent contentPane;

        public bool isShowing
        {
            get { return parent != null; }
        }

        public void Show()
        {
            GRoot.inst.AddChild(this);
            Console.WriteLine("window " + name + " shown");
        }

        public void Hide()
        {
            if (isShowing)
            {
                RemoveFromParent();
                Console.WriteLine("window " + name + " hidden");
            }
        }
    }
}
