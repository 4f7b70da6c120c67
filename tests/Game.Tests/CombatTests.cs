/*
 * Play-through scenarios for shooting plants, their shots and the lawn mowers. Each test starts a
 * level with Start, places plants, zombies or shots with Spawn at world coordinates, then advances
 * the game with G.Wait (seconds) or G.Frame (one frame). It asserts on what exists, where it is,
 * zombie totalHP, animator flags and printed lines. Sounds are checked as printed "[sound] name"
 * lines, since the audio stub prints instead of playing. Removal is checked by a destroyed shot or
 * zombie comparing equal to null. Private fields are read with Field and set with Play.Build.Set.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using G = Play.Game;

namespace Game.Tests
{
    /// <summary>Shooting plants, projectiles and the lawn mower.</summary>
    public class CombatTests : PlayTest
    {
        /// <summary>
        /// The plant at y -30 and the zombie at y 0 share a lane. Timing traced: one pea by 0.5 s,
        /// still one at 1.5 s, two at 2.5 s, so the second shot comes between 1.5 s and 2.5 s. The
        /// first pea leaves at the height of the BulletFire child.
        /// </summary>
        [Fact]
        public void PeashooterFiresAtAZombieInItsLaneWaitsItsCdAndRests()
        {
            Start();
            var plant = Spawn<peashooter>("peashooter", -380, -30);
            Spawn<zombiecontroller>("zombie", 900, 0);
            G.Wait(0.5f);
            var first = G.All<PeaBullet>().Single();
            Assert.Equal(plant.transform.Find("BulletFire").position.y, first.transform.position.y);
            G.Wait(1);
            Assert.Single(G.All<PeaBullet>());
            G.Wait(1);
            Assert.Equal(2, G.All<PeaBullet>().Count);

            var animator = plant.GetComponent<Animator>();
            // By 15.5 s the plant is resting (IsCD). No throw1 sound is printed in the next 4.5 s,
            // and by 21 s the rest is over.
            G.Wait(13);
            Assert.True(animator.GetBool("IsCD"));
            int shots = Engine.Output.Count(l => l == "[sound] throw1");
            G.Wait(4.5f);
            Assert.Equal(shots, Engine.Output.Count(l => l == "[sound] throw1"));
            G.Wait(1);
            Assert.False(animator.GetBool("IsCD"));
        }

        /// <summary>
        /// The zombie at y 360 is two lanes above the plant's lane at y 0, so nothing may be fired
        /// in 2 s.
        /// </summary>
        [Fact]
        public void PeashooterHoldsFireWithNoZombieInItsLane()
        {
            Start();
            Spawn<peashooter>("peashooter", -380, -30);
            Spawn<zombiecontroller>("zombie", 900, 360);
            G.Wait(2);
            Assert.Empty(G.All<PeaBullet>());
        }

        /// <summary>
        /// Three peas at three different heights show that the three shots leave together.
        /// </summary>
        [Fact]
        public void JianguoFiresThreeAtOnce()
        {
            Start();
            Spawn<jianguo>("jianguo", -380, -30);
            Spawn<zombiecontroller>("zombie", 900, 0);
            G.Wait(0.5f);
            Assert.Equal(3, G.All<PeaBullet>().Select(b => b.transform.position.y).Distinct().Count());
        }

        /// <summary>
        /// Traces the lob: at 0.45 s the shell is rising and moving right, and its collider is off
        /// a frame later.
        /// </summary>
        [Fact]
        public void CherrypultLobsAShotThatHitsOnlyOnTheWayDown()
        {
            Start();
            Spawn<cherrypult>("cherrypult", -380, -30);
            var zombie = Spawn<zombiecontroller>("zombie", 0, 0);
            G.Wait(0.45f);
            var shot = G.All<PeaBullet5>().Single();
            var body = shot.GetComponent<Rigidbody2D>();
            Assert.True(body.velocity.y > 0 && body.velocity.x > 0);
            G.Frame();
            Assert.False(shot.GetComponent<Collider2D>().enabled);
            // The loops below step frame by frame until the shell stops rising and then drops
            // under y 30. One frame later its collider must be on if the shell still exists.
            // Within 3 s it must be gone, with the bomb sound printed.
            float start = shot.transform.position.y;
            while (shot != null && body.velocity.y > 0) G.Frame();
            while (shot != null && shot.transform.position.y >= 30) G.Frame();
            G.Frame();
            if (shot != null) Assert.True(shot.GetComponent<Collider2D>().enabled);
            G.Wait(3);
            Assert.True(shot == null);
            Assert.True(Printed("[sound] BombSound"));
        }

        /// <summary>
        /// Each pass restarts the level. For 400 the cherrypult is at -530, the 阳光花盆 at -260 and
        /// the conezombie at -130; for 600 the last two are at -60 and 70. Either way the
        /// conezombie must be down by exactly 40 from 640 after 3 s.
        /// </summary>
        [Fact]
        public void CherrypultShellsComeDownOnZombiesHeld400And600Away()
        {
            foreach (float distance in new[] { 400f, 600f })
            {
                Start();
                Spawn<cherrypult>("cherrypult", -530, -30);
                Spawn<阳光花盆>("阳光花盆", -660 + distance, -30);
                var zombie = Spawn<zombiecontroller>("conezombie", -530 + distance, -30);
                G.Wait(3);
                Assert.Equal(640 - 40, zombie.totalHP);
            }
        }

        /// <summary>
        /// The first zombie is about 380 from the fountain at (-380, -30), out of range. The
        /// second, at (-200, 0), is about 182 away (√(180² + 30²)), so within 0.5 s a ring of 20
        /// shots appears.
        /// </summary>
        [Fact]
        public void FountainFiresARingOfTwentyAtAZombieWithin250()
        {
            Start();
            Spawn<豌豆喷泉>("豌豆喷泉", -380, -30);
            Spawn<zombiecontroller>("zombie", 0, 0);
            G.Wait(1);
            Assert.Empty(G.All<喷泉豌豆>());
            Spawn<zombiecontroller>("zombie", -200, 0);
            G.Wait(0.5f);
            Assert.Equal(20, G.All<喷泉豌豆>().Count);
        }

        /// <summary>
        /// Either ball type counts, but exactly one ball of the two types must be out after 0.5 s.
        /// </summary>
        [Fact]
        public void BowlingThrowsOneOfItsBalls()
        {
            Start();
            Spawn<保龄球>("保龄球", -380, -30);
            Spawn<zombiecontroller>("zombie", 900, 0);
            G.Wait(0.5f);
            Assert.Equal(1, G.All<PeaBullet2>().Count + G.All<PeaBullet3>().Count);
        }

        /// <summary>
        /// The first hit adds 1 to energyAccumulated. Setting it to 119 makes the next shot the
        /// last by the test's name: within 1.1 s it must read 0 and meteors exist. Three seconds
        /// after the 7.5 s mark the meteor count must have fallen, unless none were left.
        /// </summary>
        [Fact]
        public void StarKingShotsAddEnergyAndTheLastStartsAMeteorShower()
        {
            Start();
            Spawn<星星王>("星星王", -380, -30);
            Spawn<zombiecontroller>("conezombie", 900, 0);
            G.Wait(0.5f);
            Assert.Single(G.All<星星果>());
            var energy = EnergyManager.Instance;
            Assert.Equal(1, Field<int>(energy, "energyAccumulated"));
            Play.Build.Set(energy, "energyAccumulated", 119);
            G.Wait(1.1f);
            Assert.Equal(0, Field<int>(energy, "energyAccumulated"));
            Assert.NotEmpty(G.All<流星>());
            G.Wait(7.5f);
            int left = G.All<流星>().Count;
            G.Wait(3);
            Assert.True(G.All<流星>().Count < left || left == 0);
        }

        /// <summary>
        /// Each plant sits at y -210, and yAttackOffset 180 points it at y -30, the row guarding
        /// the zombie at y 0. Any BulletBase other than a PushCart counts, since the lawn mowers
        /// are also in that list.
        /// </summary>
        [Fact]
        public void ShootersFireAlongTheLaneTheirAttackOffsetPoints()
        {
            foreach (var name in new[] { "peashooter", "cherrypult", "豌豆喷泉", "保龄球", "星星王" })
            {
                Start();
                var plant = Play.Game.Spawn(name, -380, -210);
                Play.Build.Set(plant.GetComponent<plantbase>(), "yAttackOffset", 180f);
                Spawn<zombiecontroller>("zombie", -200, 0);
                G.Wait(0.6f);
                Assert.Contains(G.All<BulletBase>(), b => !(b is PushCart));
            }
        }

        /// <summary>
        /// y 381 is past the top edge, so within two frames the shot heads down; put at -441, it
        /// heads up a frame later. Then, moving straight right at 400, one HitZombie call must turn
        /// it to 45° up or down, within 1°.
        /// </summary>
        [Fact]
        public void BouncingShotsTurnAtTheEdgesAndOnHits()
        {
            Start();
            var shot = Spawn<PeaBullet2>("PeaBullet2", 0, 381);
            var body = shot.GetComponent<Rigidbody2D>();
            G.Frame();
            G.Frame();
            Assert.True(body.velocity.y < 0);
            shot.transform.position = new Vector3(0, -441, 0);
            G.Frame();
            Assert.True(body.velocity.y > 0);

            shot.transform.position = new Vector3(0, 0, 0);
            body.velocity = new Vector2(400, 0);
            shot.HitZombie();
            Assert.Equal(45, Mathf.Abs(Mathf.Atan2(body.velocity.y, body.velocity.x) * Mathf.Rad2Deg), 1);
        }

        /// <summary>
        /// x 1040 is past the right edge. Within 0.1 s the ball is gone and a single sun exists,
        /// and a second later the sun count reads 525.
        /// </summary>
        [Fact]
        public void BowlingBallLeavesASunPastTheRightEdge()
        {
            Start();
            Spawn<PeaBullet3>("PeaBullet3", 1040, 0);
            G.Wait(0.1f);
            Assert.Empty(G.All<PeaBullet3>());
            Assert.Single(G.All<sun>());
            G.Wait(1);
            Assert.Equal(525, G.Sun);
        }

        /// <summary>
        /// Fired from the origin with zero velocity, the shot only falls. By the test's name it
        /// bursts 70 below, which must happen within 0.6 s.
        /// </summary>
        [Fact]
        public void LobbedShotExplodesSeventyBelowItsStart()
        {
            Start();
            var shot = Spawn<PeaBullet5>("PeaBullet5", 0, 0);
            shot.Fire(Vector3.zero, new Vector2(0, 0));
            G.Wait(0.6f);
            Assert.Empty(G.All<PeaBullet5>());
            Assert.True(Printed("[sound] BombSound"));
        }

        /// <summary>
        /// The zombie at x 0 starts on 200. After 0.5 s the piercing shot and the bubble are past
        /// it (x &gt; 60 and x &gt; 40) and the plain pea is gone. The result 200 − 20 − 20 − 10 =
        /// 150 means each of the three hit once. The two that pass are removed within the next 4 s.
        /// </summary>
        [Fact]
        public void PiercingShotsPassThroughAndOthersStopAtTheFirstZombie()
        {
            Start();
            var zombie = Spawn<zombiecontroller>("zombie", 0, 0);
            var pierce = Spawn<PeaBullet7>("PeaBullet7", -100, 0);
            var bubble = Spawn<穿透泡泡>("穿透泡泡", -100, 20);
            var pea = Spawn<PeaBullet>("PeaBullet", -100, -20);
            G.Wait(0.5f);
            Assert.True(pierce != null && bubble != null);
            Assert.True(pierce.transform.position.x > 60 && bubble.transform.position.x > 40);
            Assert.True(pea == null);
            Assert.Equal(200 - 20 - 20 - 10, zombie.totalHP);
            Assert.True(Printed("[sound] 大喷菇"));
            G.Wait(4);
            Assert.True(pierce == null && bubble == null);
        }

        /// <summary>
        /// Both shots start 60 left of a fresh 200-HP zombie and must be gone within 0.3 s, taking
        /// 20 and 40 respectively. The zombie is then destroyed and a second waited, so each pass
        /// starts with no zombie.
        /// </summary>
        [Fact]
        public void ShotsHitAZombieOnceAndShowTheirHitEffect()
        {
            Start();
            foreach (var (shot, damage) in new[] { ("PeaBullet", 20), ("火球", 40) })
            {
                var zombie = Spawn<zombiecontroller>("zombie", 0, 0);
                var fired = G.Spawn(shot, -60, 0);
                G.Wait(0.3f);
                Assert.True(fired == null);
                Assert.Equal(200 - damage, zombie.totalHP);
                Assert.NotEmpty(G.FindAll("peaHit(Clone)"));
                Object.Destroy(zombie.gameObject);
                G.Wait(1);
            }
            // A meteor loaded by its resource path, placed 30 left of and 90 above a zombie at y
            // -30, must take 20 off within 0.3 s.
            var target = Spawn<zombiecontroller>("zombie", 0, -30);
            var meteor = Spawn<流星>("植物/子弹/小流星", -30, 60);
            G.Wait(0.3f);
            Assert.Equal(180, target.totalHP);
            Assert.True(Printed("[sound] 豌豆"));
        }

        /// <summary>
        /// After one frame with no zombie near, the shot's collider is off. A zombie 150 to its
        /// right must then lead to the shot being gone and the zombie damaged within 0.6 s.
        /// </summary>
        [Fact]
        public void ArmedShotWaitsForAZombieNearby()
        {
            Start();
            var shot = Spawn<PeaBullet6>("PeaBullet6", -300, 0);
            var collider = shot.GetComponent<Collider2D>();
            G.Frame();
            Assert.False(collider.enabled);
            var zombie = Spawn<zombiecontroller>("zombie", -150, 0);
            G.Wait(0.6f);
            Assert.True(shot == null);
            Assert.True(zombie.totalHP < 200);
        }

        /// <summary>
        /// With the zombie's animator off, the star fruit's hit must leave the zombie at x 10 (±1),
        /// 10 right of where it stood, and the fruit must be gone.
        /// </summary>
        [Fact]
        public void StarFruitKnocksAZombieBack()
        {
            Start();
            var zombie = Spawn<zombiecontroller>("zombie", 0, 0);
            zombie.GetComponent<Animator>().enabled = false;
            Spawn<星星果>("星星果", -60, 0);
            G.Wait(0.3f);
            Assert.Equal(10, zombie.transform.position.x, 1);
            Assert.Empty(G.All<星星果>());
        }

        /// <summary>
        /// The mower in the y -30 row guards zombies at y 0, and a zombie at x -560 sets it off
        /// within 0.1 s. Within 12 s both zombies in that row are gone and the cart has passed x
        /// -400. Within 25 s more the cart is gone too, leaving the four other mowers.
        /// </summary>
        [Fact]
        public void LawnMowerDrivesOffAndClearsItsLane()
        {
            Start();
            var cart = G.All<PushCart>().Single(c => c.transform.position.y == -30);
            var zombie = Spawn<zombiecontroller>("zombie", -560, 0);
            var other = Spawn<zombiecontroller>("conezombie", -100, 0);
            G.Wait(0.1f);
            Assert.True(Printed("[sound] lawnmowerSound"));
            G.Wait(12);
            Assert.True(zombie == null && other == null);
            Assert.True(cart.transform.position.x > -400);
            G.Wait(25);
            Assert.True(cart == null);
            Assert.Equal(4, G.All<PushCart>().Count);
        }
    }
}
