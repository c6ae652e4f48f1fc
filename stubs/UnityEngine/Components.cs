// Stand-in for Unity: plain components that hold what is set (no renderer, no physics solver, no audio).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class PhysicsMaterial2D : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Play and PlayClipAtPoint only print the clip's name here; Unity plays the audio.
        /// </summary>
        public void Play() { Host.Print("Music: " + clip.name); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Host.Print("Sound: " + clip.name); }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
                return camera == null ? null : camera.GetComponent<Camera>();
            }
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) { integers[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSize = 1, startLifetime = 1, startSpeed = 1;
        /// <summary>
        /// Emit does nothing here, unlike Unity, which spawns particles.
        /// </summary>
        public void Emit(int count) { }
    }
}
