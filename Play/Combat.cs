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
        static GameObject Zombie(string name, int hp, bool cone, string tag = "zombie", bool dodges = false, System.Action<GameObject> extra = null)
        {
            return Make(name, go =>
            {
                go.tag = tag;
                go.layer = LayerMask.NameToLayer("zombie");
                Sprite(go, "zombie");
                Box(go, 80, 150, false);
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
                Anim(go, Clip("walk", 1f, state: "walk", events: new[] { (0f, "StepWalk"), (0.5f, "StepWalk") }),
                    Clip("attack", 1f, state: "attack", events: new[] { (0.5f, "AttackOnce") }),
                    Clip("skill", 1f, state: "skill", events: new[] { (0f, "StepWalk1") }),
                    Clip("die", 2f, state: "die"));
                extra?.Invoke(go);
            });
        }

        static void Combat()
        {
            Effect("zombieAsh");
            Make("zombieHand", go => Sprite(go, "zombie"));
            Make("zombieCone", go => Sprite(go, "zombie"));
            Zombie("zombie", 200, false);
            Zombie("conezombie", 640, true);
            Zombie("dodgezombie", 200, false, dodges: true);
        }
        static void Specials() { }
    }

    public static partial class Scenes
    {
        static void Fight(string name, string next) { }
        static void BossLevel() { Common(Boss); }
    }
}
