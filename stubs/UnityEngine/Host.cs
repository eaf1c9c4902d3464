// Stand-in for the Unity engine, not Unity itself: the player loop, time, input, the screen, the log and a plain physics step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				behaviour.Send(ref behaviour.started, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour && behaviour.gameObject.activeSelf))
			{
				behaviour.Send("Update");
			}
			Physics.Step(Time.deltaTime);
		}

		public static void Restart()
		{
			GameObject.all.ToList().ForEach(Object.Destroy);
			Time.timeScale = 1.0f;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static float timeScale { get; set; } = 1.0f;
	}

	public enum KeyCode
	{
		P = 112,
	}

	public static class Input
	{
		public static bool mouseHeld;
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static bool wasHeld, down, up;

		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButtonDown(int button) => down;

		public static bool GetMouseButtonUp(int button) => up;

		public static bool GetKey(KeyCode key) => keysHeld.Contains(key);

		internal static void NextFrame()
		{
			down = mouseHeld && !wasHeld;
			up = wasHeld && !mouseHeld;
			wasHeld = mouseHeld;
		}
	}

	public static class Screen
	{
		public static int height => 1920;
	}

	public static class Debug
	{
#if DEBUG
		public static bool isDebugBuild => true;
#else
		public static bool isDebugBuild => false;
#endif

		public static void Log(object message) => System.Console.WriteLine(message);
	}

	public static class Physics
	{
		public static Vector3 gravity { get; } = new Vector3(0.0f, -9.81f, 0.0f);

		internal static void Step(float deltaTime)
		{
			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(body => !body.isKinematic && !body.IsSleeping()))
			{
				BoxCollider box = body.GetComponent<BoxCollider>();
				float bottom = box.bounds.min.y;
				body.velocity += gravity * deltaTime;
				body.transform.position += body.velocity * deltaTime;
				Bounds moved = box.bounds;
				foreach (Bounds other in boxes.Where(other => other != box).Select(other => other.bounds))
				{
					if (bottom >= other.max.y && moved.min.y < other.max.y && Mathf.Abs(moved.center.x - other.center.x) < moved.extents.x + other.extents.x && Mathf.Abs(moved.center.z - other.center.z) < moved.extents.z + other.extents.z)
					{
						body.transform.position += new Vector3(0.0f, other.max.y - moved.min.y, 0.0f);
						body.Sleep();
						break;
					}
				}
			}
		}
	}
}
