using NorroVik.Math;
using UnityEngine;

namespace NorroVik.Extensions.Random
{
    /// <summary>
    /// A Vector2 range for getting random values
    /// </summary>
    public struct Vector2Range
    {
        public Vector2 min;
        public Vector2 max;

        public Vector2Range(int minInclusiveX, int minInclusiveY, int maxInclusiveX, int maxInclusiveY)
        {
            min = new Vector2(minInclusiveX, minInclusiveY);
            max = new Vector2(maxInclusiveX, maxInclusiveY);
        }
        public Vector2Range(float minInclusiveX, float minInclusiveY, float maxInclusiveX, float maxInclusiveY)
        {
            min = new Vector2(minInclusiveX, minInclusiveY);
            max = new Vector2(maxInclusiveX, maxInclusiveY);
        }
    }
    /// <summary>
    /// A Vector3 range for getting random values
    /// </summary>
    public struct Vector3Range
    {

        public Vector3 min;
        public Vector3 max;

        public Vector3Range(int minInclusiveX, int minInclusiveY, int minInclusiveZ, int maxInclusiveX, int maxInclusiveY, int maxInclusiveZ)
        {
            min = new Vector3(minInclusiveX, minInclusiveY, minInclusiveZ);
            max = new Vector3(maxInclusiveX, maxInclusiveY, maxInclusiveZ);
        }
        public Vector3Range(float minInclusiveX, float minInclusiveY, float minInclusiveZ, float maxInclusiveX, float maxInclusiveY, float maxInclusiveZ)
        {
            min = new Vector3(minInclusiveX, minInclusiveY, minInclusiveZ);
            max = new Vector3(maxInclusiveX, maxInclusiveY, maxInclusiveZ);
        }

    }

    /// <summary>
    /// A Vector4 Range for getting random values
    /// </summary>
    public struct Vector4Range
    {
        /// <summary>
        /// minimum value of vector4
        /// </summary>
        public Vector4 min;

        /// <summary>
        /// Maximum value of vector4
        /// </summary>
        public Vector4 max;

        /// <summary>
        /// Creates a new instance of the Vector4 Range for setting bounding
        /// </summary>
        /// <param name="minInclusiveX"></param>
        /// <param name="minInclusiveY"></param>
        /// <param name="minInclusiveZ"></param>
        /// <param name="minInclusiveW"></param>
        /// <param name="maxInclusiveX"></param>
        /// <param name="maxInclusiveY"></param>
        /// <param name="maxInclusiveZ"></param>
        /// <param name="maxInclusiveW"></param>
        public Vector4Range(int minInclusiveX, int minInclusiveY, int minInclusiveZ, int minInclusiveW, int maxInclusiveX, int maxInclusiveY, int maxInclusiveZ, int maxInclusiveW)
        {
            min = new Vector4(minInclusiveX, minInclusiveY, minInclusiveZ, minInclusiveW);
            max = new Vector4(maxInclusiveX, maxInclusiveY, maxInclusiveZ, maxInclusiveW);
        }

        /// <summary>
        /// Creates a new instance of the Vector4 Range for setting bounding
        /// </summary>
        /// <param name="minInclusiveX"></param>
        /// <param name="minInclusiveY"></param>
        /// <param name="minInclusiveZ"></param>
        /// <param name="minInclusiveW"></param>
        /// <param name="maxInclusiveX"></param>
        /// <param name="maxInclusiveY"></param>
        /// <param name="maxInclusiveZ"></param>
        /// <param name="maxInclusiveW"></param>
        public Vector4Range(float minInclusiveX, float minInclusiveY, float minInclusiveZ, float minInclusiveW, float maxInclusiveX, float maxInclusiveY, float maxInclusiveZ, float maxInclusiveW)
        {
            min = new Vector4(minInclusiveX, minInclusiveY, minInclusiveZ, (minInclusiveW));
            max = new Vector4(maxInclusiveX, maxInclusiveY, maxInclusiveZ, maxInclusiveW);
        }

    }

