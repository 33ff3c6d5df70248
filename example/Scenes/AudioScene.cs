// The host's part: the audio objects of a scene on their own (music with its map ambience, a
// clicking button, a looping sound and a speaking voice), with blank clips.
using UnityEngine;
using static Example.Host;

namespace Example
{
    public class AudioScene
    {
        public MusicManager Music;
        public AudioSource Ambient, Looping, Voice;
        public SfxMaker ClickSound;

        public static AudioScene Build()
        {
            var scene = new AudioScene();
            GameObject music = Make("MusicManager");
            GameObject ambient = Make("MapAmbient", music, false);
            scene.Ambient = ambient.AddComponent<AudioSource>();
            scene.Music = Add<MusicManager>(music, ("player", music.AddComponent<AudioSource>()), ("mapAmbient", ambient),
                ("workMusics", new[] { AudioClip.Blank("Work0", 120f), AudioClip.Blank("Work1", 120f), AudioClip.Blank("Work2", 120f) }),
                ("overWorldMusics", new[] { AudioClip.Blank("Overworld0", 90f) }));

            GameObject button = MakeUI("SoundButton");
            scene.ClickSound = Add<SfxMaker>(button, ("sfxIds", new[] { 0 }));

            GameObject loop = Make("LoopingSound");
            scene.Looping = Add<AudioSource>(loop, ("loop", true));
            loop.AddComponent<VolumeSetter>();

            GameObject voice = Make("Voice");
            scene.Voice = voice.AddComponent<AudioSource>();
            voice.AddComponent<Speech>();

            Activate(music, button, loop, voice);
            return scene;
        }
    }
}
