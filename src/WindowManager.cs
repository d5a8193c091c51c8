/*
 * A generic lazy singleton and a registry of windows. WindowManager keeps one BaseWindow per type.
 * Open creates the window on first use, shows it and passes the args to OnOpen. Close hides it but
 * keeps it for the next Open.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

namespace ILGame
{
    public class Singleton<T> where T : new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    // Created on the first read and kept for the rest of the process.
                    instance = new T();
                }
                return instance;
            }
        }
    }

    /// <summary>
    /// The window WindowManager opens: its content pane is the package component of its name, and
    /// each open hands it the args.
    /// </summary>
    public abstract class BaseWindow : Window
    {
        public BaseWindow()
        {
            name = GetType().Name;
            // The pane is the UI_Common component named after the concrete class; for example,
            // TipsWindow loads "TipsWindow". This runs in the base constructor, so subclass
            // constructors can already use contentPane.
            contentPane = UIPackage.CreateObject("UI_Common", name).asCom;
        }

        public abstract void OnOpen(object[] args);
    }

    public class WindowManager
    {
        private Dictionary<Type, BaseWindow> windows = new Dictionary<Type, BaseWindow>();

        public void Open<T>(params object[] args) where T : BaseWindow, new()
        {
            BaseWindow win;
            if (!windows.TryGetValue(typeof(T), out win))
            {
                win = new T();
                windows[typeof(T)] = win;
            }
            // Show comes before OnOpen, so OnOpen fills a window that is already shown. Opening a
            // window that is already open runs OnOpen again with the new args.
            win.Show();
            win.OnOpen(args);
        }

        public bool IsOpenWindow<T>() where T : BaseWindow
        {
            BaseWindow win;
            // False both for a type that was never opened and for one that is now hidden.
            return windows.TryGetValue(typeof(T), out win) && win.isShowing;
        }

        public void Close<T>() where T : BaseWindow
        {
            BaseWindow win;
            if (windows.TryGetValue(typeof(T), out win))
            {
                win.Hide();
            }
        }
    }
}
