// The editor's part, done in code: zombies, waves, trophies and the other fighting prefabs.
using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Prefabs
    {
        /// <summary>
        /// A zombie driven by zombiecontroller and zombieFSM: its walk clip steps it, its attack clip
        /// bites, its Head shows when it dies; the cone sits under 头部 and the arm under 右手.
        /// </summary>
        static GameObject Zombie(string name, int hp, bool cone, string tag = "zombie", bool dodges = false, System.Action<GameObject> extra = null,
            AnimationClip walk = null, bool capsule = false)
        {
            return Make(name, go =>
            {
                go.tag = tag;
                go.layer = LayerMask.NameToLayer("zombie");
                Sprite(go, "zombie");
                if (capsule) go.AddComponent<CapsuleCollider2D>().size = new Vector2(80, 150);
                else Box(go, 80, 150, false);
                Body(go);
                var head = Obj("Head", go.transform, 0, 60);
                Sprite(head, "zombie");
                head.SetActive(false);
                var top = Obj("头部", go.transform, 0, 60);
                Sprite(top, "zombie");
                if (cone) Sprite(Obj("Zombie_cone1_0", top.transform, 0, 20), "zombie");
                var arm = Obj("右手", go.transform, -20, 10);
                for (int i = 1; i <= 3; i++) Sprite(Obj("掉手" + i, arm.transform, 0, -10 * i), "zombie");
                Add<zombiecontroller>(go, ("stepSpeed", 40f), ("stepTime", 0.4f), ("stepSpeed1", 80f), ("stepTime1", 0.4f),
                    ("AttackArea", 60f), ("AttackDamage", 20f), ("plantLayer", (LayerMask)Mask("plant")),
                    ("bulletLayer", (LayerMask)(dodges ? Mask("子弹") : 0)), ("sizeX", 80f), ("sizeY", 100f), ("setoffX", 50f), ("setoffY", 0f),
                    ("afterHitPrefab", all["zombieAsh"]), ("head", head), ("hand", all["zombieHand"]), ("maozi", all["zombieCone"]),
                    ("_totalHP", hp), ("hurt1", cone ? 500 : 0), ("hurt2", cone ? 350 : 0),
                    ("newImageSprite1", Blank), ("newImageSprite2", Blank));
                Add<zombieFSM>(go);
                Anim(go, walk ?? Clip("walk", 1f, state: "walk", events: new[] { (0f, "StepWalk"), (0.5f, "StepWalk") }),
                    Clip("attack", 1f, state: "attack", events: new[] { (0.5f, "AttackOnce") }),
                    Clip("skill", 1f, state: "skill", events: new[] { (0f, "StepWalk1") }),
                    Clip("die", 2f, state: "die"));
                extra?.Invoke(go);
            });
        }

        static void Combat()
        {
            Effect("ash");
            Make("zombieAsh", go => Add<death1>(go, ("prefab", all["ash"]), ("sortingLayersByYRanges", LaneLayers<death1.SortingLayerByYRange>())));
            Make("zombieHand", go => Sprite(go, "zombie"));
            Make("zombieCone", go => Sprite(go, "zombie"));
            Zombie("zombie", 200, false);
            Zombie("conezombie", 640, true);
            Zombie("dodgezombie", 200, false, dodges: true);
            Zombie("树人zombie", 300, false, "树人");

            var hit = all["peaHit"];
            Shot<PeaBullet6>("PeaBullet6", "bullet", 60, 15, (go, b) => { Set(b, "bulletSpeed", 300f); Set(b, "afterHitPrefab", hit); });
            Shot<PeaBullet7>("PeaBullet7", "bullet2", 20, 15, (go, b) => Set(b, "bulletSpeed", 400f));
            Shot<穿透泡泡>("穿透泡泡", "bullet", 10, 20, (go, b) => Set(b, "bulletSpeed", 300f));
            Shot<喷泉豌豆>("喷泉豌豆", "bullet", 20, 15, (go, b) => { Set(b, "bulletSpeed", 250f); Set(b, "afterHitPrefab", hit); Set(b, "overallScale", 1f); });
            Shot<火球>("火球", "bullet", 40, 15, (go, b) => { Set(b, "bulletSpeed", 400f); Set(b, "afterHitPrefab", hit); Set(b, "overallScale", 1f); });
            foreach (var (path, damage) in new[] { ("植物/子弹/小流星", 20f), ("植物/子弹/大流星", 40f) })
            {
                Shot<流星>(path, "bullet", damage, 20, (go, b) => { Set(b, "bulletSpeed", 300f); Set(b, "afterHitPrefab", hit); Set(b, "overallScale", 1f); });
                Resources.Register(path, all[path]);
            }

            Plant<豌豆喷泉>("豌豆喷泉", (go, p) =>
            {
                Obj("BulletFire", go.transform, 0, 30);
                Set(p, "PeaBulletPrefab", all["喷泉豌豆"]); Set(p, "CD", 2f);
                Shooter(go, "IsAttack");
            });
            Plant<保龄球>("保龄球", (go, p) =>
            {
                Obj("BulletFire", go.transform, 40, 0);
                Set(p, "PeaBulletPrefabs", new[] { all["PeaBullet2"], all["PeaBullet3"] }); Set(p, "CD", 3f);
                Shooter(go, "IsAttack");
            });
            Effect("huijin");
            Plant<Umbrella>("Umbrella", (go, p) =>
            {
                Set(p, "peabulletPrefab", all["PeaBullet"]); Set(p, "afterHitPrefab", hit); Set(p, "huijin", all["huijin"]);
                Anim(go, Clip("attack", 0.5f, boolParam: "IsAttack"), Clip("idle", 1f));
            }, "umbrella");
            Plant<Umbrella2>("Umbrella2", (go, p) =>
            {
                Set(p, "peabulletPrefab", all["PeaBullet4"]); Set(p, "peabulletPrefab2", all["PeaBullet"]); Set(p, "afterHitPrefab", hit);
                Anim(go, Clip("attack", 0.5f, boolParam: "IsAttack"), Clip("idle", 1f));
            }, "umbrella");
            Make("huoshu", go => { go.layer = LayerMask.NameToLayer("plant"); Sprite(go, "plants"); Box(go, 100, 120); Add<huoshu>(go, ("peabulletPrefab", all["火球"])); });
            Make("huoshu2", go => { go.layer = LayerMask.NameToLayer("plant"); Sprite(go, "plants"); Box(go, 100, 120); Add<huoshu2>(go, ("peabulletPrefab", all["火球"])); });
            Make("火焰", go => { Sprite(go, "effect"); Box(go, 150, 150); Body(go); Add<火焰>(go); });
            foreach (var tag in new[] { "tengman", "tengman1", "tengman2" })
                Make(tag, go => { go.tag = tag; go.layer = LayerMask.NameToLayer("wallet"); Sprite(go, "plants"); Box(go, 100, 120); });

            Make("PushCart", go =>
            {
                go.tag = "bullet3";
                Sprite(go, "plants");
                Box(go, 80, 80);
                Obj("BulletFire", go.transform, 40, 20);
                Add<PushCart>(go, ("hitDamage", 10000f), ("AttackArea", 2000f), ("PeaBulletPrefab", all["PeaBullet"]), ("zombieLayer", (LayerMask)Mask("zombie")));
                Anim(go, Clip("drive", 0.5f, boolParam: "IsAttack", events: new[] { (0.25f, "Attack") }), Clip("idle", 1f));
            });

            for (int i = 1; i <= Scenes.Levels; i++)
            {
                string next = i < Scenes.Levels ? "level1-" + (i + 1) : Scenes.Boss;
                Make("trophy " + next, go =>
                {
                    Sprite(go, "UI", 50);
                    Box(go, 100, 100);
                    Add<Jiangbei>(go, ("levelToLoad", next), ("whitePrefab", all["白屏"]));
                });
            }
        }
    }

    public static partial class Prefabs
    {
        /// <summary>The five lanes' sorting layers by Y range, as death1 and death2 are set up.</summary>
        static T[] LaneLayers<T>() where T : struct
        {
            var ranges = new T[5];
            for (int j = 0; j < 5; j++)
            {
                object r = new T();
                Set(r, "minY", 270f - 180 * j); Set(r, "maxY", 450f - 180 * j);
                Set(r, "sortingLayerName", "zombie" + (j + 1)); Set(r, "sortingOrder", 0);
                ranges[j] = (T)r;
            }
            return ranges;
        }
    }

    public static partial class Scenes
    {
        /// <summary>Which zombies each level's waves send, by level number.</summary>
        static string[] WaveZombies(int level) => level switch
        {
            1 => new[] { "zombie" },
            2 => new[] { "zombie", "conezombie" },
            3 or 4 => new[] { "zombie", "conezombie", "dodgezombie" },
            5 or 6 => new[] { "zombie", "conezombie", "zombie8", "植物僵尸", "jump1", "zombieskill1" },
            _ => new[] { "conezombie", "dodgezombie", "舞王僵尸", "小丑僵尸", "Jump2", "zombieskill2", "zombieskill3", "zombieskill4" },
        };

        static void LawnMowers()
        {
            for (int j = 0; j < 5; j++)
                Object.Instantiate(Prefabs.Get("PushCart"), new Vector3(-640, 330 - 180 * j, 0), Quaternion.identity).name = "PushCart";
        }

        /// <summary>A lawn mower per lane and the wave spawner (测试关卡1 to 4 in turn) with its zombies and trophies.</summary>
        static void Fight(string name, string next)
        {
            LawnMowers();
            int level = int.Parse(name.Substring("level1-".Length));
            if (level == 5) Conveyor();
            var waves = Obj("测试关卡");
            var zombies = System.Array.ConvertAll(WaveZombies(level), Prefabs.Get);
            var trophy = Prefabs.Get("trophy " + next);
            var fields = new (string, object)[] { ("zombiePrefabs", zombies), ("trophyPrefab1", trophy), ("trophyPrefab2", trophy), ("trophyPrefab3", trophy) };
            switch ((level - 1) % 4)
            {
                case 0: Add<测试关卡1>(waves, fields); break;
                case 1: Add<测试关卡2>(waves, fields); break;
                case 2: Add<测试关卡3>(waves, fields); break;
                default: Add<测试关卡4>(waves, fields); break;
            }
        }
    }
}
