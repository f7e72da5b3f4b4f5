// Stand-in for Plugin.SimpleAudioPlayer: a speaker that prints which sound it plays.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    /// <summary>
    /// Play only prints the name to the console, where the plugin plays audio.
    /// </summary>
    public class SimpleAudioPlayer
    {
        readonly string name;
        bool loaded;

        public SimpleAudioPlayer(string name)
        {
            this.name = name;
        }

        public bool Load(Stream audioStream)
        {
            loaded = audioStream != null;
            return loaded;
        }

        public void Play()
        {
            if (loaded)
            {
                Console.WriteLine("[sound] " + name);
            }
        }
    }

    public static class CrossSimpleAudioPlayer
    {
        public static SimpleAudioPlayer CreateSimpleAudioPlayer(string name)
        {
            return new SimpleAudioPlayer(name);
        }
    }
}
