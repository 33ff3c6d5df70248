using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class AudioTests : GameTest
    {
        /// <summary>
        /// The music starts on a work track at master × track volume; a sound button plays its UI
        /// clip once at master × effects volume.
        /// </summary>
        [Fact]
        public void MusicAndSoundsPlayAtTheSavedVolumes()
        {
            AudioScene a = AudioScene.Build();
            MainMenuScene menu = MainMenuScene.Build();
            Engine.Frames(2);
            Assert.True(a.Music.player.isPlaying);
            Assert.Equal(0.5f, a.Music.player.volume);
            int track = a.Music.currentWorkTrack;
            Assert.Same(a.Music.workMusics[track], a.Music.player.clip);

            a.ClickSound.OnPointerClick(new PointerEventData(EventSystem.current));
            SfxObj played = menu.Sound.GetComponentInChildren<SfxObj>();
            Assert.Equal("ScreenChange", played.sfx.clip.name);
            Assert.Equal(0.5f, played.sfx.volume);
            Assert.True(played.sfx.isPlaying);
            Engine.Seconds(0.3f);
            Assert.True(played == null);
            Assert.Equal(new[] { 0.5f, 0.5f }, new[] { a.Looping.volume, a.Voice.volume });
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Each volume slider reaches the listeners of its channel; master reaches them all.</summary>
        [Theory]
        [InlineData("MasterVolume", 0.6f, 0.3f, 0.3f, 0.3f)]
        [InlineData("TrackVolume", 0.2f, 0.2f, 0.5f, 0.5f)]
        [InlineData("SoundEffects", 0.8f, 0.5f, 0.8f, 0.5f)]
        [InlineData("SpeechVolume", 0.4f, 0.5f, 0.5f, 0.4f)]
        public void VolumeSlidersReachEveryListener(string slider, float value, float music, float effects, float speech)
        {
            AudioScene a = AudioScene.Build();
            MainMenuScene menu = MainMenuScene.Build();
            Engine.Frames(2);

            ((UnityEngine.UI.Slider)typeof(MainMenuScene).GetField(slider).GetValue(menu)).value = value;
            Assert.Equal(new[] { music, effects, effects, speech },
                new[] { a.Music.player.volume, menu.Sound.volumeForSfx, a.Looping.volume, a.Voice.volume });
            if (slider == "MasterVolume" || slider == "TrackVolume") Assert.Equal(music, a.Ambient.volume);
        }

        /// <summary>
        /// The desk plays work tracks, which its radio (once bought) steps through and wraps, but not
        /// while carried; at the end of the day the map plays an overworld track with its ambience.
        /// </summary>
        [Fact]
        public void TheDeskRadioChangesTheWorkTrackAndTheMapPlaysOverworldMusic()
        {
            GameScene s = GameScene.LoadRun(2, save => save.Unlocks[12] = 1);
            int track = s.Music.currentWorkTrack;
            Assert.Same(s.Music.workMusics[track], s.Music.player.clip);
            Assert.False(s.Music.mapAmbient.activeSelf);
            for (int i = 1; i <= 3; i++)
            {
                Hand.Click(s.Radio);
                Assert.Same(s.Music.workMusics[(track + i) % 3], s.Music.player.clip);
            }
            Hand.Drag(s.Radio, s.Radio.transform.position, () => Hand.Click(s.Radio));
            Assert.Same(s.Music.workMusics[track], s.Music.player.clip);

            s.Summary.gameObject.SetActive(true);
            s.Summary.goMap();
            Engine.Seconds(1.5f);
            Assert.Contains(s.Music.player.clip, s.Music.overWorldMusics);
            Assert.True(s.Music.player.isPlaying);
            Assert.True(s.Music.mapAmbient.activeSelf);
            Assert.Equal(new[] { 0.5f, 0.5f }, new[] { s.Music.player.volume, s.Music.mapAmbient.GetComponent<AudioSource>().volume });
            Assert.Empty(Engine.Errors);
        }
    }
}
