// The host's part: the player loop driven from outside, one API for the typed commands and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Play
{
    public static class Game
    {
        static bool registered;
        static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();

        /// <summary>A new run, as Unity's Play button gives: fresh statics, a seed, then the scene.</summary>
        public static void Start(string scene = "level1-1", int seed = 0)
        {
            if (!registered)
            {
                Prefabs.Register();
                Scenes.Register();
                registered = true;
            }
            Engine.Reset();
            ResetStatics();
            UnityEngine.Random.InitState(seed);
            Engine.LoadSceneNow(scene);
        }

        /// <summary>The scripts' static fields back to their values at start, as a new play session has them.</summary>
        static void ResetStatics()
        {
            var fields = typeof(GameManager).Assembly.GetTypes()
                .Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly);
            foreach (var f in fields)
            {
                object v = f.GetValue(null);
                if (v is IList list) list.Clear();
                else if (v is IDictionary dict) dict.Clear();
                else if (v is UnityEngine.Object) f.SetValue(null, null);
                else if (f.FieldType.IsValueType)
                {
                    if (!initialStatics.ContainsKey(f)) initialStatics[f] = v;
                    f.SetValue(null, initialStatics[f]);
                }
            }
        }

        public static void Wait(float seconds) => Engine.Wait(seconds);
        public static void Frame() => Engine.Step();

        public static void Move(float x, float y)
        {
            Input.MoveMouseToWorld(new Vector2(x, y));
            Engine.Step();
        }
        /// <summary>The pointer hovers for one frame, then presses, as a real pointer is over the spot first.</summary>
        public static void Down(float x, float y, int button = 0)
        {
            Move(x, y);
            Input.Press(button);
            Engine.Step();
        }
        public static void Up(float x, float y, int button = 0)
        {
            Input.MoveMouseToWorld(new Vector2(x, y));
            Input.Release(button);
            Engine.Step();
        }
        /// <summary>Press for one frame, release on the next.</summary>
        public static void Click(float x, float y, int button = 0)
        {
            Down(x, y, button);
            Up(x, y, button);
        }
        public static void RightClick(float x, float y) => Click(x, y, 1);

        /// <summary>The seed cards in the order they were dealt.</summary>
        public static List<Card> Cards => Engine.Objects.SelectMany(g => g.GetComponents<Card>()).ToList();

        /// <summary>Presses the Nth card's button (1-based), as the card prefab's Button does.</summary>
        public static bool PressCard(int n)
        {
            var cards = Cards;
            if (n < 1 || n > cards.Count) return false;
            cards[n - 1].BeginPlacing();
            return true;
        }

        /// <summary>Places a registered prefab in the running scene, as dragging it into the scene does.</summary>
        public static GameObject Spawn(string path, float x, float y)
        {
            var prefab = Prefabs.Get(path);
            if (prefab == null) return null;
            var go = UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
            go.name = prefab.name;
            return go;
        }

        public static void Load(string scene)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Engine.Step();
        }

        public static int Sun => GameManager.Instance != null ? GameManager.Instance.SunNumber : 0;

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);
        public static List<GameObject> FindAll(string name) => Engine.Objects.Where(g => g.name == name).ToList();
        public static List<T> All<T>() where T : Component => Engine.Objects.SelectMany(g => g.GetComponents<T>()).ToList();

        public static IEnumerable<string> List() =>
            Engine.Objects.Select(g => $"{g.name}  tag={g.tag}  pos={g.transform.position}{(g.activeInHierarchy ? "" : "  (inactive)")}");

        /// <summary>The object's components and their field values, private ones too, like the Inspector.</summary>
        public static IEnumerable<string> Inspect(string name)
        {
            var go = Find(name);
            if (go == null) { yield return "no object named " + name; yield break; }
            yield return $"{go.name}  tag={go.tag}  layer={LayerMask.LayerToName(go.layer)}  active={go.activeInHierarchy}";
            yield return $"  Transform  position={go.transform.position}  scale={go.transform.localScale}  rotation={go.transform.eulerAngles}";
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Transform) continue;
                yield return "  " + c.GetType().Name;
                for (Type t = c.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.DeclaringType.Assembly == typeof(Engine).Assembly && t == typeof(MonoBehaviour)) continue;
                        yield return $"    {f.Name.Replace("k__BackingField", "").Trim('<', '>')} = {Show(f.GetValue(c))}";
                    }
            }
        }

        static string Show(object v) => v switch
        {
            null => "null",
            UnityEngine.Object o when !o => "null (destroyed)",
            string s => "\"" + s + "\"",
            Array a => "[" + string.Join(", ", a.Cast<object>().Select(Show)) + "]",
            LayerMask m => "mask " + m.value,
            _ => v.ToString(),
        };
    }
}
