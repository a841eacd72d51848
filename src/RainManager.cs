/*
 * Turns rain on and off: activateRain plays or stops the FMOD emitter and every rain particle
 * system, and while rain is active a coroutine chain spawns a Lightning prefab every 10 to 19
 * seconds. Start applies StartActive, and Player-tagged trigger entry and exit switch the rain
 * when UseTriggerToStart and UseTriggerToStop allow.
 */
using UnityEngine;
using NaughtyAttributes;
using System.Collections;
using FMODUnity;

public class RainManager : MonoBehaviour
{
    public bool StartActive;
    public GameObject Lightning;
    public GameObject Rain;
    private float STimer;
    private Coroutine thunderChain;
    public ParticleSystem[] RainParticles;
    [ReadOnly] public bool active;
    public StudioEventEmitter rainSound;
    
    
    [SerializeField] private bool UseTriggerToStart = true;
    [SerializeField] private bool UseTriggerToStop = true;
    
    void Start()
    {
        
        if (StartActive)
            activateRain(true);
        else
            activateRain(false);
    }

    void Update()
    {
        if (!active)
            return;
        
        TempThunder();
    }

    IEnumerator AutoSpam()
    {
     
        // Random.Range with ints excludes the upper bound, so the wait is a whole number of
        // seconds from 10 to 19.
        STimer = Random.Range(10, 20);
        yield return new WaitForSeconds(STimer);
        // Turning rain off doesn't stop this coroutine; the wait still ends, and this check ends
        // the chain.
        if (active)
            StrikeThunder();
      
    }
    
    
    void StrikeThunder()
    {
        Instantiate(Lightning, transform.position, transform.rotation);
        // Stores the next link in thunderChain so activateRain can stop whichever wait is pending.
        if (active)
            thunderChain = StartCoroutine(AutoSpam());
    }
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && UseTriggerToStart)
        {
            activateRain(true);
        }   
    }
    
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player" && UseTriggerToStop)
        {
            activateRain(false);
        }   
    }
    
    public void activateRain(bool activate) {
        if(activate) {    
            active = true;
            rainSound.Play();
        
            foreach (var _particlePlayer in RainParticles)
            {
                _particlePlayer.Play();
            }
        
            // Each call stops the chain left from an earlier call and starts a new one, so only one
            // chain runs at a time.
            if (thunderChain != null)
                StopCoroutine(thunderChain);
            thunderChain = StartCoroutine(AutoSpam());
        }
        else {
            active = false;  
            rainSound.Stop();

            foreach (var _particlePlayer in RainParticles)
            {
                _particlePlayer.Stop();
            }
        }


    }

    void TempThunder()
    {
    }
}
