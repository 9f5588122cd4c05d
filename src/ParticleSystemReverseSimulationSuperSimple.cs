/*
 * Plays the child particle systems backwards. On enable the root is simulated forward to startTime
 * with its children. Each frame the root and its children are stopped and cleared, and each system
 * is then simulated to startTime minus the scaled time elapsed, so the effect rewinds. The systems
 * are gathered once and cached, so systems added later are left out.
 */
using UnityEngine;

public class ParticleSystemReverseSimulationSuperSimple : MonoBehaviour
{
    ParticleSystem[] particleSystems;
    float[] simulationTimes;

    public float startTime = 2.0f;
    public float simulationSpeedScale = 1.0f;

    void Initialize()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>(false);
        simulationTimes = new float[particleSystems.Length];
    }

    void OnEnable()
    {
        if (particleSystems == null)
            Initialize();

        for (int i = 0; i < simulationTimes.Length; ++i)
            simulationTimes[i] = 0.0f;

        // Arguments: with children, no restart, fixed time step.
        particleSystems[0].Simulate(startTime, true, false, true); // fix times 
    }

    void Update()
    {
        // Stopping with children clears every system before this frame's simulation.
        particleSystems[0].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear); // only root partiacle have to stop, while update

        for (int i = particleSystems.Length - 1; i >= 0; --i)
        {
            //fix random value for each frame
            bool useAutoRandomSeed = particleSystems[i].useAutoRandomSeed;
            particleSystems[i].useAutoRandomSeed = false;
            particleSystems[i].Play(false);
            
            //get delta time
            float deltaTime = particleSystems[i].main.useUnscaledTime
                                ? Time.unscaledDeltaTime
                                : Time.deltaTime;

            //reverse simulation
            simulationTimes[i] -= deltaTime * particleSystems[i].main.simulationSpeed * simulationSpeedScale;
            // Example: startTime 2, simulation speed 1 and scale 1 give 1.5 after 0.5 s; after 2 s
            // the value drops below 0 and the system is stopped and cleared.
            float simulationTime = startTime + simulationTimes[i];
            particleSystems[i].Simulate(simulationTime, false, false, true);

            //recover options for simple
            particleSystems[i].useAutoRandomSeed = useAutoRandomSeed;
            
            //stop partiacle, when end
            if (simulationTime < 0.0f)
            {
                particleSystems[i].Play(false);
                particleSystems[i].Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
            }
           
        }
    }
}
