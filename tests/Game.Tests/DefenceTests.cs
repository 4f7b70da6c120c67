/*
 * Defensive plants and their effects, tested by the same pattern as the other play tests. Each
 * test starts a level, places objects at world positions, steps time with G.Wait or G.Frame, then
 * checks positions, HP, sprites, object counts and printed sound lines. Some tests call a plant's
 * BeAttack directly instead of waiting for a bite, so the HP arithmetic can be checked exactly.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using G = Play.Game;

namespace Game.Tests
{
    /// <summary>Umbrellas, nuts, pumpkin, flower pot, vines, fire trees and flames.</summary>
    public class DefenceTests : PlayTest
    {
        /// <summary>
        /// The zombie starts 70 right of the umbrella. The first touch pushes it past x -100 with a
        /// boing, and it is put back four more times. The fifth touch sets off the bomb; within 0.6
        /// s the umbrella and the zombie are gone and huijin clones remain.
        /// </summary>
        [Fact]
        public void UmbrellaPushesZombiesBackAndBlowsUpOnTheFifthTouch()
        {
            Start();
            var umbrella = Spawn<Umbrella>("Umbrella", -230, -30);
            var zombie = Spawn<zombiecontroller>("zombie", -160, 0);
            G.Wait(0.2f);
            Assert.True(zombie.transform.position.x > -100);
            Assert.True(Printed("[sound] boing"));
            for (int i = 0; i < 4; i++) { zombie.transform.position = new Vector3(-160, 0, 0); G.Wait(0.2f); }
            Assert.True(Printed("[sound] BombSound"));
            G.Wait(0.6f);
            Assert.True(zombie == null && umbrella == null);
            Assert.NotEmpty(G.FindAll("huijin(Clone)"));
        }

        /// <summary>
        /// A plain pea hitting this umbrella comes out as a PeaBullet4. A pea re-tagged 僵尸豌豆子弹 must
        /// then leave the umbrella's private totalHP at 320.
        /// </summary>
        [Fact]
        public void Umbrella2TurnsShotsIntoItsOwnAndHealsFromZombiePeas()
        {
            Start();
            var umbrella = Spawn<Umbrella2>("Umbrella2", 0, 0);
            Spawn<PeaBullet>("PeaBullet", -60, 0);
            G.Wait(0.1f);
            Assert.Single(G.All<PeaBullet4>());
            var pea = G.Spawn("PeaBullet", -60, 0);
            pea.tag = "僵尸豌豆子弹";
            G.Wait(0.1f);
            Assert.Equal(320, Field<float>(umbrella, "totalHP"));
        }

        /// <summary>
        /// A 20-point bite takes the nut from 4000 to 3980, and the zombie 60 away loses 10, going
        /// from 200 to 190.
        /// </summary>
        [Fact]
        public void NutBurnsZombiesNearWhenBitten()
        {
            Start();
            var nut = Spawn<坚果>("坚果", 0, 0);
            var zombie = Spawn<zombiecontroller>("zombie", 60, 0);
            nut.BeAttack(20);
            Assert.Equal(190, zombie.totalHP);
            Assert.Equal(3980, Field<float>(nut, "totalHP"));
        }

        /// <summary>
        /// The child sprite is cleared so that a change shows as non-null: 1999 damage keeps it
        /// cleared, and the next point (2000 in all) sets it. After BOMB, 800 more leaves the
        /// pumpkin alive, and 1000 more removes it by the next frame.
        /// </summary>
        [Fact]
        public void PumpkinChangesLookAtItsThresholds()
        {
            Start();
            var pumpkin = Spawn<樱桃南瓜>("樱桃南瓜", 0, 0);
            var look = pumpkin.transform.Find("南瓜/2").GetComponent<SpriteRenderer>();
            look.sprite = null;
            pumpkin.BeAttack(1999);
            Assert.Null(look.sprite);
            pumpkin.BeAttack(1);
            Assert.NotNull(look.sprite);
            pumpkin.BOMB();
            pumpkin.BeAttack(800);
            G.Frame();
            Assert.True(pumpkin != null);
            pumpkin.BeAttack(1000);
            G.Frame();
            Assert.True(pumpkin == null);
        }

        /// <summary>
        /// A vine at the plant's spot lifts it by 15 within two frames. The plant drops back to 0
        /// two frames after the vine is destroyed.
        /// </summary>
        [Fact]
        public void PlantsClimbOnAVineAndDropBackWhenItGoes()
        {
            Start();
            var plant = Spawn<peashooter>("peashooter", 0, 0);
            var vine = G.Spawn("tengman", 0, 0);
            G.Frame();
            G.Frame();
            Assert.Equal(15, plant.transform.position.y);
            Object.Destroy(vine);
            G.Frame();
            G.Frame();
            Assert.Equal(0, plant.transform.position.y);

            // Two vines in reach lift the star king one step, and it comes back to its lane.
            var king = Spawn<星星王>("星星王", 300, 0);
            var vines = new[] { G.Spawn("tengman", 300, 0), G.Spawn("tengman", 300, 0) };
            G.Frame();
            G.Frame();
            Assert.Equal(15, king.transform.position.y);
            foreach (var v in vines) Object.Destroy(v);
            G.Frame();
            G.Frame();
            Assert.Equal(0, king.transform.position.y);
        }

        /// <summary>
        /// Each tree kind turns the shot in its row into a 火球, two in all, while the plain pea 40
        /// above the huoshu stays a PeaBullet. After one frame in a 火焰, the tree zombie is at 260
        /// and the plain zombie keeps its 200.
        /// </summary>
        [Fact]
        public void FireTreesTurnShotsIntoFirePeasAndFlamesBurnTreeZombies()
        {
            Start();
            Spawn<huoshu>("huoshu", 0, 0);
            Spawn<huoshu2>("huoshu2", 0, 300);
            Spawn<PeaBullet7>("PeaBullet7", -60, 0);
            Spawn<PeaBullet2>("PeaBullet2", -60, 300);
            Spawn<PeaBullet>("PeaBullet", -60, 40);
            G.Wait(0.1f);
            Assert.Equal(2, G.All<火球>().Count);
            Assert.Single(G.All<PeaBullet>());

            var tree = Spawn<zombiecontroller>("树人zombie", 500, -300);
            var plain = Spawn<zombiecontroller>("zombie", 500, -500);
            G.Spawn("火焰", 500, -300);
            G.Spawn("火焰", 500, -500);
            G.Frame();
            Assert.Equal(260, tree.totalHP);
            Assert.Equal(200, plain.totalHP);
        }
    }
}
