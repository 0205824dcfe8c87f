using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part, shared by the example and the tests: what the scene and prefab files hold that the
/// code needs beyond the blank placeholders, the base scene, and the player's taps and typing.
/// </summary>
public static class GameHost
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static bool hooked;

    /// <summary>
    /// Registers every scene and named prefab (again after each Engine.Reset) and, once, the setups.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Base", typeof(baseManager), typeof(GoldManager), typeof(Day7OfferwallAds), typeof(MasterPopUpManager));
        Engine.RegisterScene("Intro", typeof(IntroManager));
        Engine.RegisterScene("PermissionScene", typeof(Permission));
        Engine.RegisterScene("Main", typeof(MainManager));
        // Its pop-ups (download failure, name entry) need a BCScene on the root.
        Engine.RegisterScene("Resource", typeof(GameBundleManager), typeof(BCScene));
        Engine.RegisterScene("MyRoom", typeof(MyRoomManager), typeof(TimeEventRewardManager));
        Engine.RegisterScene("Story", typeof(StoryManager), typeof(DialogueManager), typeof(StoryObject));
        Engine.RegisterScene("StoryCover", typeof(StoryCoverManager));
        Engine.RegisterScene("Competition", typeof(CompetitionManager));
        Engine.RegisterScene("Date", typeof(DateManager));
        Engine.RegisterScene("Record", typeof(RecordManager));
        Engine.RegisterScene("Ending", typeof(EndingManager));
        Engine.RegisterScene("HisRoom", typeof(HisRoomManager));
        Engine.RegisterScene("Prologue", typeof(PrologueManager));

        Type[] boys = { typeof(HeroineCharacter), typeof(Boy1Character), typeof(Boy2Character), typeof(Boy3Character), typeof(Boy4Character), typeof(Boy5Character) };
        for (int i = 0; i < DataTable.chPrefabName.Length; i++)
        {
            Engine.RegisterPrefab(DataTable.chPrefabName[i], i < boys.Length ? boys[i] : typeof(NPCCharacter));
        }
        for (int i = 1; i <= 5; i++)
        {
            Engine.RegisterPrefab("state_" + i, typeof(PrologueState));
        }
        Engine.RegisterPrefab("insertImage", typeof(UIAtlas));

        if (hooked)
        {
            return;
        }
        hooked = true;

        Engine.Setup<baseManager>(b => b.Fade.AddComponent<UISprite>());
        Engine.Setup<MasterPopUpManager>(m =>
        {
            m.GoldBar = Part<GoldBar>(m, "GoldBar", m.GoldBar).gameObject;
            // The top bar's share panel with its follow links.
            m.Share = Part<ShareManager>(m, "Share", m.Share).gameObject;
            // The title text shows and hides with the title bar.
            m.titleTxt.transform.parent = m.title.transform;
        });
        Engine.Setup<Permission>(p =>
        {
            Transform panel = Child(p, "Camera/Panel");
            Child(panel, "Container/2DSprite_Main", typeof(UI2DSprite));
            Child(panel, "Container/2DSprite_Touch", typeof(UI2DSprite));
            Child(panel, "Popup/2DSprite_Popup/2D Sprite", typeof(UI2DSprite));
            Child(panel, "Popup/2DSprite_Popup/2DSprite_btn", typeof(UI2DSprite), typeof(BoxCollider)).GetComponent<BoxCollider>().enabled = false;
            Child(panel, "Popup").gameObject.SetActive(false);
            p.checkSprite = new[] { new Sprite { name = "check_off" }, new Sprite { name = "check_on" } };
            p.startSprite = new[] { new Sprite { name = "start_off" }, new Sprite { name = "start_on" } };
        });
        Engine.Setup<MainManager>(m =>
        {
            m.soundBtn.gameObject.AddComponent<UIButton>();
            // The start and record buttons' captions come from the language files.
            Child(m, "startLabel", typeof(UILabel), typeof(TransLanguageNGUI)).GetComponent<TransLanguageNGUI>().TextKey = "title_start";
            Child(m, "recordLabel", typeof(UILabel), typeof(TransLanguageNGUI)).GetComponent<TransLanguageNGUI>().TextKey = "title_record";
        });
        Engine.Setup<MyRoomManager>(m =>
        {
            // Only the scene root; the shops' own placeholder rooms are dropped below.
            if (m.name != "MyRoom")
            {
                return;
            }
            m.myRoomBtns = Objects(m, "myRoomBtn", 4);
            // The first button's caption is its first child.
            Part<UISprite>(m.myRoomBtns[0].transform, "txt");
            // The three shops are closed panels of the room, each ending the others when it opens.
            HeroineShop heroine = Part<HeroineShop>(m, "HeroineShop");
            CoupleShop couple = Part<CoupleShop>(m, "CoupleShop");
            SpecialShop special = Part<SpecialShop>(m, "SpecialShop");
            GameObject[] shops = { heroine.gameObject, couple.gameObject, special.gameObject };
            heroine.myroom = Link(heroine.myroom, m);
            couple.myroom = Link(couple.myroom, m);
            special.myroom = Link(special.myroom, m);
            heroine.otherShops = new[] { shops[1], shops[2] };
            couple.otherShops = new[] { shops[0], shops[2] };
            special.otherShops = new[] { shops[0], shops[1] };
            heroine.partItems = Parts<EquipItemManager>(heroine, "partItem", 5);
            foreach (GameObject shop in shops)
            {
                shop.SetActive(false);
            }
        });
        Engine.Setup<StoryManager>(s =>
        {
            // The story root carries the dialogue and its objects; they point at each other.
            DialogueManager d = s.GetComponent<DialogueManager>();
            StoryObject o = s.GetComponent<StoryObject>();
            if (d == null || o == null)
            {
                return;
            }
            s.dialogue = Link(s.dialogue, d);
            d.StoryScene = Link(d.StoryScene, s);
            d.obj = Link(d.obj, o);
            o.Dialogue = Link(o.Dialogue, d);
            o.ph_Alarm.obj = Link(o.ph_Alarm.obj, o);
            // The phone and the illustration are hidden until a row opens them.
            o.phone.gameObject.SetActive(false);
            o.illust.gameObject.SetActive(false);
        });
        Engine.Setup<StoryCharacter>(c => c.Positions = Parts<Transform>(c, "Position", 3));
        Engine.Setup<Choice>(c =>
        {
            c.ChoiceBtn = Parts<UIButton>(c, "ChoiceBtn", 3).Select(b => b.gameObject).ToArray();
            foreach (GameObject b in c.ChoiceBtn)
            {
                b.AddComponent<UISprite>();
            }
            c.marks = Objects(c, "mark", 3);
        });
        Engine.Setup<PhoneAlarm>(a => a.gameObject.AddComponent<BoxCollider>());
        Engine.Setup<Phone>(p =>
        {
            p.ScrollView?.gameObject.AddComponent<UIPanel>();
            // The other side's bubble, a template with its own bubble inside, deeper than placeholders go.
            p.bMessage = Part<boyMessage>(p, "bMessage", p.bMessage);
        });
        Engine.Setup<StoryCoverManager>(s => s.coverColor = new Color[Enum.GetValues(typeof(StoryCoverManager.CoverType)).Length]);
        Engine.Setup<DateManager>(d =>
        {
            // Awake makes the heroine; the toggles pick the page.
            d.Heroine = Link(d.Heroine, null);
            d.toggles = Parts<UIToggle>(d, "toggle", 5);
            for (int i = 0; i < d.toggles.Length; i++)
            {
                UIToggle toggle = d.toggles[i];
                int num = i;
                toggle.gameObject.AddComponent<TweenPosition>();
                toggle.onChange.Add(new EventDelegate(() => d.onToggleChange(toggle.value, num)));
            }
            d.places = Parts<UILabel>(d, "place", 2);
        });
        Engine.Setup<RecordManager>(r =>
        {
            r.pictures = Parts<UI2DSprite>(r, "picture", Enum.GetValues(typeof(RecordManager.UnLockInfo)).Length);
            r.openBtns = Parts<BoxCollider>(r, "openBtn", r.pictures.Length);
        });
        Engine.Setup<EndingManager>(e => e.endingBtns = Parts<UIButton>(e, "endingBtn", DataTable.EndingConditionP.Length + 1).ToList());
        Engine.Setup<HisRoomManager>(h =>
        {
            h.Items = Parts<EquipItemManager>(h, "Item", 2);
            h.locks = Objects(h, "lock", 2).ToList();
        });
        Engine.Setup<Character>(c =>
        {
            // One sprite per PART; the heroine and the boys are dressed by the shop. A boy's parts
            // start with a default sprite each.
            Type part = c.GetType().GetNestedType("PART");
            c.parts = (part == null ? new string[0] : Enum.GetNames(part)).Select(n => Part<UI2DSprite>(c, n)).ToArray();
            if (!(c is HeroineCharacter))
            {
                foreach (UI2DSprite s in c.parts)
                {
                    s.sprite2D = new Sprite { name = s.name };
                }
            }
            int idx = Array.IndexOf(DataTable.chPrefabName, c.name);
            if (idx >= 0 && idx < DataTable.EquipableCharCount)
            {
                c.chIdx = idx;
                c.isEquipableCharacter = true;
            }
        });
        Engine.Setup<HeroineCharacter>(h => h.Presents = Objects(h, "Present", DataTable.EndingConditionP.Length));
        Engine.Setup<AnswerBuyPopUp>(p => p.character = Parts<UI2DSprite>(p, "character", 1));
        Engine.Setup<SpinOffPopUp>(p => p.character = Parts<UI2DSprite>(p, "character", 1));
        Engine.Setup<LikeCheckPopUp>(p => p.likeLabel = Parts<UILabel>(p, "likeLabel", DataTable.EndingConditionP.Length));
        Engine.Setup<SpecialEventPopUp>(p => p.marks = Objects(p, "mark", 3));
        Engine.Setup<SNSImageShare>(s => s.rewardLabel = Parts<UILabel>(s, "rewardLabel", 1));
        // The share card's screenshot camera; its collider gives the capture size, the screen's.
        Engine.Setup<screenShot>(s =>
        {
            s.gameObject.AddComponent<BoxCollider>().size = new Vector3(720, 1280, 0);
            s.gameObject.AddComponent<Camera>();
        });
        Engine.Setup<ShareManager>(s =>
        {
            s.goBtns = Parts<UILabel>(s, "goBtn", 4).Select(l => l.gameObject).ToArray();
            s.nReward = 50;
            foreach (GameObject b in s.goBtns)
            {
                Child(b.transform, "Sprite");
            }
        });
        Engine.Setup<PackagePopUp>(p =>
        {
            // The two package prefabs differ in their package and product.
            bool second = p.name == "PackagePopUp2";
            p.packageID = second ? "pkg_2" : "pkg_1";
            p.IAP_sku_Android = second ? "package_5500" : "package_9999";
        });
        Engine.Setup<MinicutPopUp>(p =>
        {
            if (p.name == "InsertImagePopUp")
            {
                p.bundleType = GameBundleManager.BundleName.insertimg;
            }
        });
    }

    /// <summary>
    /// Loads the base scene (the one Unity starts with) and returns its root.
    /// </summary>
    public static GameObject BuildBase()
    {
        SceneManager.LoadScene("Base", LoadSceneMode.Additive);
        return SceneManager.GetSceneByName("Base").GetRootGameObjects()[0];
    }

    /// <summary>
    /// Runs frames until no scene change has been waiting for half a second (at most 5 s), so the
    /// coroutines a tap starts and the scene changes they ask for are done.
    /// </summary>
    public static void Settle()
    {
        ICollection changes = (ICollection)typeof(BCSceneManager).GetField("changes", Members).GetValue(BCSceneManager.Instance);
        int quiet = 0;
        Engine.RunUntil(() => (quiet = changes.Count == 0 ? quiet + 1 : 0) > 30, 5f);
    }

    /// <summary>
    /// Calls the method (private too) on the live component of that type, active ones first, with
    /// the arguments converted to its parameter types.
    /// </summary>
    public static object Tap(string typeName, string method, params string[] args)
    {
        Component c = Find(typeName);
        MethodInfo m = Hierarchy(c.GetType()).SelectMany(t => t.GetMethods(Members))
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null)
        {
            throw new ArgumentException(typeName + " has no method " + method + " taking " + args.Length + " arguments");
        }
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            values[i] = Convert(args[i], ps[i].ParameterType);
        }
        try
        {
            return m.Invoke(c, values);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
            return null;
        }
    }

    /// <summary>
    /// Types text into a field of the live component: an input's value, a label's text, else the
    /// converted value.
    /// </summary>
    public static void Set(string typeName, string field, string text)
    {
        Component c = Find(typeName);
        FieldInfo f = Hierarchy(c.GetType()).Select(t => t.GetField(field, Members)).FirstOrDefault(x => x != null);
        if (f == null)
        {
            throw new ArgumentException(typeName + " has no field " + field);
        }
        object v = f.GetValue(c);
        if (v is UIInput input)
        {
            input.value = text;
        }
        else if (v is UILabel label)
        {
            label.text = text;
        }
        else
        {
            f.SetValue(c, Convert(text, f.FieldType));
        }
    }

    /// <summary>
    /// The scene stack's names, bottom first.
    /// </summary>
    public static string Scenes()
    {
        IEnumerable stack = (IEnumerable)typeof(BCSceneManager).GetField("stack", Members).GetValue(BCSceneManager.Instance);
        return string.Join(" > ", stack.Cast<BCSceneManager.SceneInfo>().Select(i => i.name));
    }

    /// <summary>
    /// The open layers of the current scene, oldest first; none while it loads.
    /// </summary>
    public static List<BCLayer> Layers()
    {
        GameObject root = BCSceneManager.Instance.CurrentScene().scene;
        return root == null ? new List<BCLayer>() : (List<BCLayer>)typeof(BCScene).GetField("layers", Members).GetValue(root.GetComponent<BCScene>());
    }

    /// <summary>
    /// The scene stack, the open layers of the current scene, the gold and every active label.
    /// </summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scenes: " + Scenes());
        s.AppendLine("layers: " + string.Join(", ", Layers().Where(l => l != null).Select(l => l.GetType().Name)));
        s.AppendLine("gold: " + Singleton<DataTable>.Instance.Gold);
        foreach (UILabel label in Roots().SelectMany(g => g.GetComponentsInChildren<UILabel>()))
        {
            if (label.text != string.Empty)
            {
                s.AppendLine("  " + label.name + ": " + label.text.Replace("\n", " "));
            }
        }
        return s.ToString();
    }

    static Component Find(string typeName)
    {
        Type type = typeof(DataTable).Assembly.GetType(typeName) ?? typeof(UILabel).Assembly.GetType(typeName);
        if (type == null || !typeof(Component).IsAssignableFrom(type))
        {
            throw new ArgumentException("no component type " + typeName);
        }
        Component c = (Component)UnityEngine.Object.FindObjectOfType(type)
            ?? Roots().SelectMany(g => g.GetComponentsInChildren<Component>(true)).FirstOrDefault(type.IsInstanceOfType);
        if (c == null)
        {
            throw new ArgumentException("no live " + typeName);
        }
        return c;
    }

    static IEnumerable<GameObject> Roots()
    {
        return Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects());
    }

    static IEnumerable<Type> Hierarchy(Type t)
    {
        for (; t != null; t = t.BaseType)
        {
            yield return t;
        }
    }

    static object Convert(string text, Type type)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            // A live object by its name, or its component of that type.
            GameObject g = GameObject.Find(text) ?? throw new ArgumentException("no live object " + text);
            return type == typeof(GameObject) ? g : g.GetComponent(type);
        }
        return type.IsEnum ? Enum.Parse(type, text, true) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A child carrying T, built as a prefab part: its own placeholders and setups.
    /// </summary>
    static T Part<T>(Component parent, string name, UnityEngine.Object replaces = null) where T : Component
    {
        Link<UnityEngine.Object>(replaces, null);
        GameObject g = Engine.CreatePrefab(name, typeof(T));
        g.transform.parent = parent.transform;
        return g.GetComponent<T>();
    }

    static T[] Parts<T>(Component parent, string name, int count) where T : Component
    {
        return Enumerable.Range(0, count).Select(i => Part<T>(parent, name + i)).ToArray();
    }

    static GameObject[] Objects(Component parent, string name, int count)
    {
        return Parts<Transform>(parent, name, count).Select(t => t.gameObject).ToArray();
    }

    /// <summary>
    /// Points a field at an object of the scene instead of its blank placeholder, which is dropped.
    /// </summary>
    static T Link<T>(T placeholder, T target) where T : UnityEngine.Object
    {
        GameObject g = placeholder as GameObject ?? (placeholder as Component)?.gameObject;
        if (g != null && g != (target as GameObject ?? (target as Component)?.gameObject))
        {
            g.transform.parent = null;
        }
        return target;
    }

    /// <summary>
    /// The named child path under parent, made where missing; the last one carries the components.
    /// </summary>
    static Transform Child(Component parent, string path, params Type[] components)
    {
        Transform t = parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform next = t.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.parent = t;
            }
            t = next;
        }
        foreach (Type type in components)
        {
            t.gameObject.AddComponent(type);
        }
        return t;
    }
}
