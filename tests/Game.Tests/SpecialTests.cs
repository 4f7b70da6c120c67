/*
 * Exercises special zombies, the boss, one-shot items, the conveyor level and marker helpers. Each
 * test spawns prefabs at field coordinates in a started scene, lets simulated time pass, and
 * asserts on what survives, what turns back and what the engine printed. Private values are read
 * or set by name through Field and Play.Build. Several tests run scenarios one after another in
 * the same scene, so later assertions meet the objects left by earlier steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using G = Play.Game;

namespace Game.Tests
{
    /// <summary>Special zombies, the boss, instant items, the conveyor level, markers and effects.</summary>
    public class SpecialTests : PlayTest
    {
        [Fact]
        public void Zombie8TurnsBackAtTheLineWhenClickedOrAtZeroHpAndBullet3FinishesIt()
        {
            // A zombie8 spawned at x -440 turns within 0.6 s: its stepSpeed becomes negative and
            // its sprite flips.
            Start();
            var walker = Spawn<zombie8>("zombie8", -440, 300);
            G.Wait(0.6f);
            Assert.True(walker.stepSpeed < 0);
            Assert.True(walker.GetComponent<SpriteRenderer>().flipX);

            // Clicking one prints Bonk, and it has turned 0.7 s later.
            var clicked = Spawn<zombie8>("zombie8", 300, -30);
            G.Frame();
            G.Click(300, -30);
            Assert.True(Printed("[sound] Bonk"));
            G.Wait(0.7f);
            Assert.True(clicked.stepSpeed < 0);

            // A click in a paused frame, with no physics step, still turns it.
            var paused = Spawn<zombie8>("zombie8", 300, 300);
            G.Frame();
            // timeScale is 0 only for the click and is restored before waiting, so the click lands
            // in a frame with no physics step.
            Time.timeScale = 0;
            G.Click(300, 300);
            Time.timeScale = 1;
            G.Wait(0.7f);
            Assert.True(paused.stepSpeed < 0);

            // totalHP 0 turns it on the next frame.
            var shot = Spawn<zombie8>("zombie8", 0, -300);
            shot.totalHP = 0;
            G.Frame();
            Assert.True(shot.stepSpeed < 0);
            // With 10 HP, a PeaBullet3 spawned 60 units to its left removes it within 0.2 s and
            // leaves zombieAsh.
            var finished = Spawn<zombie8>("zombie8", 0, 0);
            finished.totalHP = 10;
            Play.Game.Spawn("PeaBullet3", -60, 0);
            G.Wait(0.2f);
            Assert.True(finished == null);
            Assert.NotEmpty(G.FindAll("zombieAsh(Clone)"));
        }

        [Fact]
        public void DanceKingWalks300AndCallsEightDancers()
        {
            Start();
            // In 4 s the king moves from x 600 to between 290 and 300, and four 跳舞 exist; 0.2 s
            // later there are eight.
            var king = Spawn<舞王僵尸>("舞王僵尸", 600, 0);
            G.Wait(4);
            Assert.InRange(king.transform.position.x, 290, 300);
            Assert.Equal(4, G.All<跳舞>().Count);
            G.Wait(0.2f);
            Assert.Equal(8, G.All<跳舞>().Count);
        }

        [Fact]
        public void ClownExplodesClearingPlantsUnlessAPumpkinTakesTheBlast()
        {
            Start();
            // By 8 s the plant 180 units left of the clown is gone, the one 630 away survives, and
            // the clown itself is removed.
            var plant = Spawn<peashooter>("peashooter", -80, 300);
            var far = Spawn<peashooter>("peashooter", -530, 300);
            Spawn<小丑僵尸>("小丑僵尸", 100, 300);
            G.Wait(8);
            Assert.True(plant == null);
            Assert.True(far != null);
            Assert.Empty(G.All<小丑僵尸>());

            // With a 樱桃南瓜 in front, the nearby peashooter survives and the pumpkin's totalHP ends
            // between 3000 and 3800.
            var pumpkin = Spawn<樱桃南瓜>("樱桃南瓜", -80, -300);
            var guarded = Spawn<peashooter>("peashooter", 0, -360);
            Spawn<小丑僵尸>("小丑僵尸", 100, -300);
            G.Wait(8);
            Assert.True(guarded != null);
            Assert.InRange(Field<float>(pumpkin, "totalHP"), 3000, 3800);
        }

        [Fact]
        public void PlantZombieShootsPeasThatBiteTheFirstPlant()
        {
            Start();
            // After 4.5 s of the plant zombie firing from x 600, the pot at -380 has exactly 280
            // totalHP.
            var plant = Spawn<阳光花盆>("阳光花盆", -380, -30);
            Spawn<植物僵尸>("植物僵尸", 600, 0);
            G.Wait(4.5f);
            Assert.Equal(280, Field<float>(plant, "totalHP"));
        }

        [Fact]
        public void IceCarWrecksOnAPlantAndClearsAroundIt()
        {
            Start();
            // The car on lane -30 hits the first plant. That plant and the one 180 units above it
            // are removed, the one at (-530, 330) stays, the car is gone and Car was printed.
            var first = Spawn<peashooter>("peashooter", -230, -30);
            var near = Spawn<peashooter>("peashooter", -230, 150);
            var far = Spawn<peashooter>("peashooter", -530, 330);
            Spawn<自爆冰车>("自爆冰车", 300, -30);
            G.Wait(3);
            Assert.True(first == null && near == null);
            Assert.True(far != null);
            Assert.Empty(G.All<自爆冰车>());
            Assert.True(Printed("[sound] Car"));

            // Passing a zombie leaves the plants around it alone.
            Start();
            // In a fresh scene with a zombie at x 100 in the car's lane, a plant beside that
            // zombie survives.
            Spawn<zombiecontroller>("zombie", 100, -30);
            var beside = Spawn<peashooter>("peashooter", 100, 150);
            Spawn<自爆冰车>("自爆冰车", 300, -30);
            G.Wait(3);
            Assert.True(beside != null);
        }

        [Fact]
        public void JumpersHop()
        {
            Start();
            // Within 0.5 s jump1 rises above y 50 with its capsule collider off, and by 2.5 s it
            // has popped at least twice.
            var hopper = Spawn<jump1>("jump1", 600, 0);
            var capsule = hopper.GetComponent<CapsuleCollider2D>();
            G.Wait(0.5f);
            Assert.True(hopper.transform.position.y > 50);
            Assert.False(capsule.enabled);
            G.Wait(2);
            Assert.True(Engine.Output.Count(l => l == "[sound] pop") >= 2);

            // Jump2 stays at y 300 with nothing in front of it.
            var once = Spawn<Jump2>("Jump2", 600, 300);
            G.Wait(1);
            Assert.Equal(300, once.transform.position.y);
            // A static PeaBullet2 100 units ahead makes it hop above 300 within 0.5 s, and it is
            // back at 300 within 3 s.
            var ball = Spawn<PeaBullet2>("PeaBullet2", 500, 300);
            ball.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            G.Wait(0.5f);
            Assert.True(once.transform.position.y > 300);
            G.Wait(3);
            Assert.Equal(300, once.transform.position.y);
        }

        [Fact]
        public void StaticZombieLeavesAndSpawnsItsPrefab()
        {
            Start();
            // The static zombie is still present at 14.4 s, and by 14.6 s one zombiecontroller has
            // replaced it.
            Spawn<ZombieStatic>("ZombieStatic", 500, 0);
            G.Wait(14.4f);
            Assert.Single(G.All<ZombieStatic>());
            G.Wait(0.2f);
            Assert.Empty(G.All<ZombieStatic>());
            Assert.Single(G.All<zombiecontroller>());
        }

        [Fact]
        public void SkillZombiesHealBoostAndRemovePlants()
        {
            Start();
            // By 5.1 s the healer has raised the friend 100 units away to 250 and itself to 300;
            // the zombie 400 units below stays at 200.
            var healer = Spawn<zombiecontroller>("zombieskill1", 600, 0);
            var friend = Spawn<zombiecontroller>("zombie", 700, 0);
            var distant = Spawn<zombiecontroller>("zombie", 600, -400);
            G.Wait(5.1f);
            Assert.Equal(250, friend.totalHP);
            Assert.Equal(200, distant.totalHP);
            Assert.Equal(300, healer.totalHP);

            Object.Destroy(healer.gameObject);
            // With the healer removed, zombieskill3 brings exactly one of the two to 500 or more
            // within 15.1 s.
            Spawn<zombieskill3>("zombieskill3", 600, 300);
            G.Wait(15.1f);
            Assert.Single(new[] { friend, distant }, z => z.totalHP >= 500);

            // zombieskill4 at (900, -400) removes a plant at (-530, 330) within 13.5 s.
            var plant = Spawn<peashooter>("peashooter", -530, 330);
            Spawn<zombieskill4>("zombieskill4", 900, -400);
            G.Wait(13.5f);
            Assert.True(plant == null);
        }

        [Fact]
        public void SkillZombie2HealsAGroupOnceOrCallsItsPrefabs()
        {
            // Seed 3 is passed, and the check accepts either outcome: the friend healed to 250 at
            // 25.1 s, or four zombiecontroller objects 1.6 s later.
            Start(seed: 3);
            var caller = Spawn<zombieskill2>("zombieskill2", 600, 0);
            var friend = Spawn<zombiecontroller>("zombie", 700, 0);
            G.Wait(25.1f);
            bool healed = friend.totalHP == 250;
            G.Wait(1.6f);
            Assert.True(healed || G.All<zombiecontroller>().Count == 4);
        }

        [Fact]
        public void BossCyclesItsSkillsAndGoesAtZeroHp()
        {
            Start("boss");
            var boss = G.Find("BOSS");
            var anim = boss.GetComponent<Animator>();
            // By 14.1 s skill1 is on. With a plant at (0, 0), the boss leaves (600, 0) within 1.2
            // s and returns within 3 s more.
            G.Wait(14.1f);
            Assert.True(anim.GetBool("Isskill1"));
            var plant = Spawn<peashooter>("peashooter", 0, 0);
            G.Wait(1.2f);
            Assert.NotEqual(new Vector3(600, 0, 0), boss.transform.position);
            G.Wait(3);
            Assert.Equal(new Vector3(600, 0, 0), boss.transform.position);
            // 2.5 s later skill2 is on and at least five zombiecontroller objects exist.
            G.Wait(2.5f);
            Assert.True(anim.GetBool("Isskill2"));
            Assert.True(G.All<zombiecontroller>().Count >= 5);

            var hp = boss.GetComponent<BOSSHP>();
            // Setting totalHP to 900000 and waiting 16.5 s yields 950000, a gain of 50000, and
            // leaves smoke clones.
            Play.Build.Set(hp, "totalHP", 900000);
            G.Wait(16.5f);
            Assert.Equal(950000, Field<int>(hp, "totalHP"));
            Assert.NotEmpty(G.FindAll("smoke(Clone)"));

            // At 20 HP, one PeaBullet 220 units to the left destroys the boss within 0.5 s.
            Play.Build.Set(hp, "totalHP", 20);
            Play.Game.Spawn("PeaBullet", 380, 0);
            G.Wait(0.5f);
            Assert.True(boss == null);
        }

        [Fact]
        public void BossCrushesPlantsUnderIt()
        {
            Start("boss");
            var boss = G.Find("BOSS");
            var plant = Spawn<peashooter>("peashooter", 600, 0);
            var umbrella = Spawn<Umbrella>("Umbrella", 610, 20);
            var far = Spawn<peashooter>("peashooter", 450, 0);
            // Sending 摧毁 straight to the boss removes the plant and umbrella under it within one
            // frame but not the plant 150 units to the left.
            Engine.SendToObject(boss, "摧毁");
            G.Frame();
            Assert.True(plant == null && umbrella == null);
            Assert.True(far != null);
        }

        [Fact]
        public void CherryBombConvertsPlantsAndTurnsZombiesBack()
        {
            Start();
            // Within 0.6 s the bomb removes all three plants. One bluesunflower and two objects
            // tagged dreamjianguo and dreampeashooter appear, and the zombie turns back.
            var shooter = Spawn<peashooter>("peashooter", -380, -30);
            var flower = Spawn<Sunflower>("Sunflower", -230, -30);
            var jg = Spawn<jianguo>("jianguo", -380, 150);
            var zombie = Spawn<zombiecontroller>("zombie", -200, 100);
            Spawn<cherryBomb>("cherryBomb", -300, 0);
            G.Wait(0.6f);
            Assert.True(shooter == null && flower == null && jg == null);
            Assert.Single(G.All<bluesunflower>());
            Assert.Equal(new[] { "dreamjianguo", "dreampeashooter" }, Engine.Objects.Where(o => o.tag.StartsWith("dream")).Select(o => o.tag).OrderBy(t => t));
            Assert.True(zombie.stepSpeed < 0);
            // The bomb itself is gone by 1.2 s.
            G.Wait(0.6f);
            Assert.Empty(G.All<cherryBomb>());

            // A second bomb removes the bluesunflower.
            Spawn<cherryBomb>("cherryBomb", -300, 0);
            G.Wait(0.6f);
            Assert.Empty(G.All<bluesunflower>());
        }

        [Fact]
        public void DreamSpellConvertsAtOnce()
        {
            Start();
            Spawn<peashooter>("peashooter", -380, -30);
            // A shemeng on the same spot converts the peashooter within one frame.
            Spawn<shemeng>("shemeng", -380, -30);
            G.Frame();
            Assert.Single(Engine.Objects, o => o.tag == "dreampeashooter");
        }

        [Fact]
        public void TimeElementTurnsZombiesBackThenRoundAgain()
        {
            Start();
            var zombie = Spawn<zombiecontroller>("zombie", 0, 0);
            Spawn<时间之元>("时间之元", 0, 0);
            // The zombie is turned back within 0.6 s and walks forward again by 7.9 s.
            G.Wait(0.6f);
            Assert.True(zombie.stepSpeed < 0);
            G.Wait(7.3f);
            Assert.True(zombie.stepSpeed > 0);
        }

        [Fact]
        public void PeaBombFiresARingOf30()
        {
            Start();
            Spawn<豌豆炸弹>("豌豆炸弹", 0, 0);
            G.Frame();
            var shots = G.All<喷泉豌豆>();
            Assert.Equal(30, shots.Count);
            // Each shot's heading is rounded to whole degrees, and 30 distinct values mean no two
            // peas share a direction.
            Assert.Equal(30, shots.Select(s => Mathf.RoundToInt(Mathf.Atan2(s.GetComponent<Rigidbody2D>().velocity.y, s.GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg)).Distinct().Count());
        }

        [Fact]
        public void ConveyorDealsCardsThatPlaceTheirPrefabByDragging()
        {
            Start("level1-5");
            // The first 卡牌 appears between 7.4 s and 7.6 s. By 19.6 s there are four, neighbours
            // in the list never share a name, and the list runs left to right.
            G.Wait(7.4f);
            Assert.Empty(G.All<卡牌>());
            G.Wait(0.2f);
            Assert.Single(G.All<卡牌>());
            G.Wait(12);
            var cards = G.All<卡牌>();
            Assert.Equal(4, cards.Count);
            var names = cards.Select(c => c.name).ToList();
            for (int i = 1; i < names.Count; i++) Assert.NotEqual(names[i - 1], names[i]);
            Assert.True(cards[0].transform.position.x < cards[1].transform.position.x);

            // A miss cancels, a right click cancels, a drop near a point places.
            var card = cards[0];
            // Pressing a card creates FollowingCard; releasing at (300, 0) removes it and keeps
            // the card.
            G.Down(card.transform.position.x, card.transform.position.y);
            Assert.NotNull(G.Find("FollowingCard"));
            G.Up(300, 0);
            Assert.Null(G.Find("FollowingCard"));
            Assert.True(card != null);
            G.Down(card.transform.position.x, card.transform.position.y);
            G.RightClick(0, 0);
            Assert.Null(G.Find("FollowingCard"));
            // A drag to (-370, 140) shows TransparentCard. The drop consumes the card and leaves a
            // clone at the snapped point (-380, 150).
            G.Down(card.transform.position.x, card.transform.position.y);
            G.Move(-370, 140);
            Assert.NotNull(G.Find("TransparentCard"));
            G.Up(-370, 140);
            Assert.True(card == null);
            Assert.Contains(Engine.Objects, o => o.transform.position == new Vector3(-380, 150, 0) && o.name.EndsWith("(Clone)"));
        }

        [Fact]
        public void MarkersFollowTheNearestZombie()
        {
            Start();
            var zombie = Spawn<zombiecontroller>("zombie", 300, 0);
            Spawn<zombiecontroller>("zombie", 700, 0);
            // The detector creates one marker. After 0.6 s it is scaled to 15 and sits on the
            // zombie at x 300, the nearer of the two.
            Spawn<ZombieDetector2D>("ZombieDetector2D", 0, 0);
            G.Frame();
            var marker = G.All<FollowNearestZombie2D>().Single();
            G.Wait(0.6f);
            Assert.Equal(Vector3.one * 15, marker.transform.localScale);
            Assert.Equal(zombie.transform.position, marker.transform.position);
            // Object.Destroy takes effect at the end of the frame, and the marker is gone after
            // two frames.
            Object.Destroy(zombie.gameObject);
            G.Frame();
            G.Frame();
            Assert.True(marker == null);
        }

        [Fact]
        public void MouseFollowerAndDeathEffectsOnTheirLanes()
        {
            Start();
            G.Wait(4);
            // After two moves to (120, -80), the object named plant sits exactly under the pointer
            // and plantColor is green.
            Spawn<DynamicMouseFollower>("DynamicMouseFollower", 0, 0);
            G.Move(120, -80);
            G.Move(120, -80);
            Assert.True(new Vector3(120, -80, 0) == G.Find("plant").transform.position);
            Assert.Equal(Color.green, Field<Color>(G.All<DynamicMouseFollower>()[0], "plantColor"));

            // The ash spawned at y 150 is on sorting layer zombie2. The huijin from the crater at
            // y -360 is on zombie5 after 3.4 s.
            Spawn<death1>("zombieAsh", 0, 150);
            G.Frame();
            Assert.Equal("zombie2", G.Find("ash(Clone)").GetComponent<SpriteRenderer>().sortingLayerName);
            Spawn<death2>("crater", 0, -360);
            G.Wait(3.4f);
            Assert.Equal("zombie5", G.Find("huijin(Clone)").GetComponent<SpriteRenderer>().sortingLayerName);
        }
    }
}
