/*
 * Adds a constant drift to each live particle of the attached ParticleSystem. Every frame it reads
 * the particles into a fixed buffer, moves them and writes them back.
 */
using UnityEngine;

public class ParalaxParticles : MonoBehaviour
{
    private ParticleSystem particlesSystem;
    /// <summary>
    /// GetParticles fills at most this many, so no more than 200 particles are moved per frame.
    /// </summary>
    private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[200];

    public Vector3 _velocity;
    public float ParalaxSpeedDifference = 2;


    void Start()
    {
        if (GetComponent<ParticleSystem>() == null)
        {
            Debug.LogError("Cannot work without a ParticleSystem!", this);
        }
        particlesSystem = GetComponent<ParticleSystem>();
    }

    public void SetVelocity(Vector3 v)
    {
        // Only the direction is kept. For example, (3,4,0) becomes (0.6,0.8,0), and with a
        // ParalaxSpeedDifference of 2 that moves particles by (1.2,1.6,0) per second.
        _velocity = v.normalized;
    }

    void Update()
    {
        int count = particlesSystem.GetParticles(particles);
        for (int i = 0; i < count; i++)
        {
            particles[i].position += _velocity * ParalaxSpeedDifference * Time.deltaTime;
        }
        particlesSystem.SetParticles(particles, count);
    }
}
