// A stand-in for the Unity engine, not Unity itself: the objects and components that the scripts in src/ use,
// written from how the scripts call them. No renderer, no audio: sounds go to Host.sounds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		// Clones the object (or a component's object) with its components' field values into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var clone = new GameObject(source.name + "(Clone)");
			clone.components.Clear();
			foreach (Component component in source.components)
			{
				var copy = (Component)component.Copy();
				copy.gameObject = clone;
				copy.Cloned();
				clone.components.Add(copy);
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Host.Add(clone);
			return original is GameObject ? clone : clone.GetComponent(original.GetType());
		}

		public static void Destroy(Object obj) => Host.doomed.Add(obj);

		internal Object Copy() => (Object)MemberwiseClone();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform => (Transform)components[0];
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		// The host's side: what the inspector would attach.
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name) => Host.objects.Find(o => o.name == name && o != null);
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Animation animation => (Animation)GetComponent(typeof(Animation));

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		public void SendMessage(string methodName) => Host.Send(gameObject, methodName);

		public void SendMessage(string methodName, object value) => Host.Send(gameObject, methodName, value);

		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

		internal override void Cloned() => started = false;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			rotation = Quaternion.Euler(-(float)(Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI),
				(float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	// Looks along +z from its position, with a vertical field of view of 60 degrees.
	public class Camera : Behaviour
	{
		public float nearClipPlane;

		public static Camera main => Host.All<Camera>().FirstOrDefault();
		public static Camera mainCamera => main;

		// The offset of a screen pixel from the view axis, at a depth of 1.
		Vector3 Through(Vector3 pixel)
		{
			float tan = (float)Math.Tan(Math.PI / 6);
			return new Vector3((pixel.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (pixel.y / Screen.height * 2 - 1) * tan, 1);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + Through(position) * position.z;

		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, Through(position));
	}

	// A box of the given size at its transform's position.
	public class Collider : Component
	{
		public Vector3 size;
		public bool isTrigger;
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;

		public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force * (1 / mass);

		// Rotation is not simulated.
		public void AddTorque(float x, float y, float z) { }
	}

	public class Renderer : Component
	{
		Material shared;
		bool own;

		// Read for the first time, the material is copied for this renderer.
		public Material material
		{
			get
			{
				if (!own && shared != null) shared = (Material)shared.Copy();
				own = true;
				return shared;
			}
			set { shared = value; own = true; }
		}

		internal override void Cloned() => own = false;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Host.sounds.Add(clip.name);
	}

	public class Animation : Behaviour
	{
		public string playing;

		public void Play(string animation) => playing = animation;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}

namespace UnityScript.Lang
{
	// UnityScript's Array: as many empty slots as it was made with.
	public class Array
	{
		readonly int length;

		public Array(int length) => this.length = length;

		public System.Array ToBuiltin(System.Type type) => System.Array.CreateInstance(type, length);
	}
}
