/*
 * Starts a tutorial run, checks the Game scene opens and runs five seconds without logged errors,
 * then reloads the scene and expects a new GameScene.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class GameSceneTests : GameTest
    {
        [Fact]
        public void ANewAndALoadedRunOpenTheDeskAndRunFiveSecondsWithoutErrors()
        {
            GameScene scene = GameScene.StartNewRun(tutorial: true);
            Assert.NotNull(scene);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Engine.Seconds(5f);
            Assert.Empty(Engine.Errors);
            // Starting the run leaves firstTime false in the save.
            Assert.False(Save.instance.Game.firstTime);

            SceneManager.LoadScene("Game");
            Engine.Seconds(5f);
            Assert.NotSame(scene, GameScene.Current);
            Assert.Empty(Engine.Errors);
        }
    }
}
