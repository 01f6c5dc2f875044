// Stand-in for the Unity engine: the components the game's scripts call, with no physics, sound or rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public float drag, mass = 1;
        /// <summary>
        /// Applies the impulse even while isKinematic is set, unlike Unity, where forces do not
        /// move a kinematic body.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force * (1 / mass);
        /// <summary>
        /// Ignores angular velocity, unlike Unity.
        /// </summary>
        public Vector3 GetRelativePointVelocity(Vector3 relativePoint) => velocity;
    }

    public class Collider : Component
    {
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
    }

    public class Renderer : Component
    {
        public Material[] materials;
        public Material material => materials[0];
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Component
    {
        public void Play(string stateName) => Console.WriteLine(gameObject.name + " animator plays " + stateName);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
