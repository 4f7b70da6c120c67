// The editor's part, done in code: special zombies, the boss, instant items, markers and the
// conveyor cards.
using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Prefabs
    {
        /// <summary>
        /// Walk puts a StepWalk event every 0.5 s, from 0 up to but not including length, and then
        /// adds the extra events; for example, Walk(3f, (1.5f, "Attack")) gives StepWalk at 0, 0.5,
        /// 1, 1.5, 2 and 2.5, and Attack at 1.5.
        /// </summary>
        static AnimationClip Walk(float length, params (float, string)[] more)
        {
            var events = new System.Collections.Generic.List<(float, string)>();
            for (float t = 0; t < length; t += 0.5f) events.Add((t, "StepWalk"));
            events.AddRange(more);
            return Clip("walk", length, state: "walk", events: events.ToArray());
        }

        /// <summary>The conveyor cards: each 卡牌 places its prefab on one of its 15 points.</summary>
        public static readonly string[] ConveyorItems = { "豌豆喷泉", "保龄球", "Umbrella", "cherryBomb", "时间之元", "豌豆炸弹" };

        static void Specials()
        {
            // The effects are made first because later prefabs look them up in all by name, for
            // example bonk for zombie8 and smoke, heal and boom for the skill zombies and the
            // boss.
            Effect("bonk");
            Effect("smoke");
            Effect("heal");
            Effect("boom");
            Make("crater", go => Add<death2>(go, ("prefab", all["huijin"]), ("sortingLayersByYRanges", LaneLayers<death2.SortingLayerByYRange>())));

            Make("zombie8", go =>
            {
                go.tag = "zombie";
                go.layer = LayerMask.NameToLayer("zombie");
                Sprite(go, "zombie");
                Box(go, 80, 150, false);
                Body(go);
                Add<zombie8>(go, ("_totalHP", 200), ("afterHitPrefab", all["zombieAsh"]), ("prefab", all["bonk"]), ("plantLayer", (LayerMask)Mask("plant")),
                    ("sizeX", 80f), ("sizeY", 100f), ("setoffX", 50f), ("stepSpeed", 40f), ("stepTime", 0.4f), ("AttackArea", 60f), ("AttackDamage", 20f));
                // zombie8 gets a 0.5 s walkback clip that plays while Iswalking is true, and a 1 s
                // walk clip with StepWalk at 0 and at 0.5.
                Anim(go, Clip("walkback", 0.5f, boolParam: "Iswalking"), Clip("walk", 1f, events: new[] { (0f, "StepWalk"), (0.5f, "StepWalk") }));
            });

            // A single dancer prefab fills all three spawn fields of 舞王僵尸.
            var dancer = Zombie("伴舞", 200, false, extra: go => Add<跳舞>(go));
            Zombie("舞王僵尸", 500, false, extra: go => Add<舞王僵尸>(go, ("prefabToSpawn", dancer), ("prefabToSpawn1", dancer), ("prefabToSpawn2", dancer)));
            Zombie("小丑僵尸", 300, false, extra: go =>
            {
                Obj("BulletFire", go.transform);
                Add<小丑僵尸>(go, ("PeaBulletPrefab", all["boom"]));
                // The box pops whether it walks or bites: sooner once it stands at a plant.
                var controller = go.GetComponent<Animator>().runtimeAnimatorController;
                // The two events go into the first clip whose state is "attack", and that clip is
                // then lengthened to 4 s, so the events at 3.5 s and 3.9 s fall inside one loop;
                // the walk clip gets the same pair at 7.5 s and 7.9 s of its 8 s loop.
                controller.clips.Find(c => c.state == "attack").events.AddRange(new[] { new AnimationEvent(3.5f, "爆炸"), new AnimationEvent(3.9f, "消灭") });
                controller.clips.Find(c => c.state == "attack").length = 4f;
            }, walk: Walk(8f, (7.5f, "爆炸"), (7.9f, "消灭")));
            // The zombie pea bullet is made before 植物僵尸 because that zombie looks it up in all as
            // its bullet prefab.
            Make("僵尸豌豆子弹", go =>
            {
                go.tag = "僵尸豌豆子弹";
                Sprite(go, "bullet");
                Circle(go, 15);
                Body(go);
                Add<僵尸豌豆子弹>(go, ("爆炸效果", all["peaHit"]), ("植物图层", (LayerMask)Mask("plant")));
            });
            Zombie("植物僵尸", 300, false, extra: go =>
            {
                Obj("BulletFire", go.transform, -40, 20);
                Add<植物僵尸>(go, ("PeaBulletPrefab", all["僵尸豌豆子弹"]));
            }, walk: Walk(3f, (1.5f, "Attack")));
            // The ice car is tagged 冰车 rather than zombie, though its layer is zombie, and it uses
            // both boom and crater, which are made above.
            Make("自爆冰车", go =>
            {
                go.tag = "冰车";
                go.layer = LayerMask.NameToLayer("zombie");
                Sprite(go, "zombie");
                Box(go, 150, 100);
                Body(go);
                Add<自爆冰车>(go, ("速度", 200f), ("爆炸效果", all["boom"]), ("爆炸效果1", all["crater"]), ("植物图层", (LayerMask)Mask("plant")));
            });
            Zombie("jump1", 200, false, extra: go => Add<jump1>(go), capsule: true);
            Zombie("Jump2", 200, false, extra: go => Add<Jump2>(go, ("bowlingLayer", (LayerMask)Mask("子弹"))), capsule: true);
            // ZombieStatic gets only a sprite and its behaviour, with no collider and no body.
            Make("ZombieStatic", go => { Sprite(go, "zombie"); Add<ZombieStatic>(go, ("prefabToSpawn", all["zombie"])); });
            Zombie("zombieskill1", 300, false, extra: go => Add<zombieskill1>(go));
            Zombie("zombieskill2", 300, false, extra: go =>
                Add<zombieskill2>(go, ("detectionRadius", 250f), ("Prefab1", all["smoke"]), ("Prefab2", all["zombie"]), ("CustomPrefab", all["heal"])));
            Zombie("zombieskill3", 300, false, extra: go => Add<zombieskill3>(go, ("detectionRadius", 250f), ("CustomPrefab", all["heal"])));
            Zombie("zombieskill4", 300, false, extra: go => Add<zombieskill4>(go, ("CustomPrefab", all["smoke"])));

            // BOSS comes after every zombie in its list because it reads all eight from all.
            Make("BOSS", go =>
            {
                go.tag = "zombie";
                go.layer = LayerMask.NameToLayer("zombie");
                Sprite(go, "zombie4");
                Box(go, 300, 400);
                Body(go);
                // The five fire points sit at x = -150, at y = 360, 180, 0, -180 and -360 for i =
                // 1 to 5.
                for (int i = 1; i <= 5; i++) Obj("BulletFire" + i, go.transform, -150, 540 - 180 * i);
                Add<BOSS>(go, ("Prefab", all["smoke"]), ("peaBulletPrefabs", new[]
                {
                    all["zombie"], all["conezombie"], all["zombie8"], all["植物僵尸"], all["jump1"], all["小丑僵尸"], all["zombieskill1"], all["自爆冰车"],
                }));
                Add<BOSSHP>(go);
                // Each skill clip lasts 4 s and is chosen by its own bool parameter, and the idle
                // clip of 1 s has neither a bool nor events.
                Anim(go, Clip("skill1", 4f, boolParam: "Isskill1", events: new[] { (0.1f, "跳跃"), (1.2f, "摧毁"), (2.5f, "复位") }),
                    Clip("skill2", 4f, boolParam: "Isskill2", events: new[] { (0.5f, "召唤") }),
                    Clip("skill3", 4f, boolParam: "Isskill3", events: new[] { (0.5f, "加血"), (1f, "召唤烟雾") }),
                    Clip("idle", 1f));
            });

            Plant<cherryBomb>("cherryBomb");
            Make("shemeng", go => { Sprite(go, "plants"); Add<shemeng>(go); });
            Make("时间之元", go => { Sprite(go, "plants"); Add<时间之元>(go); });
            Make("豌豆炸弹", go => { Sprite(go, "plants"); Obj("BulletFire", go.transform); Add<豌豆炸弹>(go, ("PeaBulletPrefab", all["喷泉豌豆"])); });

            // The follower prefab is made first and kept, so the detector can take it as the
            // prefab it spawns.
            var follower = Make("FollowNearestZombie2D", go =>
            {
                Sprite(go, "effect");
                Add<FollowNearestZombie2D>(go, ("zombieLayer", (LayerMask)Mask("zombie")));
            });
            Make("ZombieDetector2D", go => Add<ZombieDetector2D>(go, ("spawnPrefab", follower)));
            Make("DynamicMouseFollower", go => { Add<DynamicMouseFollower>(go); Add<NewBehaviourScript4>(go); });

            // item is the loop variable of foreach, so each card's lambda refers to its own item
            // when it looks up all[item].
            foreach (var item in ConveyorItems)
                Make("卡牌 " + item, go =>
                {
                    Sprite(go, "UI");
                    Box(go, 80, 100);
                    // Each card gets Blank as its sprite, and its bullet prefab is the item of the
                    // same name.
                    Add<卡牌>(go, ("卡牌Sprite", Blank), ("子弹预制体", all[item]), ("size", 1f));
                });
        }
    }

    public static partial class Scenes
    {
        /// <summary>The conveyor that deals 卡牌 cards, for the level that deals no seed cards and the boss.</summary>
        static void Conveyor()
        {
            // Field i is given the card for ConveyorItems[i], so this array and ConveyorItems must
            // stay the same length and in the same order; for example, cardPrefab6 at index 4 gets
            // "卡牌 时间之元".
            var fields = new[] { "cardPrefab1", "cardPrefab2", "cardPrefab3", "cardPrefab4", "cardPrefab6", "cardPrefab7" };
            var belt = Add<传送带>(Obj("传送带"));
            for (int i = 0; i < fields.Length; i++) Set(belt, fields[i], Prefabs.Get("卡牌 " + Prefabs.ConveyorItems[i]));
        }

        static void BossLevel()
        {
            // Common is passed Boss, so the game-over watcher in this scene has "boss" as its
            // level to load.
            Common(Boss);
            Conveyor();
            LawnMowers();
            // The instance is renamed because Instantiate names the copy "BOSS(Clone)".
            Object.Instantiate(Prefabs.Get("BOSS"), new Vector3(600, 0, 0), Quaternion.identity).name = "BOSS";
        }
    }
}
