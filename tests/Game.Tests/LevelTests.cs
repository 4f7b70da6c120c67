/*
 * Plays level scenes through Play.Game (aliased G) and checks them from outside. Each test starts
 * a scene, advances simulated time with Wait or Frame, and sends pointer input at world
 * coordinates. It then asserts on positions, colours, the sun total and the sound lines the engine
 * printed. Timings add up from the Start call, so an assertion after several Waits refers to their
 * sum. Static values such as GameManager.isPlacing and Time.timeScale are read directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using G = Play.Game;

namespace Game.Tests
{
    /// <summary>Level start, seed cards and planting, sun, shovel, van, pause and audio.</summary>
    public class LevelTests : PlayTest
    {
        /// <summary>
        /// Reads the card's Image colour. The tests expect grey 0.627451 while pressing the card
        /// cannot start placing (just after start, or when short of sun), and white once a press
        /// does start placing.
        /// </summary>
        static Color Tint(Card card) => card.GetComponent<Image>().color;

        [Fact]
        public void LevelStartDealsCardsByLevelNameAndSetsTheScene()
        {
            // level1-4 deals four cards in this fixed order, and the cost list pairs with it by
            // index: 植物7 costs 150 and the fourth card, 植物6, costs 250.
            Start("level1-4");
            var cards = G.Cards;
            Assert.Equal(new[] { "植物7", "植物1", "植物5", "植物6" }, cards.Select(c => c.PlantName));
            Assert.Equal(new[] { 150, 100, 50, 250 }, cards.Select(c => c.PlantCost));
            // The first three cards sit under layout1 and the fourth under layout2.
            Assert.Equal(new[] { "layout1", "layout1", "layout1", "layout2" }, cards.Select(c => c.transform.parent.name));
            Assert.Equal(500, G.Sun);
            Assert.Equal("500", UIManager.Instance.transform.Find("sun/SunNumber").GetComponent<Text>().text);
            // Once the level has started, the planting point list holds 45 points.
            Assert.Equal(45, GameManager.Points.Count);
            // The looping white sound is printed only after a frame runs, so the check follows
            // G.Frame.
            G.Frame();
            Assert.True(Printed("[sound] white (loop)"));

            // Intro timeline from Start: at about 1.2 s the camera is at x 400 and the White
            // overlay is partly faded; by 4.2 s the camera is back at 0 and the overlay is fully
            // transparent.
            var cam = Camera.main.transform;
            var white = G.Find("White").GetComponent<Image>();
            G.Wait(1.2f);
            Assert.Equal(400, cam.position.x, 1);
            Assert.InRange(white.color.a, 0.01f, 0.99f);
            G.Wait(3f);
            Assert.Equal(0, cam.position.x, 1);
            Assert.Equal(0, white.color.a);
            // After the intro the shovel waits at y 1420, and by about 10.2 s it has come down to
            // 470, where the van also sits. Later tests wait 10 s before clicking either at y 470.
            Assert.Equal(1420, G.Find("shovel").transform.position.y, 1);
            G.Wait(6);
            Assert.Equal(470, G.Find("shovel").transform.position.y, 1);
            Assert.Equal(470, G.Find("Van").transform.position.y, 1);
            Assert.Equal("SunNumber", UIManager.Instance.SunNumber.name);

            // level1-5 deals no seed cards.
            Start("level1-5");
            Assert.Empty(G.Cards);
            // Loading level1-2 on top of level1-5 still leaves exactly 45 points, so the count
            // does not grow with each load.
            G.Load("level1-2");
            Assert.Equal(45, GameManager.Points.Count);
        }

        [Fact]
        public void CardPlantsOnTheNearestPointPaysAndCoolsDown()
        {
            Start("level1-2");
            var card = G.Cards[0];
            G.Frame();
            // Just after start the first card is grey, and pressing it does not begin placing.
            Assert.Equal(new Color(0.627451f, 0.627451f, 0.627451f), Tint(card));
            G.PressCard(1);
            Assert.False(GameManager.isPlacing);

            // After 10 s the card is white and the same press sets isPlacing.
            G.Wait(10);
            Assert.Equal(Color.white, Tint(card));
            G.PressCard(1);
            Assert.True(GameManager.isPlacing);
            // Moving to (-370, 140) snaps the tranBox preview to the nearest point, (-380, 150),
            // while the mousebox ghost stays exactly under the pointer.
            G.Move(-370, 140);
            var preview = G.All<tranBox>().Single(t => t.PlantName == "植物7");
            Assert.Equal(new Vector3(-380, 150, 0), preview.transform.position);
            var ghost = G.All<mousebox>().Single();
            // Unity's Vector3 == compares within a small tolerance, unlike the exact Assert.Equal
            // used for the preview.
            Assert.True(new Vector3(-370, 140, 0) == ghost.transform.position);
            int sun = G.Sun;
            G.Click(-370, 140);
            var plant = G.Find("植物7");
            Assert.Equal(new Vector3(-380, 150, 0), plant.transform.position);
            // Unity overloads == so that a destroyed object compares equal to null, whereas
            // Assert.Null would see the still-live C# reference. Destroyed objects are checked
            // this way throughout.
            Assert.True(ghost == null);
            Assert.Equal(sun - 150, G.Sun);
            Assert.False(GameManager.isPlacing);
            // Planting restarts the cooldown at 0, and 1.1 s later currCDTime has reached CDTime.
            Assert.Equal(0, card.currCDTime, 1);
            G.Wait(1.1f);
            Assert.True(card.currCDTime >= card.CDTime);

            // Another 植物 card on the same cell is refused and costs nothing.
            G.Wait(3.9f);
            G.PressCard(2);
            G.Click(-380, 150);
            Assert.Single(G.FindAll("植物7"));
            Assert.Null(G.Find("植物1"));
            Assert.Equal(sun - 150, G.Sun);

            // A right click cancels placing.
            G.PressCard(2);
            Assert.True(GameManager.isPlacing);
            // A right click leaves no preview and plants nothing.
            G.RightClick(-230, 150);
            Assert.False(GameManager.isPlacing);
            Assert.Empty(G.All<tranBox>());
            Assert.Null(G.Find("植物1"));
        }

        [Fact]
        public void CardRefusesPlacingWhenShortOfSun()
        {
            Start("level1-4");
            G.Wait(10);
            // 200 sun is below the fourth card's cost of 250. One frame lets the tint turn grey,
            // and BeginPlacing, called directly, is then refused.
            GameManager.Instance.SunNumber = 200;
            G.Frame();
            var card = G.Cards[3];
            Assert.Equal(new Color(0.627451f, 0.627451f, 0.627451f), Tint(card));
            card.BeginPlacing();
            Assert.False(GameManager.isPlacing);
        }

        [Fact]
        public void SkySunsFallAndFlyToTheCounter()
        {
            Start("level1-1");
            // The first sky sun appears between 5.9 s and 6.1 s after start, then falls.
            G.Wait(5.9f);
            Assert.Empty(G.All<sun2>());
            G.Wait(0.2f);
            var sky = G.All<sun2>().Single();
            float y = sky.transform.position.y;
            G.Wait(0.5f);
            Assert.True(sky.transform.position.y < y);
            // With no click it is collected by about 9.6 s (500 + 25 = 525), and the next one has
            // arrived by 17.6 s, giving 550.
            G.Wait(3);
            Assert.Equal(525, G.Sun);
            Assert.Empty(G.All<sun2>());
            G.Wait(8);
            Assert.Equal(550, G.Sun);
        }

        [Fact]
        public void SunflowerSunsAreCollectedByClickOrFadeAway()
        {
            Start("level1-3");
            // By 11.1 s the sunflower has produced two suns.
            var flower = Spawn<Sunflower>("Sunflower", -380, -30);
            G.Wait(11.1f);
            var suns = G.All<sun>();
            Assert.Equal(2, suns.Count);
            int before = G.Sun;
            var picked = suns[0];
            // A clicked sun flies to the counter: after 1.5 s the total is 25 higher and one sun
            // remains.
            G.Click(picked.transform.position.x, picked.transform.position.y);
            G.Wait(1.5f);
            Assert.Equal(before + 25, G.Sun);
            Assert.Single(G.All<sun>());

            // The unclicked sun stays fully opaque for 13.2 s more, is partly faded a second later
            // and is gone 1.3 s after that.
            var left = G.All<sun>().Single();
            var renderer = left.GetComponent<SpriteRenderer>();
            G.Wait(13.2f);
            Assert.Equal(1f, renderer.color.a);
            G.Wait(1);
            Assert.InRange(renderer.color.a, 0.01f, 0.99f);
            G.Wait(1.3f);
            Assert.Empty(G.All<sun>());
        }

        [Fact]
        public void BlueSunflowerMakesABlueSunWorthFifty()
        {
            Start("level1-1");
            // By 5.1 s a single bluesun exists, parented to the flower's transform, and clicking
            // it adds 50.
            var flower = Spawn<bluesunflower>("bluesunflower", -380, -30);
            G.Wait(5.1f);
            var blue = G.All<bluesun>().Single();
            Assert.Same(flower.transform, blue.transform.parent);
            G.Wait(1);
            int before = G.Sun;
            G.Click(blue.transform.position.x, blue.transform.position.y);
            G.Wait(1);
            Assert.Equal(before + 50, G.Sun);
        }

        [Fact]
        public void ShovelRemovesAPlantAndFreesItsCell()
        {
            Start("level1-1");
            // Renaming the plant to 植物7 lets the same G.Find check cover both this plant and the
            // one card 1 plants later.
            var plant = Spawn<peashooter>("peashooter", -380, 150);
            plant.name = "植物7";
            G.Wait(10);
            var shovel = G.Find("shovel").transform;
            // The 10 s wait brings the shovel down to (560, 470); clicking it picks it up and
            // scales it to 1.5.
            G.Click(560, 470);
            Assert.Equal(Vector3.one * 1.5f, shovel.localScale);
            // Clicking the plant removes it and sends the shovel back to its slot.
            G.Click(-380, 150);
            G.Frame();
            Assert.Null(G.Find("植物7"));
            Assert.Equal(new Vector3(560, 470, 0), shovel.position);

            // Card 1 can plant on the same cell afterwards, so removing the plant also freed the
            // cell.
            G.PressCard(1);
            G.Click(-380, 150);
            Assert.NotNull(G.Find("植物7"));

            G.Click(560, 470);
            // Picking up the shovel and then right-clicking puts it back in place at scale 1.
            G.RightClick(0, 0);
            Assert.Equal(new Vector3(560, 470, 0), shovel.position);
            Assert.Equal(Vector3.one, shovel.localScale);
        }

        [Fact]
        public void VanCarriesAPlantToAFreePoint()
        {
            Start("level1-1");
            var plant = Spawn<peashooter>("peashooter", -380, 150);
            var other = Spawn<peashooter>("peashooter", -80, 150);
            G.Wait(10);
            // Clicking the van at (700, 470) and then the plant lifts the plant.
            G.Click(700, 470);
            G.Click(-380, 150);
            // Clicking the occupied point (-80, 150) is refused, and the plant, still carried, is
            // at neither point.
            G.Click(-80, 150);
            Assert.NotEqual(new Vector3(-80, 150, 0), plant.transform.position);
            Assert.NotEqual(new Vector3(-380, 150, 0), plant.transform.position);
            // A free point takes the plant, and its collider is enabled again.
            G.Click(-230, -30);
            Assert.Equal(new Vector3(-230, -30, 0), plant.transform.position);
            Assert.True(plant.GetComponent<Collider2D>().enabled);

            G.Click(700, 470);
            G.Click(-230, -30);
            // Lifting it again and clicking (900, 0) leaves it where it was, and the other plant
            // never moves.
            G.Click(900, 0);
            Assert.Equal(new Vector3(-230, -30, 0), plant.transform.position);
            Assert.Equal(new Vector3(-80, 150, 0), other.transform.position);
        }

        [Fact]
        public void PauseButtonStopsAndResumesTime()
        {
            Start("level1-1");
            var zombie = Spawn<zombiecontroller>("zombie", 600, 0);
            // The button at (880, 500) sets timeScale to 0. Across a 2 s Wait neither the zombie's
            // x nor Time.time changes, and a second click restores 1.
            G.Click(880, 500);
            Assert.Equal(0, Time.timeScale);
            float x = zombie.transform.position.x, t = Time.time;
            G.Wait(2);
            Assert.Equal(x, zombie.transform.position.x);
            Assert.Equal(t, Time.time);
            G.Click(880, 500);
            Assert.Equal(1, Time.timeScale);
            G.Wait(2);
            Assert.True(zombie.transform.position.x < x);
        }

        [Fact]
        public void AudioManagersPlayClipsAndSurviveSceneLoads()
        {
            Start("level1-1");
            var first = AudioManager.Instance;
            var first2 = AudioManager2.Instance;
            // Each Play call prints "[sound] " followed by the clip name into Engine.Output.
            AudioManager.Instance.PlayWinSound();
            AudioManager2.Instance.Play豌豆Sound();
            AudioManager2.Instance.Play大喷菇Sound();
            Assert.True(Printed("[sound] win"));
            Assert.True(Printed("[sound] 豌豆"));
            Assert.True(Printed("[sound] 大喷菇"));

            // After another scene loads, the same two instances are current and no duplicates
            // exist.
            G.Load("level1-2");
            G.Frame();
            Assert.Same(first, AudioManager.Instance);
            Assert.Same(first2, AudioManager2.Instance);
            Assert.Single(G.All<AudioManager>());
            Assert.Single(G.All<AudioManager2>());
        }
    }
}
