// Stand-in of the Unity engine: audio and animation, printing what plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Console.WriteLine("Sound " + clip + (loop ? " (loop)" : ""));
        public void Stop() => Console.WriteLine("Sound stopped " + clip);
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound " + clip);
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> list = new List<AnimationEvent>();
        public AnimationEvent[] events => list.ToArray();
        public void AddEvent(AnimationEvent e) => list.Add(e);
    }

    // Plays its clip on Start: each event's function is sent as a message at its time
    public class Animation : Behaviour
    {
        public AnimationClip clip;

        void Start() => Play();

        public bool Play()
        {
            foreach (var e in clip.events) Engine.After(e.time, () => { if (this) SendMessage(e.functionName); });
            return true;
        }
    }
}
