// A stand-in for Unity's engine API: the components that the game's scripts use. Nothing is
// rendered, simulated or played: Animator and AudioSource only record what was asked of them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	// Positions only: no rotation or scale reaches the children.
	public sealed class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 angles;

		public Vector3 localPosition;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent { get => parentTransform; set => SetParent(value); }

		// Keeps the world position; the child joins its new parent's scene and goes last.
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
				gameObject.SetScene(newParent.gameObject.scene);
			}
			position = world;
		}

		public Transform GetChild(int index) => children[index];
		public int childCount => children.Count;

		public Vector3 eulerAngles
		{
			get => new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z));
			set => angles = value;
		}

		static float Wrap(float angle) => (angle % 360 + 360) % 360;

		public void Rotate(float xAngle, float yAngle, float zAngle) => angles += new Vector3(xAngle, yAngle, zAngle);
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public int sortingOrder;
	}

	public class Collider2D : Behaviour
	{
	}

	public class CircleCollider2D : Collider2D
	{
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public class Collision2D
	{
	}

	public class Rigidbody2D : Component
	{
	}

	public class Camera : Behaviour
	{
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public readonly List<string> triggers = new List<string>();

		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
		public void SetTrigger(string name) => triggers.Add(name);
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true here until Stop, with or without a clip; in Unity it turns false
		/// when the clip ends, and Play with no clip plays nothing.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class MonoBehaviour : Behaviour
	{
		class Invocation
		{
			public string method;
			public double due;
			public float repeatRate;
		}

		class Routine
		{
			public IEnumerator steps;
			public int startFrame;
		}

		bool awoken;
		internal bool started;
		readonly List<Invocation> invocations = new List<Invocation>();
		readonly List<Routine> routines = new List<Routine>();

		internal void Awaken()
		{
			if (awoken) return;
			awoken = true;
			GameObject.Call(this, "Awake");
		}

		internal bool Running => !destroyed && enabled && gameObject.InScene && gameObject.activeInHierarchy;

		public void Invoke(string methodName, float time) => invocations.Add(new Invocation { method = methodName, due = Time.time + time, repeatRate = -1 });

		public void InvokeRepeating(string methodName, float time, float repeatRate) => invocations.Add(new Invocation { method = methodName, due = Time.time + time, repeatRate = repeatRate });

		public void CancelInvoke() => invocations.Clear();
		public void CancelInvoke(string methodName) => invocations.RemoveAll(i => i.method == methodName);

		// Runs to the first yield now; later steps run once a frame, after Update.
		public void StartCoroutine(IEnumerator routine)
		{
			// What a step yields is ignored here, and the next step runs on the next frame, unlike
			// Unity, where yielding WaitForSeconds delays it.
			if (routine.MoveNext()) routines.Add(new Routine { steps = routine, startFrame = Engine.frameCount });
		}

		public void StopCoroutine(IEnumerator routine) => routines.RemoveAll(r => r.steps == routine);

		internal void StepRoutines()
		{
			foreach (Routine r in routines.ToArray())
				if (r.startFrame != Engine.frameCount && routines.Contains(r) && !r.steps.MoveNext())
					routines.Remove(r);
		}

		internal void RunInvocations()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (i.due > Time.time + 1e-4 || !invocations.Contains(i) || destroyed) continue;
				if (i.repeatRate < 0) invocations.Remove(i);
				else i.due += i.repeatRate;
				GameObject.Call(this, i.method);
			}
		}
	}
}
