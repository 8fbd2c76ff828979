// Stand-in for the game's Unity scene and prefab assets: builds the objects the scene file and the prefabs
// would hold (the game's real scripts on blank objects, serialized fields filled by name, blank art).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace HexPlayer
{
    public static class Scene
    {
        /// <summary>Canvas scale from the 640-wide reference to the 1080x1920 screen (world units = pixels).</summary>
        public static float CanvasScale { get { return Screen.width / 640f; } }
        /// <summary>The opponent's canvas sits this far right of the screen, so its cells never overlap the player's.</summary>
        public const float AIOffset = 4000;

        static readonly Assembly GameAssembly = typeof(Global).Assembly;

        /// <summary>Components each script reads from its own object (GetComponent in Awake).</summary>
        static readonly Dictionary<string, Type[]> Own = new Dictionary<string, Type[]>
        {
            { "Block", new[] { typeof(Image) } },
            { "Grid", new[] { typeof(Image), typeof(CircleCollider2D) } },
            { "AIGrid", new[] { typeof(Image), typeof(CircleCollider2D) } },
            { "TipGrid", new[] { typeof(Image) } },
            { "Effect", new[] { typeof(Image) } },
            { "ComboTag", new[] { typeof(Text), typeof(CanvasGroup) } },
            { "ComboEffect", new[] { typeof(CanvasGroup) } },
            { "TagText", new[] { typeof(Text), typeof(CanvasGroup) } },
            { "ScoreTag", new[] { typeof(Text), typeof(CanvasGroup) } },
            { "ScoreShow", new[] { typeof(Text) } },
            { "AIScoreShow", new[] { typeof(Text) } },
            { "TipHand", new[] { typeof(CanvasGroup), typeof(Image) } },
            { "HandTip", new[] { typeof(Image) } },
            { "AIView", new[] { typeof(CanvasGroup) } },
            { "RubbishBin", new[] { typeof(Image), typeof(Button) } },
            { "NewPlayerMask", new[] { typeof(Image) } },
            { "PauseBoard", new[] { typeof(Image) } },
            { "GeneralLeaderList", new[] { typeof(ScrollRect) } },
            { "TimeLeaderList", new[] { typeof(ScrollRect) } },
            { "ShowSkinScroll", new[] { typeof(ScrollRect) } },
            { "SkinItemImage", new[] { typeof(Image) } },
            { "SkinItemTextColor", new[] { typeof(Text) } },
            { "PlayerDataItem", new[] { typeof(Image) } },
        };

        /// <summary>Script types that are references set at run time, never serialized children.</summary>
        static readonly HashSet<string> RunTimeRefs = new HashSet<string> { "Plan", "AIPlan", "Grid", "AIGrid", "Block", "ComboTag", "Player" };

        static Sprite blank;

        /// <summary>A blank sprite (art is not here).</summary>
        public static Sprite Blank()
        {
            if (blank == null)
            {
                blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            }
            return blank;
        }

        static RectTransform Rect(GameObject go)
        {
            return (RectTransform)go.transform;
        }

        static GameObject Child(GameObject parent, string name, Vector3 local)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            go.transform.localPosition = local;
            return go;
        }

        /// <summary>Puts a script with the components it reads on an object and fills its serialized fields.</summary>
        static Component Attach(GameObject go, Type script)
        {
            Type[] own;
            for (Type t = script; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (Own.TryGetValue(t.Name, out own))
                {
                    foreach (Type c in own)
                    {
                        if (go.GetComponent(c) == null)
                        {
                            go.AddComponent(c);
                        }
                    }
                }
            }
            if (typeof(Form).IsAssignableFrom(script) && go.GetComponent<CanvasGroup>() == null)
            {
                go.AddComponent<CanvasGroup>();
            }
            Component s = go.GetComponent(script);
            if (s == null)
            {
                s = go.AddComponent(script);
            }
            Fill(s, go);
            Content(go);
            return s;
        }

        /// <summary>A scroll view's content object, where its rows or pages go.</summary>
        static void Content(GameObject go)
        {
            ScrollRect sr = go.GetComponent<ScrollRect>();
            if (sr != null && sr.content == null)
            {
                sr.content = (RectTransform)Child(go, "Content", Vector3.zero).transform;
            }
        }

        /// <summary>Fills every empty serialized field of a script, as the prefab/scene would have it.</summary>
        static void Fill(Component s, GameObject go)
        {
            for (Type t = s.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<NonSerializedAttribute>() != null)
                    {
                        continue;
                    }
                    object v = f.GetValue(s);
                    if (v != null && !(v is UnityEngine.Object && (UnityEngine.Object)v == null))
                    {
                        continue;
                    }
                    object nv = Make(f.FieldType, f.Name, go);
                    if (nv != null)
                    {
                        f.SetValue(s, nv);
                    }
                }
            }
        }

        static object Make(Type ft, string name, GameObject go)
        {
            if (ft == typeof(Sprite))
            {
                return Blank();
            }
            if (ft == typeof(Sprite[]))
            {
                Sprite[] sps = new Sprite[8];
                for (int i = 0; i < sps.Length; i++)
                {
                    sps[i] = Blank();
                }
                return sps;
            }
            if (ft == typeof(GameObject) && (name == "PREFAB" || name.EndsWith("Prefab")))
            {
                // A prefab reference: its own blank asset, not part of the object.
                GameObject asset = EngineLoop.CreatePrefab(name);
                asset.AddComponent<Image>();
                return asset;
            }
            if (ft == typeof(GameObject))
            {
                GameObject c = Child(go, name, Vector3.zero);
                c.AddComponent<CanvasGroup>();
                c.AddComponent<Image>();
                return c;
            }
            if (ft == typeof(Transform) || ft == typeof(RectTransform))
            {
                return Child(go, name, Vector3.zero).transform;
            }
            if (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)
            {
                return null;
            }
            if (ft.Assembly == GameAssembly && RunTimeRefs.Contains(ft.Name))
            {
                return null;
            }
            Component own = go.GetComponent(ft);
            if (own != null && (ft == typeof(CanvasGroup) || ft == typeof(Image) || ft == typeof(Text) || ft == typeof(ScrollRect)))
            {
                return own;
            }
            // A holder between the object and the field's component, since the code hides fields' parents
            // (Cost.transform.parent.gameObject.SetActive) without meaning the whole form.
            GameObject holder = Child(go, name + "Box", Vector3.zero);
            GameObject field = Child(holder, name, Vector3.zero);
            if (ft.Assembly == GameAssembly)
            {
                return Attach(field, ft);
            }
            Component made = field.AddComponent(ft);
            Content(field);
            return made;
        }

        static GameObject Prefab(string path, Type script)
        {
            GameObject go = EngineLoop.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
            if (script != null)
            {
                Attach(go, script);
            }
            else
            {
                go.AddComponent<Image>();
            }
            Resources.Register(path, go);
            return go;
        }

        /// <summary>Placeholder prefabs at the Resources paths the code loads: "Form/&lt;form&gt;" for every form,
        /// "&lt;script&gt;" for every other script, and the art-only effects.</summary>
        static void Prefabs()
        {
            foreach (Type t in GameAssembly.GetTypes())
            {
                if (!t.IsSubclassOf(typeof(MonoBehaviour)) || t.IsAbstract || t.ContainsGenericParameters)
                {
                    continue;
                }
                if (t.IsSubclassOf(typeof(Form)))
                {
                    Prefab("Form/" + t.Name, t);
                }
                else
                {
                    Prefab(t.Name, t);
                }
            }
            foreach (string art in new[] { "xingguang", "baozibaozha", "pingguobaozha" })
            {
                Prefab(art, null);
            }
        }

        static GameObject PrefabOf(string path)
        {
            return Resources.Load<GameObject>(path);
        }

        static T Put<T>(GameObject parent, Vector3 local) where T : Component
        {
            return (T)Attach(Child(parent, typeof(T).Name, local), typeof(T));
        }

        static GameObject Canvas<T>(Vector3 position) where T : MyCanvas
        {
            GameObject go = new GameObject(typeof(T).Name);
            Rect(go).sizeDelta = new Vector2(640, 640f * Screen.height / Screen.width);
            go.transform.position = position;
            go.transform.localScale = Vector3.one * CanvasScale;
            Attach(go, typeof(T));
            return go;
        }

        /// <summary>A board cell: hexagon size, a round collider for the drop, the skin image, the tier-7 star
        /// (a button with the blinking Bilin, hidden until a 7 is placed).</summary>
        static GameObject Cell(GameObject cell, bool isAI)
        {
            Rect(cell).sizeDelta = new Vector2(80, 92);
            cell.GetComponent<CircleCollider2D>().radius = 40;
            SkinItem(cell, true, isAI);
            Button star = isAI ? cell.GetComponent<AIGrid>().bilinStar : cell.GetComponent<Grid>().bilinStar;
            Attach(star.gameObject, typeof(Bilin));
            star.gameObject.SetActive(false);
            return cell;
        }

        static void SkinItem(GameObject go, bool isGrid, bool isAI)
        {
            SkinItemImage item = go.AddComponent<SkinItemImage>();
            item.isGrid = isGrid;
            item.isBlock = !isGrid;
            item.isAI = isAI;
        }

        /// <summary>The share card planes (classic and versus) and the control that renders them.</summary>
        static void ShareTexture()
        {
            GameObject go = new GameObject("ShareTexture");
            go.transform.position = Vector3.left * Scene.AIOffset;
            ShareTexturePlane[] planes = new ShareTexturePlane[2];
            for (int i = 0; i < 2; i++)
            {
                planes[i] = Put<ShareTexturePlane>(go, Vector3.zero);
                planes[i].planeType = (ShareTexturePlane.PlaneType)i;
            }
            ((ShareTextureControl)Attach(go, typeof(ShareTextureControl))).planes = planes;
        }

        /// <summary>The scene: all objects are made between BeginSceneLoad and EndSceneLoad, so every Awake
        /// runs (in creation order) before any Start.</summary>
        public static void Build()
        {
            blank = null;
            Prefabs();

            // Prefabs the scene's scripts reference directly: board cells (with a collider for the drop and the
            // tier-7 star), tiles, the hint board of TipGridForm, the skin carousel's pages, the lost-connection form.
            GameObject gridPrefab = Cell(PrefabOf("Grid"), false);
            GameObject aiGridPrefab = Cell(PrefabOf("AIGrid"), true);
            GameObject blockPrefab = PrefabOf("Block");
            Rect(blockPrefab).sizeDelta = new Vector2(80, 92);
            SkinItem(blockPrefab, false, false);
            GameObject tipGridPrefab = PrefabOf("TipGrid");
            Rect(tipGridPrefab).sizeDelta = new Vector2(80, 92);
            Put<TipGridControl>(PrefabOf("Form/TipGridForm"), Vector3.zero).TipGridPrefab = tipGridPrefab;
            ShowSkinScroll sss = PrefabOf("Form/ChooseSkinForm").GetComponentInChildren<ShowSkinScroll>(true);
            for (int i = 0; i < 3; i++)
            {
                Child(sss.GetComponent<ScrollRect>().content.gameObject, "Page" + i, Vector3.right * 640 * i);
                sss.BGS[i] = Resources.Load<Sprite>("SkinBG" + i);   // a background per skin
            }
            sss.SD.PREFAB.GetComponent<Image>().sprite = sss.SD.sprite1;   // a page dot, unlit
            sss.SD.sprite2 = Resources.Load<Sprite>("DotOn");
            // The leaderboard's two lists: scores (mode 1) and wins (mode 2).
            LeaderboardForm board = PrefabOf("Form/LeaderboardForm").GetComponent<LeaderboardForm>();
            board.Rank1.rankType = GeneralLeaderList.RankType.Mode1;
            board.Rank2.rankType = GeneralLeaderList.RankType.Mode2;
            GameObject lost = Prefab("LostConnect", typeof(Form));
            Put<ReconnectAnim>(lost, Vector3.zero);

            EngineLoop.BeginSceneLoad();
            Vector3 center = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            GameObject ui = Canvas<UICanvas>(center);
            GameObject game = Canvas<GameCanvas>(center);
            GameObject ai = Canvas<AICanvas>(center + Vector3.right * AIOffset);

            // The player's board, piece, bin, score and buttons.
            GameObject grids = Child(game, "Grids", Vector3.up * 120);
            Put<Plan>(game, Plan.zeroPosition);
            Put<RubbishBin>(game, new Vector3(230, -380, 0));
            Put<ScoreShow>(game, new Vector3(0, 440, 0));
            GameObject returnButton = Child(game, "ReturnButton", new Vector3(-260, 500, 0));
            returnButton.AddComponent<Button>();
            GameObject resetButton = Child(game, "ResetButton", new Vector3(260, 500, 0));
            resetButton.AddComponent<Button>();

            // The opponent's board and piece, on its own canvas.
            GameObject aiGrids = Child(ai, "AIGrids", Vector3.up * 120);
            Put<AIPlan>(ai, AIPlan.zeroPosition);

            // The UI canvas: the opponent's view (name, city, time, score) and the hand.
            AIView aiView = Put<AIView>(ui, new Vector3(0, 500, 0));
            aiView.aiCanvas = ai;
            Put<AIScoreShow>(aiView.gameObject, new Vector3(200, 0, 0));
            Put<TipHand>(ui, Vector3.zero).ClickEffect.SetActive(false);

            // Managers.
            Global global = Put<Global>(null, Vector3.zero);
            global.GridPrefab = gridPrefab;
            global.GridParent = grids.transform;
            global.BlockPrefab = blockPrefab;
            global.EffectPrefab = PrefabOf("Effect");
            global.ScroePrefab = PrefabOf("ScoreTag");
            global.TagTextPrefab = PrefabOf("TagText");
            global.TipGridFormPrefab = PrefabOf("Form/TipGridForm");
            global.SharePrefab = PrefabOf("Form/ShareForm");
            global.BombPrefab1 = PrefabOf("Effect");
            global.BombPrefab2 = PrefabOf("Effect");
            global.BombPrefab3 = PrefabOf("Effect");
            Put<GameControl>(null, Vector3.zero).returnButton = returnButton;
            AIControl aiControl = Put<AIControl>(null, Vector3.zero);
            aiControl.AIGridPrefab = aiGridPrefab;
            aiControl.AIGridParent = aiGrids.transform;
            Put<AIAnimation>(null, Vector3.zero);
            Put<BackgroundRun>(null, Vector3.zero).LostConnectPrefab = lost;
            Put<NewPlayer>(ui, Vector3.zero).resetButton = resetButton;
            Put<SpriteManager>(null, Vector3.zero);
            Put<LORVOTEC>(null, Vector3.zero);
            Put<LORVOTEC_Android>(null, Vector3.zero);
            Put<MySocial>(null, Vector3.zero);
            ShareTexture();

            // The start screen.
            UnityEngine.Object.Instantiate(PrefabOf("Form/StartUI"));
            EngineLoop.EndSceneLoad();
        }
    }
}
