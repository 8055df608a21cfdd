/*
 * Holds a float range whose two setters keep min no greater than max, with truncated and rounded
 * views of both ends; the random picks pass the ends or the whole range to
 * Extensions.Random.Random.
 */
using NorroVik.Extensions.Random;
using UnityEngine;

namespace NorroVik.Math
{
	[System.Serializable]
	public class MinMax
	{
		/// <summary>
		/// Manages value to not exceed its maximum.
		/// </summary>
		[SerializeField]
		private float _min;
		public float min
        {
            get
            {
				return _min;
            }
			// Raising min past max drags max up with it: setting min to 7 on 2..5 gives 7..7.
			set
            {
				_min = value;
				_max = Mathf.Max(_max, _min);
			}
		}
		/// <summary>
		/// Truncates toward zero, so a min of -1.7 gives -1 here while roundedMin gives -2.
		/// </summary>
		public int intMin => (int)min;
		public float roundedMin => Mathf.RoundToInt(min);

		/// <summary>
		/// Manages value to not go under its minimum.
		/// </summary>
		[SerializeField]
		private float _max;
		public float max
		{
			get
			{
				return _max;
			}
			set
			{
				_max = value;
				_min = Mathf.Min(_min, _max);
			}
		}
		public int intMax
        {
            get
            {
				return (int)max;
			}
        }
		public float roundedMax => Mathf.RoundToInt(max);

		public float difference { get => Difference(); }
		public int roundedDifference { get => RoundedDifference(); }

		public MinMax(float min, float max)
		{
			this.min = min;
			// Because min is set first, this call can pull min down: new MinMax(5, 3) ends as
			// 3..3, not 5..5.
			this.max = max;
		}

		public float Difference()
		{
			return max - min;
		}

		public int RoundedDifference()
		{
			return Mathf.RoundToInt(difference);
		}

		public int IntegerBetween()
		{
			return Extensions.Random.Random.generator.Next(intMin, intMax);
        }

		public float Between()
        {
			return Extensions.Random.Random.NextFloat(Extensions.Random.Random.generator, this);
        }

		public bool Roll()
		{
			return Extensions.Random.Random.Bool((int)difference);
		}

		public bool RollRound()
		{
			return Extensions.Random.Random.Bool(Mathf.RoundToInt(difference));
		}
	}
}
