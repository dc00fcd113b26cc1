// Stand-in for the Unity engine, which is the host and is not here: only the members that the
// game's scripts and their host call. No renderer and no physics simulation; Host keeps the scene
// and runs the frames as Unity would (Start, Update, coroutines, async loads), and the example or a
// test plays the rest of Unity's part by calling it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public enum Space { World }

	public enum SendMessageOptions { DontRequireReceiver }

	public struct Vector2
	{
		public static Vector2 zero => new Vector2();
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z)
		{
		}

		internal N.Vector3 n => new N.Vector3(x, y, z);

		public static Vector3 zero => new Vector3();
		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);

		public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.n, b.n);
	}

	public struct Quaternion
	{
		N.Quaternion q;

		Quaternion(N.Quaternion q)
		{
			this.q = q;
		}

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

		// The rotation that turns +z to the direction, with +y kept up.
		public static Quaternion LookRotation(Vector3 forward)
		{
			N.Vector3 f = N.Vector3.Normalize(forward.n);
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(f.X, f.Z), -MathF.Asin(f.Y), 0));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));

		public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(N.Vector3.Transform(point.n, rotation.q));
	}

	public class Object
	{
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Unity clones the whole object with its components. This stub instead makes a bare
			// object carrying only the name plus "(Clone)", the tag, the active state and the
			// given pose; no scripts or colliders are copied.
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Takes effect at once: a component is gone before the next GetComponent.
		public static void Destroy(Object obj)
		{
			if(obj is Component component)
				component.gameObject.components.Remove(component);
			else
				Host.objects.Remove((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;

		public void SetActive(bool value)
		{
			// Only the flag changes here. Unity also calls OnEnable or OnDisable on the object's
			// scripts and hides its children along with it.
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public bool CompareTag(string value) => tag == value;

		// Calls the method on every script of the object, with the value if it takes one.
		public void SendMessage(string methodName, object value = null)
		{
			foreach(MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
			{
				// A method that no script has is skipped silently here, whereas Unity by default
				// logs an error when no script receives the message.
				MethodInfo method = script.GetType().GetMethod(methodName, Host.methods);
				method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public bool CompareTag(string tag) => gameObject.CompareTag(tag);

		/// <summary>
		/// The options are ignored. Since a missing receiver is never an error in this stub, the
		/// result matches DontRequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Host.Start(this, routine);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 forward => rotation * Vector3.forward;

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + translation;
		}
	}

	public class Collider : Component
	{
	}

	public class Rigidbody : Component
	{
	}

	public class Animator : Behaviour
	{
	}

	public class Animation : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public static Camera main => Host.objects.Where(go => go.activeSelf && go.CompareTag("MainCamera")).Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null);
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public ContactPoint[] contacts;

		// The host's physics hands on one contact, at the point.
		public Collision(Vector3 point)
		{
			contacts = new[] { new ContactPoint { point = point } };
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Unity tests each collider's shape. This stub takes every collider of an active object
		/// whose position lies within the radius.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius) => Host.objects.Where(go => go.activeSelf && Vector3.Distance(go.transform.position, position) <= radius).SelectMany(go => go.components.OfType<Collider>()).ToArray();
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets()
		{
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }
		public static event Action quitting;

		// Empties the scene; the host builds the level's objects.
		public static void LoadLevel(int index)
		{
			Host.objects.Clear();
			loadedLevel = index;
			Host.levelLoaded?.Invoke(index);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation operation = new AsyncOperation { level = index };
			Host.loads.Add(operation);
			return operation;
		}

		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			quitting?.Invoke();
		}
	}

	public class AsyncOperation
	{
		internal int level;

		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	// The host's side: the scene, the frame loop and the hook that builds a loaded level.
	public static class Host
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<int> levelLoaded;
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		internal const BindingFlags methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public int frame;
			public float until;
		}

		static List<Routine> routines = new List<Routine>();
		static int frame;
		static float time;

		public static void Clear()
		{
			objects.Clear();
			loads.Clear();
			routines.Clear();
		}

		public static void Run(float seconds, float frameLength = 0.02f)
		{
			for(int i = (int)MathF.Round(seconds / frameLength); i > 0; i--)
				Frame(frameLength);
		}

		static void Frame(float deltaTime)
		{
			frame++;
			time += deltaTime;
			Time.deltaTime = deltaTime;
			MonoBehaviour[] scripts = objects.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
			foreach(MonoBehaviour script in scripts.Where(s => !s.started && Runs(s)))
			{
				script.started = true;
				if(Call(script, "Start") is IEnumerator routine)
					Start(script, routine);
			}
			foreach(MonoBehaviour script in scripts.Where(s => s.started && Runs(s)))
				Call(script, "Update");
			foreach(Routine routine in routines.ToArray())
				if(!(routine.wait is WaitForEndOfFrame) && routine.frame < frame && time >= routine.until)
					Step(routine);
			foreach(Routine routine in routines.ToArray())
				if(routine.wait is WaitForEndOfFrame)
					Step(routine);
			foreach(AsyncOperation operation in loads.ToArray())
			{
				if(operation.progress < 0.9f)
				{
					// Progress rises 0.1 per frame to 0.9, and the level loads on the next frame
					// after that, whatever the level holds.
					operation.progress = Math.Min(0.9f, operation.progress + 0.1f);
					continue;
				}
				loads.Remove(operation);
				operation.isDone = true;
				Application.LoadLevel(operation.level);
			}
		}

		// Runs the routine at once to its first yield.
		internal static void Start(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine)
		{
			// Only a destroyed owner ends a routine here. Unity also stops an object's coroutines
			// when the object is deactivated.
			if(!Exists(routine.owner) || !routine.body.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			routine.wait = routine.body.Current;
			routine.frame = frame;
			routine.until = routine.wait is WaitForSeconds wait ? time + wait.seconds : 0;
		}

		static bool Exists(Component component) => objects.Contains(component.gameObject) && component.gameObject.components.Contains(component);

		static bool Runs(MonoBehaviour script) => script.enabled && script.gameObject.activeSelf && Exists(script);

		static object Call(MonoBehaviour script, string name) => script.GetType().GetMethod(name, methods)?.Invoke(script, null);
	}
}
