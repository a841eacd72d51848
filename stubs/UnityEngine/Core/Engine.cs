// Stand-in for the engine's host side (not a Unity API): frame loop, reset, scenes and input for tests and the start program.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static MethodInfo[] fixedHooks;
        static MethodInfo[] updateHooks;
        static MethodInfo[] resetHooks;

        // Exceptions thrown by scripts during messages and coroutines (logged, as the engine does, and kept here).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        internal static bool InFrame { get; private set; }

        internal static void Report(Exception ex)
        {
            Exceptions.Add(ex);
            Debug.LogException(ex);
        }

        static MethodInfo[] Hooks(string name, int parameters)
        {
            var list = new List<MethodInfo>();
            Type[] types;
            try
            {
                types = typeof(Engine).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }
            foreach (Type t in types)
            {
                if (t.ContainsGenericParameters)
                {
                    continue;
                }
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters)
                    {
                        list.Add(m);
                    }
                }
            }
            return list.ToArray();
        }

        static void CallHooks(MethodInfo[] hooks, object[] args)
        {
            foreach (MethodInfo m in hooks)
            {
                try
                {
                    m.Invoke(null, args);
                }
                catch (TargetInvocationException ex)
                {
                    Report(ex.InnerException ?? ex);
                }
            }
        }

        public static void Reset()
        {
            World.Clear();
            SceneManager.Reset();
            Time.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Exceptions.Clear();
            QuitRequested = false;
            InFrame = false;
            fixedAccumulator = 0;
            CallHooks(resetHooks ?? (resetHooks = Hooks("EngineReset", 0)), null);
        }

        public static void AddScene(string name, Action builder)
        {
            SceneManager.registered.Add(new KeyValuePair<string, Action>(name, builder));
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60f - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                Tick();
            }
        }

        static double fixedAccumulator;

        public static void Tick(float dt = 1f / 60f)
        {
            if (InFrame)
            {
                throw new InvalidOperationException("Engine.Tick called from inside a frame.");
            }
            InFrame = true;
            try
            {
                Frame(dt);
            }
            finally
            {
                InFrame = false;
                Time.inFixedStep = false;
            }
        }

        static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDelta = dt;
            Time.delta = dt * Time.timeScale;
            Time.realtimeD += dt;
            Time.timeD += Time.delta;

            SceneManager.ProcessPending();
            World.StartPass();

            fixedAccumulator += Time.delta;
            object[] fixedArgs = { Time.fixedDeltaTime };
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                World.Broadcast("FixedUpdate");
                fixedArgs[0] = Time.fixedDeltaTime;
                CallHooks(fixedHooks ?? (fixedHooks = Hooks("EngineFixedStep", 1)), fixedArgs);
                Coroutine.RunPhase(Coroutine.Phase.Fixed);
                Time.inFixedStep = false;
            }

            World.StartPass();
            World.Broadcast("Update");
            Coroutine.RunPhase(Coroutine.Phase.Update);
            World.RunInvokes();
            CallHooks(updateHooks ?? (updateHooks = Hooks("EngineUpdate", 2)), new object[] { Time.delta, Time.unscaledDelta });
            World.Broadcast("LateUpdate");
            Coroutine.RunPhase(Coroutine.Phase.EndOfFrame);
            World.ProcessDestroys();
        }

        public static void Press(string action)
        {
            CallInput("Press", action);
        }

        public static void Release(string action)
        {
            CallInput("Release", action);
        }

        public static void Hold(string action, Vector2 value)
        {
            CallInput("Hold", action, value);
        }

        static void CallInput(string method, params object[] args)
        {
            Type host = typeof(Engine).Assembly.GetType("UnityEngine.InputSystem.InputHost");
            MethodInfo m = host?.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                throw new InvalidOperationException("UnityEngine.InputSystem.InputHost." + method + " is missing.");
            }
            try
            {
                m.Invoke(null, args);
            }
            catch (TargetInvocationException ex)
            {
                Report(ex.InnerException ?? ex);
            }
        }
    }
}
