// Stand-in for the Unity engine's Input: touches, the mouse and keys of the current frame, read from the frames of
// input the host queues through EngineHost (QueueTouch, QueueClick, QueueKey).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Phase of a touch.</summary>
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>One finger on the screen.</summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input of the current frame. The first touch also drives the mouse, as on a phone.</summary>
	public sealed class Input
	{
		private sealed class Frame
		{
			public Touch[] touches;
			public KeyCode key;
		}

		private static readonly Queue<Frame> s_Queue = new Queue<Frame>();
		private static Touch[] s_Touches = new Touch[0];
		private static KeyCode s_Key = KeyCode.None;
		private static Vector3 s_MousePosition;
		private static bool s_MouseHeld;
		private static bool s_MouseDown;
		private static bool s_MouseUp;

		/// <summary>Raised when a frame's input is taken, before the scripts' Update (the UI kit's event system reads it then).</summary>
		internal static event System.Action FrameTaken;

		internal static void Enqueue(Touch[] touches, KeyCode key)
		{
			Frame f = new Frame();
			f.touches = touches;
			f.key = key;
			s_Queue.Enqueue(f);
		}

		/// <summary>Takes the next queued frame of input (or none) as the current one.</summary>
		internal static void NextFrame()
		{
			Frame f = s_Queue.Count > 0 ? s_Queue.Dequeue() : null;
			s_Touches = f != null ? f.touches : new Touch[0];
			s_Key = f != null ? f.key : KeyCode.None;
			s_MouseDown = false;
			s_MouseUp = false;
			for (int i = 0; i < s_Touches.Length; i++)
			{
				if (s_Touches[i].deltaTime == 0f)
				{
					s_Touches[i].deltaTime = Time.deltaTime;
				}
			}
			if (s_Touches.Length > 0)
			{
				Touch t = s_Touches[0];
				s_MousePosition = new Vector3(t.position.x, t.position.y, 0f);
				if (t.phase == TouchPhase.Began)
				{
					s_MouseDown = true;
					s_MouseHeld = true;
				}
				else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					s_MouseUp = s_MouseHeld;
					s_MouseHeld = false;
				}
			}
			if (FrameTaken != null)
			{
				FrameTaken();
			}
		}

		internal static void Clear()
		{
			s_Queue.Clear();
			s_Touches = new Touch[0];
			s_Key = KeyCode.None;
			s_MousePosition = new Vector3(0f, 0f, 0f);
			s_MouseHeld = false;
			s_MouseDown = false;
			s_MouseUp = false;
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		/// <summary>Where the pointer is (the last touch's position).</summary>
		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		/// <summary>True in the frame the (left) button goes down.</summary>
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_MouseDown;
		}

		/// <summary>True in the frame the (left) button goes up.</summary>
		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_MouseUp;
		}

		/// <summary>True while the (left) button is held (from the frame it goes down to the one before it goes up).</summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_MouseHeld;
		}

		/// <summary>True in the frame the key goes down.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return key != KeyCode.None && s_Key == key;
		}
	}
}
