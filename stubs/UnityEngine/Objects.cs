// Engine stand-in: a plain replacement for the Unity engine's object model (Object, GameObject,
// Component, Transform, Behaviour, MonoBehaviour), only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string m_strName = string.Empty;
		internal bool m_bDestroyed;

		public virtual string name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		public static implicit operator bool(Object obj)
		{
			return (object)obj != null && !obj.m_bDestroyed;
		}

		public static void Destroy(Object obj)
		{
			if ((object)obj == null) return;
			obj.m_bDestroyed = true;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.SetActiveRecursively(false);
				PlayerLoop.Remove(go);
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}
	}

	public sealed class GameObject : Object
	{
		// The object's own flag, as in the old engine: a child's flag is not touched by its parent's.
		public bool active = true;
		public readonly Transform transform;
		internal readonly List<Component> m_Components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.Register(this);
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			// As the serializer does: public arrays and strings start empty, not null.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string))
					f.SetValue(c, string.Empty);
				else if (f.FieldType.IsArray)
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
			m_Components.Add(c);
			if (c is MonoBehaviour) PlayerLoop.Register((MonoBehaviour)c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.m_Children)
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		/// <summary>
		/// The first active object of the loaded scene with that name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in PlayerLoop.Objects)
			{
				if (go.active && go.name == name) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Animation animation { get { return m_GameObject.animation; } }

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public Component GetComponent(Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		/// <summary>
		/// Components of that type on this object and on its active descendants.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(transform, type, found);
			return found.ToArray();
		}

		private static void Collect(Transform t, Type type, List<Component> found)
		{
			if (!t.gameObject.active) return;
			foreach (Component c in t.gameObject.m_Components)
			{
				if (type.IsInstanceOfType(c)) found.Add(c);
			}
			foreach (Transform child in t.m_Children) Collect(child, type, found);
		}
	}

	/// <summary>
	/// Position without rotation or scale inheritance: the world position is the parent's plus the
	/// local one.
	/// </summary>
	public class Transform : Component
	{
		private Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 world = position;
				if (m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if (m_Parent != null) m_Parent.m_Children.Add(this);
				position = world;
			}
		}

		public void Translate(Vector3 translation)
		{
			localPosition += translation;
		}

		/// <summary>
		/// The direct child with that name, active or not.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in m_Children)
			{
				if (child.name == name) return child;
			}
			return null;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken;
		internal bool m_bStarted;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine(this, routine);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal double m_dResumeAt;
		internal bool m_bAfterFixedUpdate;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_fSeconds;

		public WaitForSeconds(float seconds)
		{
			m_fSeconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
