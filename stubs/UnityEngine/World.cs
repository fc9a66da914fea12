// Stand-in for the Unity engine (not Unity): the world made plain. Ground layers are endless flat
// planes, colliders are spheres, agents walk straight lines, and the Animator plays the states and
// events that the host describes in place of an animator controller and its clips.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual float reach => 0;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float reach => radius;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        internal override float reach => radius;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>Every active object on a layer of the mask is a flat ground at its own height.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var g in Engine.objects.Where(g => (layerMask & 1 << g.layer) != 0 && g.activeInHierarchy))
            {
                float h = g.transform.position.y;
                if (Math.Min(start.y, end.y) > h || Math.Max(start.y, end.y) < h) continue;
                float t = end.y == start.y ? 0 : (h - start.y) / (end.y - start.y);
                if (t < best) { best = t; hitInfo.point = start + (end - start) * t; }
            }
            return best <= 1;
        }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0 };

        /// <summary>Each new name gets its own number from 8 up.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out var layer)) layers[layerName] = layer = 7 + layers.Count;
            return layer;
        }
    }

    public class Animator : Behaviour
    {
        class State
        {
            public float length;
            public string next;
            public readonly List<(float time, string function, object arg)> events = new List<(float, string, object)>();
            public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        }

        readonly Dictionary<string, State> states = new Dictionary<string, State>();
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        string current;
        float time;

        State Get(string name) => states.TryGetValue(name, out var s) ? s : states[name] = new State();

        /// <summary>A clip of that length; at its end the Animator enters next (itself to loop).</summary>
        public void AddState(string name, float length, string next)
        {
            Get(name).length = length;
            Get(name).next = next;
        }

        /// <summary>An animation event: at that time of the clip, SendMessage to this GameObject.</summary>
        public void AddEvent(string state, float time, string function, object arg = null) => Get(state).events.Add((time, function, arg));

        public void AddBehaviour(string state, StateMachineBehaviour behaviour) => Get(state).behaviours.Add(behaviour);

        public void SetInteger(string name, int value) => integers[name] = value;

        public void Play(string stateName)
        {
            current = stateName;
            time = 0;
            foreach (var b in Get(stateName).behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }

        internal void Advance(float dt)
        {
            var state = current == null ? null : Get(current);
            if (state == null || state.length <= 0) return;
            float from = time;
            time += dt;
            bool end = time >= state.length;
            foreach (var e in state.events.Where(e => e.time >= from && (e.time < time || end)).ToArray())
            {
                gameObject.SendMessage(e.function, e.arg);
                if (state != Get(current) || time == 0) return;
            }
            if (end) Play(state.next);
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The whole world is walkable: the point itself.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    /// <summary>Walks its transform straight toward the destination at speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float height = 2;
        Vector3? destination;

        public float remainingDistance => destination == null ? 0 : Vector3.Distance(transform.position, destination.Value);

        public bool SetDestination(Vector3 target)
        {
            if (!enabled) return false;
            destination = target;
            return true;
        }

        internal void Move(float dt)
        {
            if (!isActiveAndEnabled || destination == null) return;
            float left = remainingDistance;
            transform.position = left <= speed * dt ? destination.Value
                : transform.position + (destination.Value - transform.position) * (speed * dt / left);
        }
    }
}
