// The editor's part, done in code: the level scenes with the objects the scripts expect in them.
using UnityEngine;
using UnityEngine.UI;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// Register builds scene names from this count, level1-1 up to level1-8, and the last of
        /// them leads on to the boss scene.
        /// </summary>
        public const int Levels = 8;
        public const string Boss = "boss";

        static readonly string[] audioFields =
        {
            "flySound", "GrowSound", "CardSound", "StartSound", "ShovelSound", "Bomb0Sound", "BombSound", "CarSound",
            "EatSound", "lawnmowerSound", "bowling", "fire", "fire1", "throw1", "throw2", "Icoming", "win", "Bonk",
            "Car", "Car2", "boing", "pop", "pop2", "AAA",
        };

        public static void Register()
        {
            for (int i = 1; i <= Levels; i++)
            {
                string name = "level1-" + i;
                // Each level names the level after it, and the last one names the boss; for
                // example i = 3 gives "level1-4", and i = 8 gives Boss.
                string next = i < Levels ? "level1-" + (i + 1) : Boss;
                // name and next are declared inside the loop body, so each registered lambda keeps
                // its own pair of names rather than the values from the last pass.
                Engine.RegisterScene(name, () => Level(name, next));
            }
            Engine.RegisterScene(Boss, BossLevel);
        }

        /// <summary>Objects every level shares: camera, managers, sun counter, shovel, van, pause and the game-over watcher.</summary>
        static void Common(string name)
        {
            var cam = Obj("Main Camera", tag: "MainCamera");
            cam.transform.position = new Vector3(0, 0, -10);
            cam.AddComponent<Camera>();
            Add<camera>(cam, ("moveDistance", 400f));

            var audio = Obj("AudioManager");
            audio.AddComponent<AudioSource>();
            var am = Add<AudioManager>(audio);
            // Each AudioManager field is given the sound of the same name, so a field added to
            // audioFields must match a sound with that exact name.
            foreach (var f in audioFields) Set(am, f, Sound(f));
            var audio2 = Obj("AudioManager2");
            audio2.AddComponent<AudioSource>();
            Add<AudioManager2>(audio2, ("豌豆Sound", Sound("豌豆")), ("大喷菇Sound", Sound("大喷菇")));

            // The canvas: UI positions are screen pixels.
            var canvas = Obj("Canvas", x: 960, y: 540);
            var sunIcon = Obj("sun", canvas.transform, -870, 470);
            var icon = sunIcon.AddComponent<Image>();
            var number = Obj("SunNumber", sunIcon.transform, 0, -60).AddComponent<Text>();
            Add<UIManager>(canvas);
            var layout1 = Obj("layout1", canvas.transform, -600, 470).transform;
            var layout2 = Obj("layout2", canvas.transform, -300, 470).transform;
            var layout3 = Obj("layout3", canvas.transform, 0, 470).transform;
            var white = Obj("White", canvas.transform);
            var whiteImage = white.AddComponent<Image>();
            white.AddComponent<AudioSource>();
            Add<White>(white, ("image", whiteImage), ("audioClip", Sound("white")));

            var gm = Obj("GameManager");
            // The 45 map points form 5 rows of 9, stored row by row at index j * 9 + i; for
            // example, row 2, column 4 is index 22 at (-530 + 600, 330 - 360) = (70, -30).
            var points = new GameObject[45];
            for (int j = 0; j < 5; j++)
                for (int i = 0; i < 9; i++)
                    points[j * 9 + i] = Obj("point", gm.transform, -530 + 150 * i, 330 - 180 * j);
            Add<GameManager>(gm, ("mapPoints", points), ("tranBoxPrefab", Prefabs.Get("tranBox")), ("cardPrefab", Prefabs.Get("card")),
                ("SunIcon", icon), ("SunNumberText", number), ("layout1", layout1), ("layout2", layout2), ("layout3", layout3));

            Add<SkySunManager>(Obj("SkySunManager"), ("SunTime1", 6f));

            var shovel = Obj("shovel", x: 560, y: 470 + 950);
            Sprite(shovel, "UI");
            Box(shovel, 80, 80);
            Add<shovel>(shovel);
            Add<SmoothMover>(shovel);
            var van = Obj("Van", x: 700, y: 470 + 950);
            Sprite(van, "UI");
            Box(van, 80, 80);
            Add<Van>(van, ("plantLayer", (LayerMask)Mask("plant")));
            Add<SmoothMover>(van);

            var pause = Obj("暂停游戏", x: 880, y: 500);
            Sprite(pause, "UI");
            Box(pause, 60, 60);
            Add<暂停游戏>(pause);

            // The game-over watcher is given the name of the scene being built, so every level,
            // and the boss scene, passes its own name here.
            Add<游戏失败>(Obj("游戏失败"), ("levelToLoad", name), ("whitePrefab", Prefabs.Get("白屏")));
        }

        static void Level(string name, string next)
        {
            // The shared objects are built first, and Fight(name, next) follows with the same two
            // names.
            Common(name);
            Fight(name, next);
        }
    }
}
