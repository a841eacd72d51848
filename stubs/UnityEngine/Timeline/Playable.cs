// Replacement for Unity's playable graph (UnityEngine.Playables): graph, playable handles and their extension methods.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    /// <summary>
    /// Graph state lives in these plain nodes: time, duration, speed, play flag and input weights
    /// are only stored, and nothing in this file advances or evaluates them. Unity's PlayableGraph
    /// has its own Play and Evaluate and moves each playable's time by its speed; here the graph is
    /// driven from outside, by PlayableDirector, which reads only the root's speed.
    /// </summary>
    internal class PlayableNode
    {
        public GraphData graph;
        public PlayableBehaviour behaviour;
        public readonly List<PlayableNode> inputs = new List<PlayableNode>();
        public readonly List<float> weights = new List<float>();
        public double time;
        public double duration = double.PositiveInfinity;
        public double speed = 1;
        public bool connected;
        public bool playing;
        public Timeline.TrackAsset track;

        public void SetInput(int port, PlayableNode input)
        {
            while (inputs.Count <= port)
            {
                inputs.Add(null);
                weights.Add(0f);
            }
            inputs[port] = input;
            if (input != null)
            {
                input.connected = true;
            }
        }
    }

    internal class GraphData
    {
        public IExposedPropertyTable resolver;
        public readonly List<PlayableNode> nodes = new List<PlayableNode>();
        public bool destroyed;

        public PlayableNode Add(PlayableBehaviour behaviour, int inputCount)
        {
            var node = new PlayableNode { graph = this, behaviour = behaviour };
            for (int i = 0; i < inputCount; i++)
            {
                node.SetInput(i, null);
            }
            nodes.Add(node);
            return node;
        }
    }

    public struct PlayableGraph
    {
        internal GraphData data;

        public static PlayableGraph Create()
        {
            return new PlayableGraph { data = new GraphData() };
        }

        public bool IsValid()
        {
            return data != null && !data.destroyed;
        }

        public IExposedPropertyTable GetResolver()
        {
            return data.resolver;
        }

        // Roots are the playables that feed no other, in creation order.
        public Playable GetRootPlayable(int index)
        {
            return new Playable(data.nodes.FindAll(n => !n.connected)[index]);
        }

        public void Destroy()
        {
            foreach (PlayableNode node in data.nodes)
            {
                node.behaviour?.OnPlayableDestroy(new Playable(node));
            }
            data.destroyed = true;
        }
    }

    public struct PlayableHandle
    {
        internal PlayableNode node;
    }

    public interface IPlayable
    {
        PlayableHandle GetHandle();
    }

    public struct Playable : IPlayable
    {
        internal PlayableNode node;

        internal Playable(PlayableNode node)
        {
            this.node = node;
        }

        public static Playable Null => new Playable();

        public static Playable Create(PlayableGraph graph, int inputCount = 0)
        {
            return new Playable(graph.data.Add(null, inputCount));
        }

        public PlayableHandle GetHandle()
        {
            return new PlayableHandle { node = node };
        }
    }

    public struct ScriptPlayable<T> : IPlayable where T : PlayableBehaviour, new()
    {
        internal PlayableNode node;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            return Create(graph, null, inputCount);
        }

        // The template is copied, as the engine clones it for each playable.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            T behaviour = template != null ? (T)template.Clone() : new T();
            var playable = new ScriptPlayable<T> { node = graph.data.Add(behaviour, inputCount) };
            behaviour.OnPlayableCreate(playable);
            return playable;
        }

        public T GetBehaviour()
        {
            return node?.behaviour as T;
        }

        public PlayableHandle GetHandle()
        {
            return new PlayableHandle { node = node };
        }

        public static implicit operator Playable(ScriptPlayable<T> playable)
        {
            return new Playable(playable.node);
        }

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.node != null && !(playable.node.behaviour is T))
            {
                throw new InvalidCastException("Incompatible playable cast to ScriptPlayable<" + typeof(T).Name + ">");
            }
            return new ScriptPlayable<T> { node = playable.node };
        }
    }

    public static class PlayableExtensions
    {
        static PlayableNode Node<U>(U playable) where U : struct, IPlayable
        {
            return playable.GetHandle().node;
        }

        public static bool IsValid<U>(this U playable) where U : struct, IPlayable
        {
            PlayableNode node = Node(playable);
            return node != null && !node.graph.destroyed;
        }

        public static PlayableGraph GetGraph<U>(this U playable) where U : struct, IPlayable
        {
            return new PlayableGraph { data = Node(playable).graph };
        }

        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable
        {
            return Node(playable).inputs.Count;
        }

        public static Playable GetInput<U>(this U playable, int inputIndex) where U : struct, IPlayable
        {
            return new Playable(Node(playable).inputs[inputIndex]);
        }

        public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable
        {
            return Node(playable).weights[inputIndex];
        }

        public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable
        {
            Node(playable).weights[inputIndex] = weight;
        }

        public static double GetTime<U>(this U playable) where U : struct, IPlayable
        {
            return Node(playable).time;
        }

        public static void SetTime<U>(this U playable, double value) where U : struct, IPlayable
        {
            Node(playable).time = value;
        }

        public static double GetDuration<U>(this U playable) where U : struct, IPlayable
        {
            return Node(playable).duration;
        }

        public static void SetDuration<U>(this U playable, double value) where U : struct, IPlayable
        {
            Node(playable).duration = value;
        }

        public static double GetSpeed<U>(this U playable) where U : struct, IPlayable
        {
            return Node(playable).speed;
        }

        public static void SetSpeed<U>(this U playable, double value) where U : struct, IPlayable
        {
            Node(playable).speed = value;
        }
    }
}
