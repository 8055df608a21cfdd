/*
 * Component-wise rounding, grid snapping, clamping and inverse interpolation for Vector2, Vector3,
 * Vector4 and Quaternion. Each method applies one Mathf call to every component separately and
 * builds a new value. The input struct is left unchanged.
 */
namespace NorroVik.Extensions.Math {
    using UnityEngine;

    public static class VectorExtensions
    {
        #region Vector2
        /// <summary>
        /// Mathf.RoundToInt returns ints that are stored back as floats. Halfway values go to the
        /// even neighbour, so (2.5, 3.5) becomes (2, 4).
        /// </summary>
        public static Vector2 RoundToInt(this Vector2 vector) => new Vector2(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y));

        /// <summary>
        /// Same rounding as RoundToInt, but without the int step. Halves still go to the even
        /// neighbour.
        /// </summary>
        public static Vector2 Round(this Vector2 vector) => new Vector2(Mathf.Round(vector.x), Mathf.Round(vector.y));

        /// <summary>
        /// converts 0.3 | 0.6 | 0.9 to 0.25 | 0.5 | 1 if roundTo is 0.25 because 0.3/0.25 is passed 1 while 0.6/0.25 is passed 2
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Vector2 RoundTo(this Vector2 vector, float value) => new Vector2(Mathf.Round(vector.x / value) * value, Mathf.Round(vector.y / value) * value);

        /// <summary>
        /// Arguments are all minimums first, then all maximums, not min/max pairs per axis. For
        /// example, (5, -3).Clamp(0, 0, 4, 4) gives (4, 0).
        /// </summary>
        public static Vector2 Clamp(this Vector2 vector, float xMinClamp, float yMinClamp, float xMaxClamp, float yMaxClamp) => new Vector2(Mathf.Clamp(vector.x, xMinClamp, xMaxClamp), Mathf.Clamp(vector.y, yMinClamp, yMaxClamp));

