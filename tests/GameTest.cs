/*
 * Base class for the game's xUnit tests. Its constructor gives each test fresh static state: it
 * nulls the non-public static fields of every closed HotSingleton<> base found in the two game
 * assemblies, does the same for Singleton<WindowManager> and GRoot, and empties
 * GameServer.requests. Start sets the platform, then builds and starts an ILContent with its
 * WebViewPanel. The other helpers find panel children and FairyGUI windows, capture console output
 * and advance time. Parallel runs are turned off for the assembly because every test shares these
 * statics.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FairyGUI;
using GameStone;
using UnityEngine;
using Xunit;
using ZeroHot;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ILGame.Tests
{
    /// <summary>
    /// Each test starts as the game does, on a fresh set of the game's static singletons.
    /// </summary>
    public abstract class GameTest
    {
        protected ILContent content;

        protected GameTest()
        {
            // The whole base chain is walked, so a class that derives from HotSingleton<T> through
            // another class is also reset. Only closed bases are used, because an open generic
            // type has no static fields that can be set.
            foreach (Type type in typeof(WebviewMgr).Assembly.GetTypes().Concat(typeof(UIWinMgr).Assembly.GetTypes()))
            {
                for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
                {
                    if (baseType.IsGenericType && !baseType.ContainsGenericParameters && baseType.GetGenericTypeDefinition() == typeof(HotSingleton<>))
                    {
                        Reset(baseType);
                    }
                }
            }
            // These two are not HotSingleton bases, so the scan above misses them and they are
            // reset here by name.
            Reset(typeof(Singleton<WindowManager>));
            Reset(typeof(GRoot));
            GameServer.requests.Clear();
        }

        /// <summary>
        /// Sets each non-public static field of the given type to null. For a HotSingleton this
        /// clears ins, so the next Ins access creates a new instance and calls Init on it.
        /// </summary>
        private static void Reset(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                field.SetValue(null, null);
            }
        }

        protected void Start(RuntimePlatform platform)
        {
            Application.platform = platform;
            content = new GameObject("GameStone").AddComponent<ILContent>();
            content.WebViewPanel = new GameObject("WebViewPanel");
            // Start is called last, after the platform and the WebViewPanel are in place, so the
            // game's startup sees both.
            content.Start();
        }

        protected GameObject Panel(string child = null)
        {
            // Panel() returns the WebViewPanel itself, and Panel(name) returns its child with that
            // name.
            return child == null ? content.WebViewPanel : content.WebViewPanel.transform.Find(child).gameObject;
        }

        protected static GComponent Window(string name)
        {
            // The cast assumes the named GRoot child is a Window; any other type throws
            // InvalidCastException.
            return ((Window)GRoot.inst.GetChild(name)).contentPane;
        }

        /// <summary>
        /// Swaps Console.Out for a StringWriter while the action runs and puts the old writer back
        /// in finally, so the console is restored even if the action throws. It returns all
        /// captured text, including what the stub's Log prints.
        /// </summary>
        protected static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Steps Time by the given seconds, 0.02 by default. Tests call it so that coroutines,
        /// delayed closes and page loads can move on.
        /// </summary>
        protected static void Frame(float seconds = 0.02f)
        {
            Time.Step(seconds);
        }
    }
}
