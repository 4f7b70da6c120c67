// The editor's part, done in code: the plant and projectile prefabs.
using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Prefabs
    {
        /// <summary>A projectile on the 子弹 layer with a trigger circle and a gravity-free body.</summary>
        static GameObject Shot<T>(string name, string tag, float damage, float radius, System.Action<GameObject, T> setup = null, float gravity = 0)
            where T : BulletBase
        {
            return Make(name, go =>
            {
                go.tag = tag;
                go.layer = LayerMask.NameToLayer("子弹");
                Sprite(go, "bullet");
                Circle(go, radius);
                Body(go, gravity, gravity > 0 ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic);
                var b = Add<T>(go, ("hitDamage", damage), ("sortingOrder", 5));
                setup?.Invoke(go, b);
            });
        }

        static void Bullets()
        {
            var hit = Effect("peaHit");
            foreach (var (name, tag) in new[] { ("PeaBullet", "bullet"), ("dreamPeaBullet", "bullet5") })
                Shot<PeaBullet>(name, tag, 20, 15, (go, b) => { Set(b, "bulletSpeed", 400f); Set(b, "afterHitPrefab", hit); Set(b, "overallScale", 1f); });
            Shot<PeaBullet2>("PeaBullet2", "bullet1", 20, 15, (go, b) => Set(b, "bulletSpeed", 400f));
            Shot<PeaBullet3>("PeaBullet3", "bullet3", 20, 15, (go, b) =>
            {
                Set(b, "bulletSpeed", 400f); Set(b, "afterHitPrefab", hit); Set(b, "prefabToSpawn", all["sun"]);
            });
            Shot<PeaBullet4>("PeaBullet4", "bullet4", 20, 15, (go, b) => { Set(b, "bulletSpeed", 400f); Set(b, "afterHitPrefab", hit); Set(b, "overallScale", 1f); });
            // The gravity scale, sqrt(2 x 20000 / 9.81), makes the highest arc last the 2 s that cherrypult's
            // horizontal speed gives, so the shell comes down where its target stood.
            Shot<PeaBullet5>("PeaBullet5", "bullet", 40, 20, (go, b) => { Set(b, "afterHitPrefab", hit); Set(b, "overallScale", 1f); }, gravity: 63.85f);
            var star = Effect("starHit");
            Shot<星星果>("星星果", "bullet", 20, 15, (go, b) =>
            {
                Set(b, "afterHitPrefab", star);
                Anim(go, Clip("fly", 1f, events: new[] { (0.05f, "移动"), (0.05f, "启动预制体") }));
            });
        }

        /// <summary>A plant on the plant layer: a trigger box that holds its grid point, the masks its base reads.</summary>
        static GameObject Plant<T>(string name, System.Action<GameObject, T> setup = null, string layer = "plant") where T : plantbase
        {
            return Make(name, go =>
            {
                go.layer = LayerMask.NameToLayer(layer);
                Sprite(go, "plants");
                Box(go, 100, 120);
                var p = Add<T>(go, ("zombieLayer", (LayerMask)Mask("zombie")), ("umbrellaLayer", (LayerMask)Mask("umbrella")));
                var wallet = typeof(T).GetField("walletLayer");
                wallet?.SetValue(p, (LayerMask)Mask("wallet"));
                setup?.Invoke(go, p);
            });
        }

        /// <summary>The clip playing while IsCD is set wins over the attack clip, whose event fires the shot.</summary>
        static void Shooter(GameObject go, params string[] attackBools)
        {
            // Where the script picks one of several attack clips each frame, each fires as it begins.
            float at = attackBools.Length > 1 ? 0f : 0.4f;
            var clips = new System.Collections.Generic.List<AnimationClip> { Clip("cd", 1f, boolParam: "IsCD") };
            foreach (var b in attackBools) clips.Add(Clip(b, 0.5f, boolParam: b, events: new[] { (at, "Attack") }));
            clips.Add(Clip("idle", 1f));
            Anim(go, clips.ToArray());
        }

        static void Plants()
        {
            Plant<peashooter>("peashooter", (go, p) =>
            {
                go.tag = "peashooter";
                Obj("BulletFire", go.transform, 40, 25);
                Set(p, "PeaBulletPrefab", all["PeaBullet"]); Set(p, "CD", 1.4f);
                Shooter(go, "IsAttack");
            });
            Plant<peashooter>("dreampeashooter", (go, p) =>
            {
                Obj("BulletFire", go.transform, 40, 25); Obj("BulletFire1", go.transform, 40, 45); Obj("BulletFire2", go.transform, 40, 5);
                Set(p, "PeaBulletPrefab", all["dreamPeaBullet"]); Set(p, "CD", 1.4f);
                Shooter(go, "IsAttack");
            });
            foreach (var (name, shot) in new[] { ("jianguo", "PeaBullet"), ("dreamjianguo", "PeaBullet2") })
                Plant<jianguo>(name, (go, p) =>
                {
                    if (name == "jianguo") go.tag = "jianguo";
                    Obj("BulletFire1", go.transform, 40, 45); Obj("BulletFire2", go.transform, 40, 25); Obj("BulletFire3", go.transform, 40, 5);
                    Set(p, "PeaBulletPrefab", all[shot]);
                    Shooter(go, "IsAttack");
                });
            Plant<cherrypult>("cherrypult", (go, p) =>
            {
                Obj("BulletFire", go.transform, 0, 60);
                Set(p, "PeaBulletPrefab", all["PeaBullet5"]); Set(p, "CD", 3f); Set(p, "bulletInitialSpeed", 50f);
                Shooter(go, "IsAttack");
            });
            Plant<星星王>("星星王", (go, p) =>
            {
                Obj("BulletFire", go.transform, 40, 25);
                Set(p, "PeaBulletPrefab", all["星星果"]); Set(p, "CD", 1f);
                Shooter(go, "IsAttack", "IsAttack2", "IsAttack3");
            });
            Plant<Sunflower>("Sunflower", (go, p) =>
            {
                go.tag = "sunflower";
                Sprite(Obj("Sun1", Obj("左头", go.transform, -20, 40).transform), "plants");
                Sprite(Obj("Sun2", Obj("右头", go.transform, 20, 40).transform), "plants");
                Set(p, "prefab", all["sun"]);
            });
            Plant<bluesunflower>("bluesunflower", (go, p) => Sprite(Obj("bluehead", go.transform, 0, 40), "plants"));
            var burn = Effect("坚果火");
            Plant<坚果>("坚果", (go, p) => Set(p, "deathPrefab", burn));
            Plant<阳光花盆>("阳光花盆");
            Plant<樱桃南瓜>("樱桃南瓜", (go, p) =>
            {
                go.tag = "樱桃南瓜";
                Sprite(Obj("2", Obj("南瓜", go.transform).transform), "plants");
                Set(p, "newImageSprite1", Blank); Set(p, "newImageSprite2", Blank);
            });
        }
    }
}
