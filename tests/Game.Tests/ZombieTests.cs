/*
 * Checks zombie behaviour through whole-scene play. Each test spawns a zombie prefab, reads the
 * state machine's private currState by name, and pairs it with position, velocity, totalHP and
 * child sprites as simulated time passes. Bullets start 60 units left of the target, and the
 * checks follow 0.2 s later. A destroyed zombie is tested with Unity's == null.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ZombieTests : PlayTest
    {
        [Fact]
        public void StateMachineWalksFromAwakeAndDiesWithColliderOffAtDeadLimit()
        {
            Start();
            var zombie = Spawn<zombiecontroller>("zombie", 600, 0);
            var fsm = zombie.GetComponent<zombieFSM>();
            Assert.IsType<zombiewalkstate>(Field<IState>(fsm, "currState"));
            Play.Game.Wait(1);
            Assert.True(zombie.transform.position.x < 600);

            // Reaching deadLimit exactly is enough: one frame switches to zombiediestate, disables
            // the collider and plays the die clip.
            zombie.totalHP = zombie.deadLimit;
            Play.Game.Frame();
            Assert.IsType<zombiediestate>(Field<IState>(fsm, "currState"));
            Assert.False(zombie.GetComponent<Collider2D>().enabled);
            Assert.Equal("die", zombie.GetComponent<Animator>().CurrentClip.name);
        }
    }
}

namespace Game.Tests
{
    using System.Linq;
    using G = Play.Game;

    /// <summary>Zombies walking, biting, dodging, taking hits by bullet tag, dying and leaving.</summary>
    public class ZombieJobTests : PlayTest
    {
        [Fact]
        public void ZombieWalksInStepsThenBitesThePlantInFrontUntilItDiesAndFreesItsCell()
        {
            Start();
            var plant = Spawn<阳光花盆>("阳光花盆", -230, -30);
            plant.name = "花盆1";
            var zombie = Spawn<zombiecontroller>("zombie", -50, 0);
            var body = zombie.GetComponent<Rigidbody2D>();
            // Movement comes in steps: at 0.1 s the x velocity is -40, and at 0.46 s it is 0.
            G.Wait(0.1f);
            Assert.Equal(-40, body.velocity.x);
            G.Wait(0.36f);
            Assert.Equal(0, body.velocity.x);
            G.Wait(2.5f);
            Assert.IsType<zombieattackstate>(Field<IState>(zombie.GetComponent<zombieFSM>(), "currState"));
            // In zombieattackstate it holds its x for 2 s while the pot loses HP and EatSound
            // plays.
            float x = zombie.transform.position.x;
            G.Wait(2);
            Assert.Equal(x, zombie.transform.position.x);
            Assert.True(Field<float>(plant, "totalHP") < 300);
            Assert.True(Printed("[sound] EatSound"));
            // 15 s more destroys the pot. The zombie walks again, and the pot's cell, keyed by its
            // Vector2 position, reads false in pointOccupied.
            G.Wait(15);
            Assert.True(plant == null);
            Assert.IsType<zombiewalkstate>(Field<IState>(zombie.GetComponent<zombieFSM>(), "currState"));
            Assert.False(Field<System.Collections.Generic.Dictionary<Vector2, bool>>(GameManager.Instance, "pointOccupied")[new Vector2(-230, -30)]);
        }

        [Fact]
        public void DodgerSkipsIntoSkillAndClearsShotsWithin70()
        {
            Start();
            // A motionless PeaBullet 50 units to the left puts the dodger into zombieskillstate
            // within two frames, and the bullet is removed. Within 1 s the dodger walks again.
            var zombie = Spawn<zombiecontroller>("dodgezombie", 0, 0);
            var near = Spawn<PeaBullet>("PeaBullet", -50, 0);
            Play.Build.Set(near, "bulletSpeed", 0f);
            G.Frame();
            G.Frame();
            Assert.IsType<zombieskillstate>(Field<IState>(zombie.GetComponent<zombieFSM>(), "currState"));
            Assert.True(near == null);
            G.Wait(1);
            Assert.IsType<zombiewalkstate>(Field<IState>(zombie.GetComponent<zombieFSM>(), "currState"));

            // It waits 0.75 s from the last shot it saw, not from the first.
            // Entering skill clears the first shot; the second stays in sight for 0.2 s.
            for (int i = 0; i < 2; i++)
            {
                // Each hand-made shot is on the 子弹 layer with a 10x10 box, held 30 units left of
                // the zombie without moving.
                var shot = new GameObject("shot") { layer = LayerMask.NameToLayer("子弹") };
                Play.Build.Box(shot, 10, 10, false);
                shot.transform.position = zombie.transform.position + Vector3.left * 30;
                G.Wait(i == 0 ? 0.5f : 0.2f);
                Object.Destroy(shot);
            }
            // From the first shot, 0.5 + 0.2 + 0.4 = 1.1 s have passed, more than 0.75 s. Since
            // the second shot left only 0.4 s have passed, so the skill state still holds.
            G.Wait(0.4f);
            Assert.IsType<zombieskillstate>(Field<IState>(zombie.GetComponent<zombieFSM>(), "currState"));
        }

        [Fact]
        public void BulletTagsDecideTheDamageAndThresholdsDropArmAndCone()
        {
            Start();
            // A PeaBullet takes 20 HP and leaves the cone sprite in place.
            var cone = Spawn<zombiecontroller>("conezombie", 0, 0);
            var hp = cone.totalHP;
            Spawn<PeaBullet>("PeaBullet", -60, 0);
            G.Wait(0.2f);
            Assert.Equal(hp - 20, cone.totalHP);
            Assert.NotNull(cone.transform.Find("头部/Zombie_cone1_0").GetComponent<SpriteRenderer>());

            // bullet4 strips to 200 and throws the cone.
            Spawn<PeaBullet4>("PeaBullet4", cone.transform.position.x - 60, 0);
            G.Wait(0.2f);
            Assert.Equal(200, cone.totalHP);
            Assert.Null(cone.transform.Find("头部/Zombie_cone1_0").GetComponent<SpriteRenderer>());
            Assert.NotEmpty(G.FindAll("zombieCone(Clone)"));
            // Another PeaBullet4 at 200 HP changes nothing.
            Spawn<PeaBullet4>("PeaBullet4", cone.transform.position.x - 60, 0);
            G.Wait(0.2f);
            Assert.Equal(200, cone.totalHP);

            // At 100 the arm drops.
            cone.totalHP = 110;
            // 110 − 20 = 90, below 100, so this hit drops the arm and spawns zombieHand.
            Spawn<PeaBullet>("PeaBullet", cone.transform.position.x - 60, 0);
            G.Wait(0.2f);
            Assert.Null(cone.transform.Find("右手/掉手1").GetComponent<SpriteRenderer>());
            Assert.NotEmpty(G.FindAll("zombieHand(Clone)"));

            // bullet5, the dream peashooter's pea, freezes it blue.
            var frozen = Spawn<zombiecontroller>("zombie", 0, 300);
            // The dreampeashooter in lane 270 fires for 0.5 s. By 1.4 s the zombie's Animator is
            // off and its head is tinted (0.5, 0.8, 1); 2.2 s later both are back.
            var dream = Play.Game.Spawn("dreampeashooter", -380, 270);
            G.Wait(0.5f);
            Object.Destroy(dream);
            G.Wait(0.9f);
            Assert.False(frozen.GetComponent<Animator>().enabled);
            Assert.Equal(new Color(0.5f, 0.8f, 1f), frozen.transform.Find("头部").GetComponent<SpriteRenderer>().color);
            G.Wait(2.2f);
            Assert.True(frozen.GetComponent<Animator>().enabled);
            Assert.Equal(Color.white, frozen.transform.Find("头部").GetComponent<SpriteRenderer>().color);

            // A second freeze inside the first second removes the first one's spawned prefab.
            Play.Build.Set(frozen, "prefabToSpawn", Resources.Load<GameObject>("grow"));
            // Two dreamPeaBullets land 0.3 s apart, and 1.3 s after the second no grow clone
            // remains.
            Play.Game.Spawn("dreamPeaBullet", frozen.transform.position.x - 60, 300);
            G.Wait(0.3f);
            Play.Game.Spawn("dreamPeaBullet", frozen.transform.position.x - 60, 300);
            G.Wait(1.3f);
            Assert.Empty(G.FindAll("grow(Clone)"));
        }

        [Fact]
        public void Bullet3ThatEmptiesHpRemovesTheZombieAtOnceWithItsDeathEffect()
        {
            Start();
            // The zombie is gone within 0.2 s, whereas the zero-HP death below is still fading at
            // 2.5 s.
            var zombie = Spawn<zombiecontroller>("zombie", 0, 0);
            zombie.totalHP = 10;
            Spawn<PeaBullet3>("PeaBullet3", -60, 0);
            G.Wait(0.2f);
            Assert.True(zombie == null);
            Assert.NotEmpty(G.FindAll("zombieAsh(Clone)"));
        }

        [Fact]
        public void DeadZombieDropsItsHeadFadesAndGoes()
        {
            Start();
            // totalHP 0 leaves the Head child active after one frame. The body is partly faded at
            // 2.5 s, and zombie and head are both destroyed by 7.5 s.
            var zombie = Spawn<zombiecontroller>("zombie", 0, 0);
            var head = zombie.transform.Find("Head");
            zombie.totalHP = 0;
            G.Frame();
            Assert.True(head.gameObject.activeSelf);
            G.Wait(2.5f);
            Assert.True(zombie.GetComponent<SpriteRenderer>().color.a < 1);
            G.Wait(5);
            Assert.True(zombie == null);
            Assert.True(head == null);
        }

        [Fact]
        public void ZombiesPastTheFieldEdgesAreRemoved()
        {
            Start();
            // Zombies at x 1251 and -1051 are removed in the first frame, while one at 1000 is
            // kept.
            var right = Spawn<zombiecontroller>("zombie", 1251, 300);
            var left = Spawn<zombiecontroller>("zombie", -1051, 300);
            var inside = Spawn<zombiecontroller>("zombie", 1000, 300);
            G.Frame();
            Assert.True(right == null && left == null);
            Assert.True(inside != null);
        }
    }
}
