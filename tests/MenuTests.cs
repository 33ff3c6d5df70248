using System.IO;
using Example;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void S1_StartShowsVersionAndOffersContinueOnlyWithASavedRun()
        {
            MainMenuScene scene = MainMenuScene.Build();
            Engine.Frames(3);
            Assert.Equal("v1.0", scene.VersionText.text);
            Assert.False(scene.ContinueButton.gameObject.activeSelf);
            Assert.True(scene.Screens[0].activeSelf);
        }
    }
}
