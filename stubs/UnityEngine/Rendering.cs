// Stand-in for the Unity engine's cameras, renderers, sprites, animation and audio. Nothing is drawn or heard:
// renderers keep their sprites and colours, bounds come from the sprite's size and the transform, the animator's
// state length is what the scene sets, and each clip played is recorded and logged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// An orthographic camera: the screen's height shows twice orthographicSize world units, centred on the camera.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main { get { return Engine.All<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		/// <summary>
		/// The pivot is given as a share of the rect (0.5, 0.5 is the centre).
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}

		public Bounds bounds
		{
			get
			{
				return new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit));
			}
		}
	}

	public class Renderer : Component
	{
		Material ownMaterial;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } set { ownMaterial = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null)
					return base.bounds;
				Vector3 s = transform.lossyScale;
				Bounds b = sprite.bounds;
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), b.size));
			}
		}
	}

	public struct AnimatorStateInfo
	{
		public float length { get; internal set; }
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Length in seconds of the state the animator plays; the scene sets it.
		/// </summary>
		public float stateLength = 1;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { length = stateLength }; }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Names of the clips played, in order.
		/// </summary>
		public static readonly List<string> played = new List<string>();

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
			{
				Debug.LogError("PlayOneShot was called with a null AudioClip.");
				return;
			}
			played.Add(clip.name);
			Debug.Log("Sound: " + clip.name);
		}
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}
}
