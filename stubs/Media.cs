// Stand-in for the engine's renderer, sound device and particles (UnityEngine's Material,
// MeshRenderer, AudioClip, AudioSource and ParticleSystem): nothing is drawn, a sound is a console
// line, and particles are only counted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[sound] play " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("[sound] stop " + clip.name);
        }
    }

    /// <summary>
    /// While active, emits a particle with a new seed every quarter second; each lives one second.
    /// </summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public uint randomSeed;
            internal float age;
        }

        List<Particle> particles = new List<Particle>();
        uint lastSeed;
        float sinceEmitted;

        public int particleCount => particles.Count;

        public int GetParticles(Particle[] into)
        {
            int count = Math.Min(into.Length, particles.Count);
            particles.CopyTo(0, into, 0, count);
            return count;
        }

        internal void step(float seconds)
        {
            particles = particles.Select(p => new Particle { randomSeed = p.randomSeed, age = p.age + seconds }).Where(p => p.age < 1f).ToList();
            if ((sinceEmitted += seconds) >= 0.25f)
            {
                sinceEmitted = 0f;
                particles.Add(new Particle { randomSeed = ++lastSeed });
            }
        }
    }
}
