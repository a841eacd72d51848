/*
 * Plays FMOD Studio events whose programmer sound comes from a text key. PlayDialogue pins the key
 * with a GCHandle, stores it as the event's user data and registers the static callback. The
 * callback reads the key back to create the sound, releases that sound when FMOD asks, and frees
 * the handle once the event is destroyed. Start plays one key, and number keys 1 to 3 each play
 * another.
 */
using System;
using UnityEngine;
using FMODUnity;
using FMOD.Studio;
using System.Runtime.InteropServices;
using AOT;


class ScriptUsageProgrammerSounds : MonoBehaviour
{
    EVENT_CALLBACK dialogueCallback;
    public FMODUnity.EventReference eventName;

    void Start()
    {
        // Kept in a field so the delegate handed to FMOD stays referenced for as long as this
        // component exists.
        dialogueCallback = DialogueEventCallback;

        PlayDialogue("c1_01");
    }

    void PlayDialogue(string key)
    {
        Debug.Log(key);
        FMOD.Studio.EventInstance instance = RuntimeManager.CreateInstance (eventName);
        // Keep the key string alive and pass a handle to it through the user data
        GCHandle stringHandle = GCHandle.Alloc(key);
        instance.setUserData(GCHandle.ToIntPtr(stringHandle));

        instance.setCallback(dialogueCallback, EVENT_CALLBACK_TYPE.ALL);
        instance.start();
        // Releasing right after start lets FMOD destroy the instance once it stops, which raises
        // the DESTROYED callback that frees the key's handle.
        instance.release();
    }

    /// <summary>
    /// Marks the static method as a native callback target so it works in AOT builds.
    /// </summary>
    [MonoPInvokeCallback(typeof(EVENT_CALLBACK))]
    static FMOD.RESULT DialogueEventCallback(EVENT_CALLBACK_TYPE type, IntPtr instancePtr, IntPtr parameterPtr)
    {
        FMOD.Studio.EventInstance instance = new FMOD.Studio.EventInstance(instancePtr);

        // Retrieve the user data
        IntPtr stringPtr;
        instance.getUserData(out stringPtr);

        // Get the string object
        GCHandle stringHandle = GCHandle.FromIntPtr(stringPtr);
        String key = stringHandle.Target as String;

        switch (type)
        {
            case EVENT_CALLBACK_TYPE.CREATE_PROGRAMMER_SOUND:
                {
                    // Loops, keeps the sound compressed in memory and opens it without blocking
                    // inside the callback.
                    FMOD.MODE soundMode = FMOD.MODE.LOOP_NORMAL | FMOD.MODE.CREATECOMPRESSEDSAMPLE | FMOD.MODE.NONBLOCKING;
                    PROGRAMMER_SOUND_PROPERTIES parameter = (PROGRAMMER_SOUND_PROPERTIES)Marshal.PtrToStructure(parameterPtr, typeof(PROGRAMMER_SOUND_PROPERTIES));

                    // A dot marks a file name, e.g. "line.wav" loads StreamingAssets/line.wav;
                    // keys without one, such as the three in Update, are looked up in the Studio
                    // audio tables.
                    if (key.Contains("."))
                    {
                        FMOD.Sound dialogueSound;
                        if (RuntimeManager.CoreSystem.createSound(Application.streamingAssetsPath + "/" + key, soundMode, out dialogueSound) == FMOD.RESULT.OK)
                        {
                            parameter.sound = dialogueSound.handle;
                            // -1 plays the created sound itself rather than one of its subsounds.
                            parameter.subsoundIndex = -1;
                            // Writing the struct back is what hands the sound to FMOD; if any step
                            // fails nothing is written and no sound is supplied.
                            Marshal.StructureToPtr(parameter, parameterPtr, false);
                        }
                    }
                    else
                    {
                        SOUND_INFO dialogueSoundInfo;
                        if (RuntimeManager.StudioSystem.getSoundInfo(key, out dialogueSoundInfo) == FMOD.RESULT.OK)
                        {
                            FMOD.Sound dialogueSound;
                            if (RuntimeManager.CoreSystem.createSound(dialogueSoundInfo.name_or_data, soundMode | dialogueSoundInfo.mode, ref dialogueSoundInfo.exinfo, out dialogueSound) == FMOD.RESULT.OK)
                            {
                                parameter.sound = dialogueSound.handle;
                                parameter.subsoundIndex = dialogueSoundInfo.subsoundindex;
                                Marshal.StructureToPtr(parameter, parameterPtr, false);
                            }
                        }
                    }
                }
                break;

            case EVENT_CALLBACK_TYPE.DESTROY_PROGRAMMER_SOUND:
                {
                    PROGRAMMER_SOUND_PROPERTIES parameter = (PROGRAMMER_SOUND_PROPERTIES)Marshal.PtrToStructure(parameterPtr, typeof(PROGRAMMER_SOUND_PROPERTIES));
                    FMOD.Sound dialogueSound = new FMOD.Sound(parameter.sound);
                    // Frees the sound made in the CREATE_PROGRAMMER_SOUND case.
                    dialogueSound.release();
                }
                break;

            case EVENT_CALLBACK_TYPE.DESTROYED:
                // Now the event has been destroyed, free the string handle so it can be garbage collected
                stringHandle.Free();
                break;
        }
        // OK is returned for every callback type, including the ones not handled here.
        return FMOD.RESULT.OK;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            PlayDialogue(@"640148main_APU Shutdown");
        }
        if (Input.GetKeyDown(KeyCode.Alpha2)) {
            PlayDialogue(@"640165main_Lookin At It");
        }
        if (Input.GetKeyDown(KeyCode.Alpha3)) {
            PlayDialogue(@"640169main_Press to ATO");
        }
    }
}
