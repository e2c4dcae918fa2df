// Stand-in for the Unity engine's Random: a seedable source of random numbers.
using System;

namespace UnityEngine
{
	/// Random numbers from one shared generator.
	public sealed class Random
	{
		private static int s_seed = Environment.TickCount;
		private static System.Random s_random = new System.Random(s_seed);

		/// Setting the seed restarts the sequence.
		public static int seed
		{
			get { return s_seed; }
			set
			{
				s_seed = value;
				s_random = new System.Random(value);
			}
		}

		/// A float in [0, 1].
		public static float value
		{
			get { return (float)(s_random.Next(0, 16777217) / 16777216.0); }
		}

		/// A float between min and max, both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// An int from min (included) to max (excluded); min when they are equal.
		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			if (max < min)
			{
				return max + 1 + s_random.Next(min - max);
			}
			return min + s_random.Next(max - min);
		}

		/// A point inside the sphere of radius 1.
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
					{
						return p;
					}
				}
			}
		}
	}
}