    /// <summary>
    /// static random extended
    /// </summary>
    public static class Random
    {
        /// <summary>
        /// One generator for the library's System.Random draws: a new time-seeded one per call
        /// gets the same seed within a clock tick, and so the same values.
        /// </summary>
        internal static readonly System.Random generator = new System.Random();

        public static int Next(this System.Random random, MinMax minMax)
        {
            // System.Random.Next excludes its upper bound, so intMax is never returned.
            return random.Next(minMax.intMin, minMax.intMax);
        }
        public static float NextFloat(this System.Random random, float min, float max)
        {
            // Result lies in [min, max); if max < min it still works but lies in (max, min].
            return (float)(random.NextDouble() * (max - min) + min);
        }
        public static float NextFloat(this System.Random random, MinMax minMax)
        {
            return random.NextFloat(minMax.min, minMax.max);
        }
        public static float Range(MinMax minMax)
        {
            // The float overload of Unity's Range includes both bounds.
            return UnityEngine.Random.Range(minMax.min, minMax.max);
        }
        public static int RangeInt(MinMax minMax)
        {
            // The int overload of Unity's Range excludes intMax, so intMin equal to intMax always
            // returns intMin.
            return UnityEngine.Random.Range(minMax.intMin, minMax.intMax);
        }

        [System.Obsolete("The function 'UnityEngine.Random.RandomRange' is deprecated.")]
        public static float RandomRange(MinMax minMax)
        {
            return UnityEngine.Random.RandomRange(minMax.min, minMax.max);
        }

        [System.Obsolete("The function 'UnityEngine.Random.RandomRange' is deprecated.")]
        public static float RandomRangeInt(MinMax minMax)
        {
            return UnityEngine.Random.RandomRange(minMax.intMin, minMax.intMax);
        }
        /// <summary>
        /// Returns true if a random value between 0 and the value specified returns the same value as the input
        /// </summary>
        /// <param name="chance">the chance of a value being chosen, 1 means 1/2 or 50%</param>
        /// <returns></returns>
        public static bool Bool(int chance = 1)
        {
            // Picks from 0..chance inclusive and matches only chance, so the probability is
            // 1/(chance+1): 1 gives 50%, 3 gives 25%.
            return UnityEngine.Random.Range(0, chance + 1) == chance;
        }
        /// <summary>
        /// Gets a random element from an array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <returns></returns>
        public static T RandomElement<T>(this T[] array)
        {
            // An empty array throws, because index 0 is out of range.
            return array[UnityEngine.Random.Range(0, array.Length)];
        }
        /// <summary>
        /// Gets a random element from a list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static T RandomElement<T>(this System.Collections.Generic.List<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        public static T RandomKey<T, T2>(this System.Collections.Generic.Dictionary<T, T2> dic)
        {
            int randomIndex = UnityEngine.Random.Range(0, dic.Count);
            // ElementAt walks the dictionary, so this costs time linear in the entry count; an
            // empty dictionary throws.
            return System.Linq.Enumerable.ElementAt(dic, randomIndex).Key;
        }
        public static T2 RandomValue<T, T2>(this System.Collections.Generic.Dictionary<T, T2> dic)
        {
            T randomKey = dic.RandomKey();
            return dic[randomKey];
        }

        /// <summary>
        /// returns a new vector3 containing random values
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public static Vector3 Vector3(Vector3Range range)
        {
            return new Vector3(UnityEngine.Random.Range(range.min.x, range.max.x), UnityEngine.Random.Range(range.min.y, range.max.y), UnityEngine.Random.Range(range.min.z, range.max.z));
        }
        /// <summary>
        /// /// randomizes a vector3
        /// </summary>
        /// <param name="vector3"></param>
        public static void RandomVector3(ref this Vector3 vector3, Vector3Range range)
        {
            // The vector is passed by reference, so this assignment reaches the caller's variable.
            vector3 = NorroVik.Extensions.Random.Random.Vector3(range);
        }

