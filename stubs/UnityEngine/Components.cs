// Stand-in for the Unity engine, not Unity itself: bodies, colliders, sound, sprites, the UI image and scene loading.
// There is no sound device and no scene file here: what is asked of them goes to the log.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 currentVelocity;
		bool sleeping;

		public bool isKinematic { get; set; }

		public Vector3 angularVelocity { get; set; }

		public Vector3 velocity
		{
			get => currentVelocity;
			set
			{
				currentVelocity = value;
				sleeping = false;
			}
		}

		public bool IsSleeping() => sleeping;

		internal void Sleep()
		{
			currentVelocity = Vector3.zero;
			sleeping = true;
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 size { get; set; } = new Vector3(1.0f, 1.0f, 1.0f);

		/// <summary>
		/// Ignores rotation, unlike Unity, where world bounds enclose the turned box.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, size);
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log($"PlayOneShot {clip.name} {volumeScale}");
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite { get; set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadSceneAsync(string sceneName) => Debug.Log("LoadSceneAsync " + sceneName);
	}
}
