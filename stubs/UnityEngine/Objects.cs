// Stand-in for the Unity engine (UnityEngine.dll): objects, components and the scene tree, with
// only the members that the project's code calls. No renderer and no physics: the host (example/)
// builds the scene and runs the player loop.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destruido;

		public virtual string name { get; set; }

		// Clones a GameObject with its components and their field values.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = (GameObject)original;
			GameObject copia = new GameObject(go.name + "(Clone)");
			copia.tag = go.tag;
			copia.transform.position = position;
			copia.transform.localScale = go.transform.localScale;
			foreach (Component c in go.componentes) {
				Component nuevo = (Component)c.MemberwiseClone();
				nuevo.gameObject = copia;
				copia.componentes.Add(nuevo);
			}
			return copia;
		}

		// Takes a GameObject, with its children, out of the scene.
		public static void Destroy(Object obj)
		{
			obj.destruido = true;
			GameObject go = obj as GameObject;
			if (go != null) {
				go.transform.parent = null;
				foreach (Component c in go.componentes)
					c.destruido = true;
				foreach (Transform hijo in go.transform.hijos.ToArray())
					Destroy(hijo.gameObject);
			}
		}

		// An Object tests false when it is null or destroyed.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destruido;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> componentes = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			componentes.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in componentes)
				if (c is T)
					return (T)c;
			return null;
		}

		// Calls the named method, public or private, on each component of this object and of all its
		// children: with the argument, or with none where the method takes none.
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			foreach (Component c in componentes.ToArray()) {
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (c && m != null)
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { parameter });
			}
			foreach (Transform hijo in transform.hijos.ToArray())
				hijo.gameObject.BroadcastMessage(methodName, parameter, options);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			gameObject.BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			gameObject.BroadcastMessage(methodName, parameter, options);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		// The point of the last LookAt, which the host prints.
		internal Vector3 mira;
		internal List<Transform> hijos = new List<Transform>();
		private Transform padre;

		public Transform parent {
			get { return padre; }
			set {
				if (padre != null)
					padre.hijos.Remove(this);
				padre = value;
				if (padre != null)
					padre.hijos.Add(this);
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			mira = worldPosition;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour { }

	public class Renderer : Component
	{
		public Material material;
		public bool enabled = true;
	}

	public class Collider : Component { }

	public class Camera : Behaviour
	{
		public static Camera main { get; private set; }

		public Camera()
		{
			main = this;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray();
		}
	}

	public class Material : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public struct Ray { }

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// The object that the host says is under the pointer; there is no geometry.
		internal static GameObject bajoPuntero;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			if (bajoPuntero)
				hitInfo.collider = bajoPuntero.GetComponent<Collider>();
			return hitInfo.collider;
		}
	}
}
