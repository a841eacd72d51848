// Stand-in for FMOD's Unity integration (an audio engine's glue): instances are recorded with their state, no sound is made.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FMOD;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    [Serializable]
    public struct EventReference
    {
        public GUID Guid;
        public string Path;

        public bool IsNull
        {
            get { return string.IsNullOrEmpty(Path) && Guid.IsNull; }
        }
    }

    // Host side: what one event instance holds.
    public class EventRecord
    {
        public IntPtr Handle;
        public string Path;
        public PLAYBACK_STATE State = PLAYBACK_STATE.STOPPED;
        public bool Valid = true;
        public bool Released;
        public bool Paused;
        public float Length;
        public float Elapsed;
        public Vector3 Position;
        public Transform Attached;
        public Dictionary<string, float> Parameters = new Dictionary<string, float>();
        public EVENT_CALLBACK Callback;
        public EVENT_CALLBACK_TYPE CallbackMask;
        public IntPtr UserData;
        public IntPtr ProgrammerSound;
        IntPtr soundProps;

        internal void Start()
        {
            Elapsed = 0f;
            if (State == PLAYBACK_STATE.PLAYING) return;
            State = PLAYBACK_STATE.PLAYING;
            Raise(EVENT_CALLBACK_TYPE.STARTED, IntPtr.Zero);
            if (Callback != null && (CallbackMask & EVENT_CALLBACK_TYPE.CREATE_PROGRAMMER_SOUND) != 0)
            {
                soundProps = Marshal.AllocHGlobal(Marshal.SizeOf<PROGRAMMER_SOUND_PROPERTIES>());
                Marshal.StructureToPtr(new PROGRAMMER_SOUND_PROPERTIES { subsoundIndex = -1 }, soundProps, false);
                Raise(EVENT_CALLBACK_TYPE.CREATE_PROGRAMMER_SOUND, soundProps);
                ProgrammerSound = Marshal.PtrToStructure<PROGRAMMER_SOUND_PROPERTIES>(soundProps).sound;
            }
        }

        internal void Stop()
        {
            if (State != PLAYBACK_STATE.PLAYING) return;
            State = PLAYBACK_STATE.STOPPED;
            if (soundProps != IntPtr.Zero)
            {
                Raise(EVENT_CALLBACK_TYPE.DESTROY_PROGRAMMER_SOUND, soundProps);
                FreeProps();
            }
            Raise(EVENT_CALLBACK_TYPE.STOPPED, IntPtr.Zero);
            if (Released) Destroy();
        }

        internal void Release()
        {
            Released = true;
            if (State != PLAYBACK_STATE.PLAYING) Destroy();
        }

        void Destroy()
        {
            Raise(EVENT_CALLBACK_TYPE.DESTROYED, IntPtr.Zero);
            Valid = false;
        }

        void Raise(EVENT_CALLBACK_TYPE type, IntPtr parameters)
        {
            if (Callback != null && (CallbackMask & type) != 0) Callback(type, Handle, parameters);
        }

        internal void FreeProps()
        {
            if (soundProps == IntPtr.Zero) return;
            Marshal.FreeHGlobal(soundProps);
            soundProps = IntPtr.Zero;
        }
    }

    // Host side: a sound made by the core system.
    public class SoundRecord
    {
        public string Name;
        public MODE Mode;
        public bool Released;
    }

    public static class RuntimeManager
    {
        // Host side: every instance created since the last reset, one-shots among them, and the state the code set.
        public static readonly List<EventRecord> Instances = new List<EventRecord>();
        public static readonly List<EventRecord> OneShots = new List<EventRecord>();
        public static readonly List<SoundRecord> Sounds = new List<SoundRecord>();
        public static readonly Dictionary<string, float> GlobalParameters = new Dictionary<string, float>();
        internal static readonly Dictionary<string, bool> BusPaused = new Dictionary<string, bool>();
        internal static readonly Dictionary<string, float> VcaVolumes = new Dictionary<string, float>();
        static readonly Dictionary<string, float> lengths = new Dictionary<string, float>();

        public static FMOD.Studio.System StudioSystem
        {
            get { return new FMOD.Studio.System(); }
        }

        public static FMOD.System CoreSystem
        {
            get { return new FMOD.System(); }
        }

        // Host side: instances of this event created from now on stop by themselves after the given unscaled seconds.
        public static void SetEventLength(string path, float seconds)
        {
            lengths[path] = seconds;
        }

        internal static EventRecord Find(IntPtr handle)
        {
            int i = (int)handle - 1;
            return i >= 0 && i < Instances.Count && Instances[i].Valid ? Instances[i] : null;
        }

        /// <summary>
        /// Any path, null included, gets a new instance here, where FMOD's RuntimeManager throws
        /// for an event it cannot find. The handle is the list position plus one, so Find can map
        /// it back.
        /// </summary>
        public static EventInstance CreateInstance(string path)
        {
            var rec = new EventRecord { Path = path, Handle = (IntPtr)(Instances.Count + 1) };
            lengths.TryGetValue(path ?? "", out rec.Length);
            Instances.Add(rec);
            return new EventInstance(rec.Handle);
        }

        public static EventInstance CreateInstance(EventReference eventReference)
        {
            return CreateInstance(eventReference.Path);
        }

        public static void PlayOneShot(string path, Vector3 position = new Vector3())
        {
            var instance = CreateInstance(path);
            instance.set3DAttributes(RuntimeUtils.To3DAttributes(position));
            instance.start();
            instance.release();
            OneShots.Add(Instances[Instances.Count - 1]);
        }

        public static void PlayOneShot(EventReference eventReference, Vector3 position = new Vector3())
        {
            PlayOneShot(eventReference.Path, position);
        }

        /// <summary>
        /// The flag is ignored, as is the rigidbody in the overloads below, so no velocity is ever
        /// set.
        /// </summary>
        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, bool nonRigidbodyVelocity = false)
        {
            var rec = Find(instance.handle);
            if (rec == null) return;
            rec.Attached = transform;
            rec.Position = transform.position;
        }

        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidBody)
        {
            AttachInstanceToGameObject(instance, transform);
        }

        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody2D rigidBody2D)
        {
            AttachInstanceToGameObject(instance, transform);
        }

        /// <summary>
        /// Any path gives a bus here and nothing is looked up, unlike FMOD, which throws when the
        /// bus is not found. GetVCA below works the same way.
        /// </summary>
        public static Bus GetBus(string path)
        {
            return new Bus { path = path };
        }

        public static VCA GetVCA(string path)
        {
            return new VCA { path = path };
        }

        /// <summary>
        /// FMOD ends an event by its own content. Here an instance stops only when its
        /// SetEventLength time has run out in unscaled, unpaused time, and one with no length plays
        /// until stopped.
        /// </summary>
        static void EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var rec in Instances.ToArray())
            {
                if (!rec.Valid) continue;
                if (rec.Attached != null) rec.Position = rec.Attached.position;
                if (rec.State != PLAYBACK_STATE.PLAYING || rec.Paused || rec.Length <= 0f) continue;
                rec.Elapsed += unscaledDeltaTime;
                if (rec.Elapsed >= rec.Length) rec.Stop();
            }
        }

        static void EngineReset()
        {
            foreach (var rec in Instances) rec.FreeProps();
            Instances.Clear();
            OneShots.Clear();
            Sounds.Clear();
            GlobalParameters.Clear();
            BusPaused.Clear();
            VcaVolumes.Clear();
            lengths.Clear();
        }
    }

    public static class RuntimeUtils
    {
        public static ATTRIBUTES_3D To3DAttributes(Vector3 pos)
        {
            return new ATTRIBUTES_3D
            {
                position = new VECTOR { x = pos.x, y = pos.y, z = pos.z },
                forward = new VECTOR { z = 1f },
                up = new VECTOR { y = 1f }
            };
        }
    }

    public class StudioEventEmitter : MonoBehaviour
    {
        public EventReference EventReference;
        public bool AllowFadeout = true;
        EventInstance instance;

        public EventInstance EventInstance
        {
            get { return instance; }
        }

        public void Play()
        {
            if (!instance.isValid())
            {
                instance = RuntimeManager.CreateInstance(EventReference);
            }
            // The position is set once here and does not follow the transform, whereas FMOD's
            // emitter attaches a 3D instance to its object.
            instance.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position));
            instance.start();
        }

        public void Stop()
        {
            if (!instance.isValid()) return;
            instance.stop(AllowFadeout ? STOP_MODE.ALLOWFADEOUT : STOP_MODE.IMMEDIATE);
            instance.release();
            instance.clearHandle();
        }

        public bool IsPlaying()
        {
            instance.getPlaybackState(out var state);
            return instance.isValid() && state == PLAYBACK_STATE.PLAYING;
        }
    }
}