        /// <summary>
        /// Not an extension method. One scalar is measured against each axis range, and each result
        /// is clamped to 0..1. An axis where a equals b yields 0. For a=(0,10), b=(10,20) and value
        /// 5, the result is (0.5, 0).
        /// </summary>
        public static Vector2 InverseLerp(Vector2 a, Vector2 b, float value) => new Vector2(Mathf.InverseLerp(a.x, b.x, value), Mathf.InverseLerp(a.y, b.y, value));
        #endregion
        #region Vector3
        /// <summary>
        /// Vector3 counterpart of the Vector2 RoundToInt, with z rounded the same way.
        /// </summary>
        public static Vector3 RoundToInt(this Vector3 vector) => new Vector3(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y), Mathf.RoundToInt(vector.z));

        public static Vector3 Round(this Vector3 vector) => new Vector3(Mathf.Round(vector.x), Mathf.Round(vector.y), Mathf.Round(vector.z));

        /// <summary>
        /// converts 0.3 | 0.6 | 0.9 to 0.25 | 0.5 | 1 if roundTo is 0.25 because 0.3/0.25 is passed 1 while 0.6/0.25 is passed 2
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Vector3 RoundTo(this Vector3 vector, float value) => new Vector3(Mathf.Round(vector.x / value) * value, Mathf.Round(vector.y / value) * value, Mathf.Round(vector.z / value) * value);

        /// <summary>
        /// The parameter order is x, y, z minimums followed by x, y, z maximums.
        /// </summary>
        public static Vector3 Clamp(this Vector3 vector, float xMinClamp, float yMinClamp, float zMinClamp, float xMaxClamp, float yMaxClamp, float zMaxClamp) => new Vector3(Mathf.Clamp(vector.x, xMinClamp, xMaxClamp), Mathf.Clamp(vector.y, yMinClamp, yMaxClamp), Mathf.Clamp(vector.z, zMinClamp, zMaxClamp));

        /// <summary>
        /// The same scalar is tested against each of the three axis ranges independently, each
        /// clamped to 0..1.
        /// </summary>
        public static Vector3 InverseLerp(Vector3 a, Vector3 b, float value) => new Vector3(Mathf.InverseLerp(a.x, b.x, value), Mathf.InverseLerp(a.y, b.y, value), Mathf.InverseLerp(a.z, b.z, value));
        #endregion
        #region Vector4
        /// <summary>
        /// The w component is rounded like the others, with halves going to the even neighbour.
        /// </summary>
        public static Vector4 RoundToInt(this Vector4 vector) => new Vector4(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y), Mathf.RoundToInt(vector.z), Mathf.RoundToInt(vector.w));

        public static Vector4 Round(this Vector4 vector) => new Vector4(Mathf.Round(vector.x), Mathf.Round(vector.y), Mathf.Round(vector.z), Mathf.Round(vector.w));

        /// <summary>
        /// converts 0.3 | 0.6 | 0.9 to 0.25 | 0.5 | 1 if roundTo is 0.25 because 0.3/0.25 is passed 1 while 0.6/0.25 is passed 2</br>
        /// Only use if the values are percentages though, since Alpha cant be negative
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Vector4 RoundTo(this Vector4 vector, float value) => new Vector4(Mathf.Round(vector.x / value) * value, Mathf.Round(vector.y / value) * value, Mathf.Round(vector.z / value) * value, Mathf.Round(vector.w / value) * value);

        /// <summary>
        /// Eight parameters: the four minimums x, y, z, w, then the four maximums in the same
        /// order.
        /// </summary>
        public static Vector4 Clamp(this Vector4 vector, float xMinClamp, float yMinClamp, float zMinClamp, float wMinClamp, float xMaxClamp, float yMaxClamp, float zMaxClamp, float wMaxClamp) => new Vector4(Mathf.Clamp(vector.x, xMinClamp, xMaxClamp), Mathf.Clamp(vector.y, yMinClamp, yMaxClamp), Mathf.Clamp(vector.z, zMinClamp, zMaxClamp), Mathf.Clamp(vector.w, wMinClamp, wMaxClamp));

        /// <summary>
        /// Each of the four components gets its own clamped 0..1 fraction of the same scalar.
        /// </summary>
        public static Vector4 InverseLerp(Vector4 a, Vector4 b, float value) => new Vector4(Mathf.InverseLerp(a.x, b.x, value), Mathf.InverseLerp(a.y, b.y, value), Mathf.InverseLerp(a.z, b.z, value), Mathf.InverseLerp(a.w, b.w, value));
        #endregion
        #region Quaternion
        /// <summary>
        /// The quaternion is treated as four plain numbers, so the result is generally not unit
        /// length. For example, (0, 0.7071, 0, 0.7071) becomes (0, 1, 0, 1), whose length is √2.
        /// </summary>
        public static Quaternion RoundToInt(this Quaternion quaternion) => new Quaternion(Mathf.RoundToInt(quaternion.x), Mathf.RoundToInt(quaternion.y), Mathf.RoundToInt(quaternion.z), Mathf.RoundToInt(quaternion.w));
        /// <summary>
        /// Same as RoundToInt but through Mathf.Round. The result is not renormalised either.
        /// </summary>
        public static Quaternion Round(this Quaternion quaternion) => new Quaternion(Mathf.Round(quaternion.x), Mathf.Round(quaternion.y), Mathf.Round(quaternion.z), Mathf.Round(quaternion.w));

        /// <summary>
        /// converts 0.3 | 0.6 | 0.9 to 0.25 | 0.5 | 1 if roundTo is 0.25 because 0.3/0.25 is passed 1 while 0.6/0.25 is passed 2
        /// </summary>
        /// <param name="quaternion"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Quaternion RoundTo(this Quaternion quaternion, float value) => new Quaternion(Mathf.Round(quaternion.x / value) * value, Mathf.Round(quaternion.y / value) * value, Mathf.Round(quaternion.z / value) * value, Mathf.Round(quaternion.w / value) * value);

        /// <summary>
        /// Clamping raw components also leaves the quaternion unnormalised. Minimums come first,
        /// then maximums.
        /// </summary>
        public static Quaternion Clamp(this Quaternion quaternion, float xMinClamp, float yMinClamp, float zMinClamp, float wMinClamp, float xMaxClamp, float yMaxClamp, float zMaxClamp, float wMaxClamp) => new Quaternion(Mathf.Clamp(quaternion.x, xMinClamp, xMaxClamp), Mathf.Clamp(quaternion.y, yMinClamp, yMaxClamp), Mathf.Clamp(quaternion.z, zMinClamp, zMaxClamp), Mathf.Clamp(quaternion.w, wMinClamp, wMaxClamp));

        /// <summary>
        /// Not an extension method. Each component is an independent clamped 0..1 fraction and is
        /// not an interpolation of rotations.
        /// </summary>
        public static Quaternion InverseLerp(Quaternion a, Quaternion b, float value) => new Quaternion(Mathf.InverseLerp(a.x, b.x, value), Mathf.InverseLerp(a.y, b.y, value), Mathf.InverseLerp(a.z, b.z, value), Mathf.InverseLerp(a.w, b.w, value));
        #endregion
    }
}
