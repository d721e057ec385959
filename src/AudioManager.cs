/*
 * Plays the game's music and sound effects. Start gives each Sound its own AudioSource on this
 * object, copying its clip and loop flag, then starts one random music track and sets the audio
 * toggle from PlayerPrefs. Other code plays the move and removal sounds through chessMoveSound and
 * the public Sound fields. While a particle system is assigned, each frame compares the live
 * particles with those seen the frame before, and each birth or loss plays a firework clip.
 * disableAudioManager stops or restarts the music and saves the choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{        
    public Toggle audioToggle;

    public Sound[] gameMusic;
    public Sound[] Fireworks;
    public Sound chessMove;
    public Sound playerRemoval;
    public Sound VictoryMusic;
    int currentTrack;

    public ParticleSystem mainParticleSystem;
    /// <summary>
    /// Particles seen on the previous frame, keyed by randomSeed, which serves as a particle's
    /// identity from one frame to the next.
    /// </summary>
    IDictionary<uint, ParticleSystem.Particle> trackedParticles = new Dictionary<uint, ParticleSystem.Particle>();

    private void Awake()
    {
        if (mainParticleSystem == null)
        {
            return;
        }
    }

    void Start()
    {
        foreach (Sound s in gameMusic)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.loop = s.loop;
        }

        foreach (Sound s in Fireworks)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.loop = s.loop;
        }

        chessMove.source = gameObject.AddComponent<AudioSource>();
        chessMove.source.clip = chessMove.clip;
        chessMove.source.loop = chessMove.loop;

        playerRemoval.source = gameObject.AddComponent<AudioSource>();
        playerRemoval.source.clip = playerRemoval.clip;
        playerRemoval.source.loop = playerRemoval.loop;

        VictoryMusic.source = gameObject.AddComponent<AudioSource>();
        VictoryMusic.source.clip = VictoryMusic.clip;
        VictoryMusic.source.loop = VictoryMusic.loop;

        Play();
        audioToggle.isOn = PlayerPrefs.GetInt("AudioToggle", 1) > 0;
    }

    void Play()
    {
        currentTrack = UnityEngine.Random.Range(0, gameMusic.Length);
        gameMusic[currentTrack].source.Play();
    }

    void Update()
    {
        if (mainParticleSystem == null)
        {
            return;
        }
        FireworksSound();
    }

    /// <summary>
    /// Turning audio on plays the move click and a newly chosen random track, while turning it off
    /// stops only the current track. Either way the choice is saved as 1 or 0 under AudioToggle,
    /// which Start reads back with a default of 1.
    /// </summary>
    public void disableAudioManager(bool audioEnabled)
    {
        if (audioEnabled == true)
        {
            chessMove.source.Play();
            Play();
        }
        else if (audioEnabled == false)
        {
            gameMusic[currentTrack].source.Stop();
            chessMove.source.Play();
        }
        PlayerPrefs.SetInt("AudioToggle", audioEnabled ? 1 : 0);
    }

    public void chessMoveSound()
    {
        chessMove.source.Play();
    }

    #region Fireworks Audio

    void FireworksSound()
    {
        ParticleSystem.Particle[] liveParticles = new ParticleSystem.Particle[mainParticleSystem.particleCount];
        mainParticleSystem.GetParticles(liveParticles);
        ParticleDelta pd = GetParticleDelta(liveParticles);
        foreach (var item in pd.Added)
        {
            // Each new particle triggers Fireworks[0] and each vanished one triggers Fireworks[1],
            // so both entries must exist once particles appear.
            Fireworks[0].source.Play();
        }
        foreach (var item in pd.Removed)
        {
            Fireworks[1].source.Play();
        }

    }

    /// <summary>
    /// Updates trackedParticles in place and returns what changed. For example, tracked {A, B} and
    /// live {B, C} give Added C and Removed B, and leave {B, C} tracked.
    /// </summary>
    private ParticleDelta GetParticleDelta(ParticleSystem.Particle[] liveParticles)
    {
        var delta = new ParticleDelta();
        foreach (var particle in liveParticles)
        {
            ParticleSystem.Particle trackedParticle;
            if (this.trackedParticles.TryGetValue(particle.randomSeed, out trackedParticle))
            {
                this.trackedParticles[particle.randomSeed] = particle;
            }
            else
            {
                delta.Added.Add(particle);
                this.trackedParticles.Add(particle.randomSeed, particle);
            }
        }
        // Seeds must be unique within one frame, because ToDictionary throws on a repeated key.
        var liveParticlesById = liveParticles.ToDictionary(x => x.randomSeed, x => x);
        // The keys are copied to a list so that entries can be removed inside the loop.
        foreach (var trackedId in this.trackedParticles.Keys.ToList())
        {
            if (!liveParticlesById.ContainsKey(trackedId))
            {
                delta.Removed.Add(this.trackedParticles[trackedId]);
                this.trackedParticles.Remove(trackedId);
            }
        }
        return delta;
    }

    #endregion
}
[Serializable]
public class Sound
{
    public AudioClip clip;

    public bool loop;
    [HideInInspector]
    public AudioSource source;
}

public class ParticleDelta
{
    public IList<ParticleSystem.Particle> Added { get; set; } = new List<ParticleSystem.Particle>();
    public IList<ParticleSystem.Particle> Removed { get; set; } = new List<ParticleSystem.Particle>();
}
