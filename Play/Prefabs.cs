// The editor's part, done in code: every prefab the scripts load or place, in its plainest working
// form (blank placeholder art, silent named clips), registered under its Resources path.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Play.Build;

namespace Play
{
    public static partial class Prefabs
    {
        static readonly Dictionary<string, GameObject> all = new Dictionary<string, GameObject>();

        /// <summary>A prefab by its name or Resources path.</summary>
        public static GameObject Get(string name) => all.TryGetValue(name, out var p) ? p : Resources.Load<GameObject>(name);

        static GameObject Make(string name, System.Action<GameObject> build, bool resource = false)
        {
            var p = Prefab(name, build);
            all[name] = p;
            if (resource) Resources.Register(name, p);
            return p;
        }

        /// <summary>Which plant script each card name GameManager deals places.</summary>
        public static readonly (string card, string plant)[] CardPlants =
        {
            ("植物7", "peashooter"), ("植物1", "坚果"), ("植物5", "Sunflower"), ("植物6", "cherrypult"),
            ("花盆1", "阳光花盆"), ("南瓜1", "樱桃南瓜"), ("植物3", "jianguo"), ("植物4", "星星王"),
        };

        public static void Register()
        {
            if (all.Count > 0) return;
            Effects();
            Ui();
            Suns();
            Bullets();
            Plants();
            foreach (var (card, plant) in CardPlants)
            {
                Resources.Register("plants/" + card, all[plant]);
                Make(card + "_1", go => { go.AddComponent<Image>(); Sprite(go, "plants"); }, true);
            }
            Resources.Register("plants/dreampeashooter", all["dreampeashooter"]);
            Resources.Register("plants/bluesunflower", all["bluesunflower"]);
            Resources.Register("plants/dreamjianguo", all["dreamjianguo"]);
            Combat();
            Specials();
        }

        static GameObject Effect(string name) => Make(name, go => Sprite(go, "effect"));

        static void Effects()
        {
            Make("grow", go => Sprite(go, "effect"), true);
            Make("白屏", go => { Sprite(go, "UI", 100); Add<White1>(go); });
        }

        static void Ui()
        {
            var ghost = Make("mouseBox", go => { Sprite(go, "zombie"); Add<mousebox>(go); });
            Make("tranBox", go =>
            {
                Sprite(go, "plants");
                Add<tranBox>(go, ("mouseBoxPrefabs", ghost), ("plantLayer", (LayerMask)Mask("plant")));
            });
            Make("card", go =>
            {
                var card = go.AddComponent<Image>();
                var cost = Obj("cost", go.transform, 0, -45).AddComponent<Text>();
                var cover = Obj("cover", go.transform).AddComponent<Image>();
                var mask = Obj("mask", go.transform).AddComponent<Image>();
                mask.color = new Color(0, 0, 0, 0.5f);
                Add<Card>(go, ("costText", cost), ("coverImage", cover), ("cardImage", card), ("maskImage", mask));
            });
        }

        static void Suns()
        {
            Make("sun", go => { Sprite(go, "sun"); Circle(go, 40); Add<sun>(go); }, true);
            Make("sun2", go => { Sprite(go, "sun"); Circle(go, 40); Add<sun2>(go); }, true);
            Make("bluesun", go => { Sprite(go, "sun"); Circle(go, 40); Add<bluesun>(go); }, true);
        }
    }
}
