// Stand-in for the FMOD Studio API (an audio engine): instances, buses and VCAs keep their state, no sound is made.
using System;
using System.Runtime.InteropServices;
using FMODUnity;

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE
    {
        PLAYING,
        SUSTAINING,
        STOPPED,
        STARTING,
        STOPPING
    }

    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    /// <summary>
    /// Only these five flags exist here, while FMOD defines many more callback types.
    /// </summary>
    [Flags]
    public enum EVENT_CALLBACK_TYPE : uint
    {
        DESTROYED = 0x2,
        STARTED = 0x8,
        STOPPED = 0x20,
        CREATE_PROGRAMMER_SOUND = 0x80,
        DESTROY_PROGRAMMER_SOUND = 0x100,
        ALL = 0xFFFFFFFF
    }

    public delegate RESULT EVENT_CALLBACK(EVENT_CALLBACK_TYPE type, IntPtr _event, IntPtr parameters);

    [StructLayout(LayoutKind.Sequential)]
    public struct PROGRAMMER_SOUND_PROPERTIES
    {
        public IntPtr name;
        public IntPtr sound;
        public int subsoundIndex;
    }

    public struct SOUND_INFO
    {
        public string name_or_data;
        public MODE mode;
        public CREATESOUNDEXINFO exinfo;
        public int subsoundindex;
    }

    public struct EventInstance
    {
        public IntPtr handle;

        public EventInstance(IntPtr ptr)
        {
            handle = ptr;
        }

        EventRecord Rec
        {
            get { return RuntimeManager.Find(handle); }
        }

        public bool isValid()
        {
            return Rec != null;
        }

        public void clearHandle()
        {
            handle = IntPtr.Zero;
        }

        public RESULT start()
        {
            if (Rec == null) return RESULT.ERR_INVALID_HANDLE;
            Rec.Start();
            return RESULT.OK;
        }

        /// <summary>
        /// The mode is ignored: the instance goes straight to STOPPED, with no fadeout and no
        /// STOPPING state.
        /// </summary>
        public RESULT stop(STOP_MODE mode)
        {
            if (Rec == null) return RESULT.ERR_INVALID_HANDLE;
            Rec.Stop();
            return RESULT.OK;
        }

        public RESULT release()
        {
            if (Rec == null) return RESULT.ERR_INVALID_HANDLE;
            Rec.Release();
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = Rec == null ? PLAYBACK_STATE.STOPPED : Rec.State;
            return Rec == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        /// <summary>
        /// Any name is stored here, where FMOD answers an unknown parameter with an error. Seek
        /// speed is ignored, and getParameterByName gives 0 for a name never set.
        /// </summary>
        public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
        {
            if (Rec == null) return RESULT.ERR_INVALID_HANDLE;
            Rec.Parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getParameterByName(string name, out float value)
        {
            value = 0f;
            if (Rec == null) return RESULT.ERR_INVALID_HANDLE;
            Rec.Parameters.TryGetValue(name, out value);
            return RESULT.OK;
        }

        /// <summary>
        /// Only the position is kept; velocity, forward and up are dropped.
        /// </summary>
        public RESULT set3DAttributes(ATTRIBUTES_3D attributes)
        {
            if (Rec == null) return RESULT.ERR_INVALID_HANDLE;
            Rec.Position = new UnityEngine.Vector3(attributes.position.x, attributes.position.y, attributes.position.z);
            return RESULT.OK;
        }

        public RESULT setPaused(bool paused)
        {
            if (Rec == null) return RESULT.ERR_INVALID_HANDLE;
            Rec.Paused = paused;
            return RESULT.OK;
        }

        public RESULT getPaused(out bool paused)
        {
            paused = Rec != null && Rec.Paused;
            return Rec == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT setCallback(EVENT_CALLBACK callback, EVENT_CALLBACK_TYPE callbackmask = EVENT_CALLBACK_TYPE.ALL)
        {
            if (Rec == null) return RESULT.ERR_INVALID_HANDLE;
            Rec.Callback = callback;
            Rec.CallbackMask = callbackmask;
            return RESULT.OK;
        }

        public RESULT setUserData(IntPtr userdata)
        {
            if (Rec == null) return RESULT.ERR_INVALID_HANDLE;
            Rec.UserData = userdata;
            return RESULT.OK;
        }

        public RESULT getUserData(out IntPtr userdata)
        {
            userdata = Rec == null ? IntPtr.Zero : Rec.UserData;
            return Rec == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT getDescription(out EventDescription description)
        {
            description = new EventDescription { path = Rec?.Path };
            return Rec == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }
    }

    public struct EventDescription
    {
        internal string path;

        public RESULT getPath(out string path)
        {
            path = this.path;
            return RESULT.OK;
        }
    }

    public struct Bus
    {
        internal string path;

        public RESULT setPaused(bool paused)
        {
            RuntimeManager.BusPaused[path] = paused;
            return RESULT.OK;
        }

        public RESULT getPaused(out bool paused)
        {
            RuntimeManager.BusPaused.TryGetValue(path, out paused);
            return RESULT.OK;
        }

        // Buses hold no routing here: a bus "bus:/music" stops the events under "event:/music/".
        public RESULT stopAllEvents(STOP_MODE mode)
        {
            // The stop mode is ignored here too.
            string prefix = "event:/" + path.Substring("bus:/".Length) + "/";
            foreach (var rec in RuntimeManager.Instances.ToArray())
            {
                if (rec.Valid && rec.Path != null && rec.Path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    rec.Stop();
                }
            }
            return RESULT.OK;
        }
    }

    public struct VCA
    {
        internal string path;

        public RESULT setVolume(float volume)
        {
            if (path == null) return RESULT.ERR_INVALID_HANDLE;
            RuntimeManager.VcaVolumes[path] = volume;
            return RESULT.OK;
        }

        public RESULT getVolume(out float volume)
        {
            volume = 1f;
            if (path == null) return RESULT.ERR_INVALID_HANDLE;
            if (RuntimeManager.VcaVolumes.TryGetValue(path, out var v)) volume = v;
            return RESULT.OK;
        }
    }

    public struct System
    {
        /// <summary>
        /// As on instances, any name is accepted and stored here.
        /// </summary>
        public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
        {
            RuntimeManager.GlobalParameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getParameterByName(string name, out float value)
        {
            RuntimeManager.GlobalParameters.TryGetValue(name, out value);
            return RESULT.OK;
        }

        // Audio tables are not loaded: every key answers with its own name.
        public RESULT getSoundInfo(string key, out SOUND_INFO info)
        {
            info = new SOUND_INFO { name_or_data = key, subsoundindex = -1 };
            return RESULT.OK;
        }
    }
}
