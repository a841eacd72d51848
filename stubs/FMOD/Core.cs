// Stand-in for the FMOD core API (an audio engine's low level): sounds are recorded by name, none is played.
using System;
using System.Runtime.InteropServices;
using FMODUnity;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE
    }

    [Flags]
    public enum MODE : uint
    {
        DEFAULT = 0x0,
        LOOP_NORMAL = 0x2,
        CREATECOMPRESSEDSAMPLE = 0x200,
        NONBLOCKING = 0x10000
    }

    [Serializable]
    public struct GUID
    {
        public int Data1;
        public int Data2;
        public int Data3;
        public int Data4;

        public bool IsNull
        {
            get { return Data1 == 0 && Data2 == 0 && Data3 == 0 && Data4 == 0; }
        }
    }

    public struct VECTOR
    {
        public float x;
        public float y;
        public float z;
    }

    public struct ATTRIBUTES_3D
    {
        public VECTOR position;
        public VECTOR velocity;
        public VECTOR forward;
        public VECTOR up;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CREATESOUNDEXINFO
    {
        public int cbsize;
    }

    public struct Sound
    {
        public IntPtr handle;

        public Sound(IntPtr ptr)
        {
            handle = ptr;
        }

        public RESULT release()
        {
            int i = (int)handle - 1;
            if (i < 0 || i >= RuntimeManager.Sounds.Count)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            RuntimeManager.Sounds[i].Released = true;
            return RESULT.OK;
        }
    }

    public struct System
    {
        /// <summary>
        /// Unlike FMOD, which opens the named sound, this only appends a SoundRecord and returns
        /// its list position plus one as the handle.
        /// </summary>
        public RESULT createSound(string name, MODE mode, out Sound sound)
        {
            RuntimeManager.Sounds.Add(new SoundRecord { Name = name, Mode = mode });
            sound = new Sound((IntPtr)RuntimeManager.Sounds.Count);
            return RESULT.OK;
        }

        /// <summary>
        /// exinfo is ignored here.
        /// </summary>
        public RESULT createSound(string name, MODE mode, ref CREATESOUNDEXINFO exinfo, out Sound sound)
        {
            return createSound(name, mode, out sound);
        }
    }
}
