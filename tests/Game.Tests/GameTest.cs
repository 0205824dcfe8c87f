using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a new process would: a fresh world, an empty save folder, the
/// loopback server, the host's scene registry, and every static field back at its first value.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Directory.CreateTempSubdirectory("game-test-").FullName;

    protected GameTest()
    {
        Engine.PrefsFolder = prefs;
        Restart();
    }

    /// <summary>A new start of the game on the same save folder.</summary>
    protected static void Restart()
    {
        Engine.Reset();
        GameServer.Stop();
        FreshStart.Restore();
        GameServer.Start();
        GameHost.Register();
    }

    public void Dispose()
    {
        Engine.Reset();
        GameServer.Stop();
        Directory.Delete(prefs, true);
    }

    protected static DataTable Data { get { return Singleton<DataTable>.Instance; } }

    protected static MasterPopUpManager PopUps { get { return Singleton<MasterPopUpManager>.Instance; } }

    /// <summary>The base scene, as Unity starts it.</summary>
    protected static void Boot()
    {
        GameHost.BuildBase();
        GameHost.Settle();
    }

    /// <summary>A tap on a button (or an animation event), then frames until the game is idle.</summary>
    protected static void Tap(string type, string method, params string[] args)
    {
        GameHost.Tap(type, method, args);
        GameHost.Settle();
    }

    /// <summary>The scene stack, bottom first.</summary>
    protected static string Scenes { get { return GameHost.Scenes(); } }

    /// <summary>The open layers of the current scene, by type, oldest first.</summary>
    protected static string Layers
    {
        get { return string.Join(", ", GameHost.Layers().Where(l => l != null).Select(l => l.GetType().Name)); }
    }

    protected static T Live<T>() where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    /// <summary>Closes the top layer of the current scene the way its close animation does.</summary>
    protected static void Close<T>() where T : BCLayer
    {
        T layer = Live<T>();
        layer.EndLayer();
        layer.gameObject.SendMessage("OnCloseAniEnd");
        GameHost.Settle();
    }

    /// <summary>Closes the current scene's pop-ups from the top, queued ones included; returns them in order.</summary>
    protected static string CloseAll()
    {
        List<string> closed = new List<string>();
        GameObject root = BCSceneManager.Instance.CurrentScene().scene;
        List<BCLayer> layers = GameHost.Layers();
        for (BCLayer top; BCSceneManager.Instance.CurrentScene().scene == root && (top = layers.LastOrDefault(l => l != null)) != null && closed.Count < 9; )
        {
            closed.Add(top.GetType().Name);
            top.EndLayer();
            top.gameObject.SendMessage("OnCloseAniEnd");
            GameHost.Settle();
        }
        return string.Join(", ", closed);
    }

    /// <summary>The bundles downloaded from the loopback server, as the Resource scene does.</summary>
    protected static void Download()
    {
        bool done = false;
        GameBundleManager.BundleLogic.OnCompleteLoad += () => done = true;
        BCSceneManager.Instance.StartCoroutine(new GameBundleManager.BundleLogic().LoadBundles());
        Assert.True(Engine.RunUntil(() => done, 10));
    }

    /// <summary>Boot with the permission granted, then the intro's tap: the title screen.</summary>
    protected static void ToMain()
    {
        Day7AdPlugin.AndroidInterface.requestPermission();
        Boot();
        Tap("IntroManager", "EnterGame");
    }

    /// <summary>A saved game with its bundles downloaded, started from the title screen.</summary>
    protected static void ToMyRoom()
    {
        Data.LastName = "김";
        Data.UserName = "하나";
        Data.IsNewGame = false;
        ToMain();
        Download();
        Tap("MainManager", "StartBtnClicked");
    }
}

/// <summary>
/// The first value of every static field of the game, the start and the stand-ins (and the fields
/// of the stand-ins' fixed instances), so each test begins where a new process would.
/// </summary>
static class FreshStart
{
    class Saved
    {
        public FieldInfo field;
        public object owner, value;
        public object[] items;
    }

    static readonly List<Saved> saved = Snapshot();

    static List<Saved> Snapshot()
    {
        List<Saved> list = new List<Saved>();
        Assembly[] ours = { typeof(DataTable).Assembly, typeof(GameHost).Assembly, typeof(AudioController).Assembly };
        foreach (Type type in ours.SelectMany(a => a.GetTypes()))
        {
            if (type.ContainsGenericParameters || type == typeof(Engine) || type == typeof(PlayerPrefs) || type == typeof(GameServer) || type == typeof(GameHost) || type.IsDefined(typeof(CompilerGeneratedAttribute)))
            {
                continue;
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral)
                {
                    continue;
                }
                object value = f.GetValue(null);
                list.Add(Save(f, null, value));
                if (f.IsInitOnly && value != null && ours.Contains(value.GetType().Assembly) && !(value is UnityEngine.Object) && !value.GetType().IsArray)
                {
                    for (Type t = value.GetType(); t != typeof(object); t = t.BaseType)
                    {
                        foreach (FieldInfo g in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            list.Add(Save(g, value, g.GetValue(value)));
                        }
                    }
                }
            }
        }
        return list;
    }

    static Saved Save(FieldInfo f, object owner, object value)
    {
        object[] items = value is IDictionary d ? d.Cast<DictionaryEntry>().Cast<object>().ToArray()
                       : value is IList l ? l.Cast<object>().ToArray() : null;
        return new Saved { field = f, owner = owner, value = value, items = items };
    }

    public static void Restore()
    {
        foreach (Saved s in saved)
        {
            if (!s.field.IsInitOnly)
            {
                s.field.SetValue(s.owner, s.value);
            }
            if (s.value is Array a)
            {
                Array.Copy(s.items, a, s.items.Length);
            }
            else if (s.value is IDictionary d)
            {
                d.Clear();
                foreach (DictionaryEntry e in s.items)
                {
                    d.Add(e.Key, e.Value);
                }
            }
            else if (s.value is IList l)
            {
                l.Clear();
                foreach (object item in s.items)
                {
                    l.Add(item);
                }
            }
        }
    }
}
