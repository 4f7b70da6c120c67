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

            zombie.totalHP = zombie.deadLimit;
            Play.Game.Frame();
            Assert.IsType<zombiediestate>(Field<IState>(fsm, "currState"));
            Assert.False(zombie.GetComponent<Collider2D>().enabled);
            Assert.Equal("die", zombie.GetComponent<Animator>().CurrentClip.name);
        }
    }
}
