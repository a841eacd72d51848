/*
 * Plays FMOD events at this object. PlaySound1 and PlaySound2 each keep one instance: the previous
 * one is stopped immediately and released before a new one is created, attached and started, so a
 * slot never overlaps itself. PlaySomething fires a one-shot by path at the current position
 * through AudioManager.
 */
using FMODUnity;
using FMOD.Studio;
using UnityEngine;

public class CharAnimatorHelper : MonoBehaviour
{
    public EventReference Sound1;
    EventInstance Sound1i;

    public EventReference Sound2;
    EventInstance Sound2i;

    public EventReference Sound3;
    EventInstance Sound3i;

    public EventReference Sound4;
    EventInstance Sound4i;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlaySound1()
    {
        if (Sound1i.isValid())
        {
            Sound1i.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            Sound1i.release();
        }
        Sound1i = RuntimeManager.CreateInstance(Sound1);
        // Attaching makes the sound's 3D position follow this transform while it plays.
        RuntimeManager.AttachInstanceToGameObject(Sound1i, transform);
        Sound1i.start();
    }

    public void PlaySound2()
    {
        if (Sound2i.isValid())
        {
            Sound2i.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            Sound2i.release();
            // Clearing the handle makes isValid report false until a new instance is assigned.
            Sound2i.clearHandle();
        }
        Sound2i = RuntimeManager.CreateInstance(Sound2);
        RuntimeManager.AttachInstanceToGameObject(Sound2i, transform);
        Sound2i.start();
    }

    public void PlaySomething(string soundPath)
    {
        AudioManager.Instance.PlayOneShot(soundPath, this.transform.position);
    }
}
