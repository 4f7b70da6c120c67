/*
 * Level flow over long stretches of game time: when and where waves spawn, how the trophy appears
 * and, once clicked, leads to the next scene, and what happens when a zombie reaches the house.
 * Scene changes are observed through the active scene's name and printed "[scene] name" lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using G = Play.Game;

namespace Game.Tests
{
    /// <summary>Waves, the trophy that leads to the next level, and game over.</summary>
    public class FlowTests : PlayTest
    {
        /// <summary>
        /// Nothing spawns before 14.9 s, and exactly one zombie exists by 15.1 s, at x 990–1000 on
        /// one of the five lane heights. Its sorting layer is numbered from the top: y 360 gives
        /// "zombie1" and y 0 gives "zombie3".
        /// </summary>
        [Fact]
        public void WavesStartAfter15SecondsOnTheLanesAndEndWithATrophyOnceTheFieldIsClear()
        {
            Start("level1-2");
            G.Wait(14.9f);
            Assert.Empty(G.All<zombiecontroller>());
            G.Wait(0.2f);
            var first = G.All<zombiecontroller>().Single();
            Assert.InRange(first.transform.position.x, 990, 1000);
            int lane = new[] { 360f, 180, 0, -180, -360 }.ToList().IndexOf(first.transform.position.y);
            Assert.Equal("zombie" + (lane + 1), first.GetComponent<SpriteRenderer>().sortingLayerName);
            Assert.Equal(1, first.GetComponent<SpriteRenderer>().sortingOrder);

            // Clear the field every second: the timed trophies come, and the last one once no zombie is left.
            int spawned = 1;
            // Runs at most 175 one-second rounds and ends once three trophies exist. Over 40
            // zombies must be counted, and the trophy's levelToLoad must be level1-3.
            for (int i = 0; i < 175 && G.All<Jiangbei>().Count < 3; i++)
            {
                foreach (var z in G.All<zombiecontroller>()) { Object.Destroy(z.gameObject); spawned++; }
                G.Wait(1);
            }
            Assert.Equal(3, G.All<Jiangbei>().Count);
            Assert.True(spawned > 40);
            Assert.Equal("level1-3", Field<string>(G.All<Jiangbei>()[0], "levelToLoad"));
        }

        /// <summary>
        /// The trophy's colour changes within 1 s. A click plays win once, and a second click 0.5 s
        /// later adds no second win. By 1.6 s after the first click the trophy sits at the origin
        /// at twice its scale. White1 shows 2.1 s later, and 2 s after that level1-2 is active with
        /// two cards.
        /// </summary>
        [Fact]
        public void TrophyClickedGrowsAtTheCentreThenLoadsTheNextLevel()
        {
            Start("level1-1");
            var trophy = Spawn<Jiangbei>("trophy level1-2", 200, 100);
            G.Wait(1);
            Assert.NotEqual(Color.white, trophy.GetComponent<SpriteRenderer>().color);
            G.Click(trophy.transform.position.x, trophy.transform.position.y);
            Assert.True(Printed("[sound] win"));
            G.Wait(0.5f);
            G.Click(trophy.transform.position.x, trophy.transform.position.y);
            Assert.Single(Engine.Output, l => l.Contains("[sound] win"));
            G.Wait(1.1f);
            Assert.Equal(Vector3.zero, trophy.transform.position);
            Assert.Equal(Vector3.one * 2, trophy.transform.localScale);
            G.Wait(2.1f);
            Assert.NotEmpty(G.All<White1>());
            G.Wait(2);
            Assert.Equal("level1-2", SceneManager.GetActiveScene().name);
            Assert.Equal(2, G.Cards.Count);
        }

        /// <summary>
        /// A zombie at x -800 brings up White1 within 0.2 s, and the AAA sound comes only 1.2 s
        /// later. One "[scene] level1-1" line is printed by 3.9 s and a second within the next 0.2
        /// s, marking the reload.
        /// </summary>
        [Fact]
        public void ZombieAtTheHouseEndsTheGame()
        {
            Start("level1-1");
            Spawn<zombiecontroller>("zombie", -800, 240);
            G.Wait(0.2f);
            Assert.NotEmpty(G.All<White1>());
            Assert.False(Printed("[sound] AAA"));
            G.Wait(1.2f);
            Assert.True(Printed("[sound] AAA"));
            G.Wait(2.5f);
            Assert.Equal(1, Engine.Output.Count(l => l == "[scene] level1-1"));
            G.Wait(0.2f);
            Assert.Equal(2, Engine.Output.Count(l => l == "[scene] level1-1"));
        }
    }
}
