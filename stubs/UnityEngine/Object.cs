// A stand-in for Unity's engine API: Object, with Unity's null rules, copying and destroying.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;

		// A destroyed object equals null and is false, as in Unity.
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		// Copies a GameObject with its children and components into the scene; the copy's public
		// fields that point inside the copied tree point at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here, and any other Object throws
			// InvalidCastException, unlike Unity, which also instantiates components.
			GameObject copy = Copy((GameObject)original, null, map);
			copy.name = original.name + "(Clone)";
			// The rotation argument is ignored, unlike Unity, which sets the copy's rotation.
			copy.transform.position = position;
			foreach (Object o in map.Values)
			{
				if (!(o is Component c)) continue;
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object value = f.GetValue(c);
					if (value is Object v && map.TryGetValue(v, out Object mapped)) f.SetValue(c, mapped);
					if (value is Object[] array)
					{
						var copied = (Object[])array.Clone();
						for (int i = 0; i < copied.Length; i++)
							if ((object)copied[i] != null && map.TryGetValue(copied[i], out mapped)) copied[i] = mapped;
						f.SetValue(c, copied);
					}
				}
			}
			copy.Awaken();
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.active = original.active;
			map[original] = copy;
			map[original.transform] = copy.transform;
			if (parent != null) copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.eulerAngles = original.transform.eulerAngles;
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				var clone = (Component)Activator.CreateInstance(c.GetType(), true);
				// Only public fields are copied, so private fields marked SerializeField keep the
				// clone's defaults, unlike Unity, which copies them too.
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (!f.IsInitOnly) f.SetValue(clone, f.GetValue(c));
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj) Engine.toDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj is GameObject go) go.DestroyTree(true);
			else if (obj is Component c) c.gameObject.Detach(c);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : (GameObject)target;
			go.SetScene(GameObject.Persistent);
		}
	}
}