        /// <summary>
        /// returns a new vector2 containing random values
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public static Vector2 Vector2(Vector2Range range)
        {
            // Built as a Vector3 and converted implicitly, which drops z.
            return new Vector3(UnityEngine.Random.Range(range.min.x, range.max.x), UnityEngine.Random.Range(range.min.y, range.max.y));
        }
        /// <summary>
        /// /// randomizes a vector2
        /// </summary>
        /// <param name="vector2"></param>
        public static void RandomVector2(ref this Vector2 vector2, Vector2Range range)
        {
            vector2 = NorroVik.Extensions.Random.Random.Vector2(range);
        }

        /// <summary>
        /// returns a new vector4 containing random values
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public static Vector4 Vector4(Vector4Range range)
        {
            return new Vector4(UnityEngine.Random.Range(range.min.x, range.max.x), UnityEngine.Random.Range(range.min.y, range.max.y), UnityEngine.Random.Range(range.min.z, range.max.z), UnityEngine.Random.Range(range.min.w, range.max.w));
        }
        /// <summary>
        /// randomizes a vector4
        /// </summary>
        /// <param name="vector4"></param>
        public static void RandomVector4(ref this Vector4 vector4, Vector4Range range)
        {
            vector4 = NorroVik.Extensions.Random.Random.Vector4(range);
        }

        /// <summary>
        /// shuffles an array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <param name="shuffleAlgorithm">The shuffle algorithm to use, 0 = lazy estimate, 1 = accurate estimate</param>
        /// <returns></returns>
        public static T[] Shuffle<T>(this T[] array, int shuffleAlgorithm = 1)
        {
            // This is the same array, not a copy; the caller's array is shuffled in place and also
            // returned.
            var tempArray = array;

            switch (shuffleAlgorithm)
            {
                case (0):
                    for (var i = 0; i < tempArray.Length; i++)
                    {
                        T t = tempArray[i];
                        // Picks from i up to the end with the end excluded, which is Fisher–Yates
                        // with Unity's generator.
                        var r = UnityEngine.Random.Range(i, tempArray.Length);
                        tempArray[i] = tempArray[r];
                        tempArray[r] = t;
                    }
                    break;


                case (1):

                    var provider = new System.Security.Cryptography.RNGCryptoServiceProvider();
                    var n = tempArray.Length;

                    while (n > 1)
                    {
                        var box = new byte[4];
                        uint sample;

                        do
                        {
                            provider.GetBytes(box);
                            sample = System.BitConverter.ToUInt32(box, 0);
                        }
                        while (!(sample < (uint)n * (uint.MaxValue / (uint)n)));

                        var k = (int)(sample % (uint)n);
                        // Shrinking n before the swap moves the chosen element to the tail, which
                        // is then no longer touched.
                        n--;
                        var value = tempArray[k];
                        tempArray[k] = tempArray[n];
                        tempArray[n] = value;
                    }

                    provider.Dispose();
                    break;
            }

            return tempArray;
        }

        /// <summary>
        /// Generates a random IP address
        /// </summary>
        /// <returns></returns>
        public static System.Net.IPAddress GenerateRandomIP()
        {
            // The shared generator, so calls made close together still give different addresses.
            System.Random random = generator;

            byte[] bytes = new byte[4];
            random.NextBytes(bytes);
            // The first and last bytes are limited to 1 through 254, so they are never 0 or 255.
            bytes[0] = (byte)random.Next(1, 255);
            bytes[3] = (byte)random.Next(1, 255);

            return new System.Net.IPAddress(bytes);
        }
        /// <summary>
        /// Generates a random IP address
        /// </summary>
        /// <returns></returns>
        public static string GenerateRandomIPString()
        {
            return GenerateRandomIP().ToString();
        }
    }
}
