using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NorroVik.Extensions.Objects {
	/// <summary>
	/// Helpers that write single axes of positions and rotations, snap to a grid, copy transforms
	/// and toggle many objects.
	/// </summary>
	public static class ObjectsExtended {
		/// <summary>
		/// Snaps a Transform's world position to a multiple of a specified value.
		/// </summary>
		/// <param name="transform">The Transform to snap.</param>
		/// <param name="snapValue">The multiple to snap to.</param>
		/// <param name="direction">The axes to snap.</param>
		/// <param name="offset">The offset applied after snapping.</param>
		public static void SnapToGrid(this Transform transform, float snapValue, Direction direction = Direction.XYZ, float offset = 0) {
			// Working on a copy lets the three axes be computed from the original position before
			// a single assignment.
			Vector3 newPosition = transform.position;

			// Offset shifts the grid origin. With snapValue 0.5 and offset 0.1, an x of 0.42
			// becomes round(0.64) × 0.5 + 0.1 = 0.6. A snapValue of zero gives NaN.
			newPosition.x = direction.HasFlag(Direction.X) ? Mathf.Round((transform.position.x - offset) / snapValue) * snapValue + offset : transform.position.x;
			newPosition.y = direction.HasFlag(Direction.Y) ? Mathf.Round((transform.position.y - offset) / snapValue) * snapValue + offset : transform.position.y;
			newPosition.z = direction.HasFlag(Direction.Z) ? Mathf.Round((transform.position.z - offset) / snapValue) * snapValue + offset : transform.position.z;

			transform.position = newPosition;
		}

		#region Localized Transform
		/// <summary>
		/// Transform.position returns a copy, so the whole vector is rebuilt and assigned back;
		/// writing one field of the copy would have no effect.
		/// </summary>
		public static void SetXPosition(this Transform target, float x) => target.position = new Vector3(x, target.position.y, target.position.z);
		public static void SetYPosition(this Transform target, float y) => target.position = new Vector3(target.position.x, y, target.position.z);
		public static void SetZPosition(this Transform target, float z) => target.position = new Vector3(target.position.x, target.position.y, z);

		public static void SetLocalXPosition(this Transform target, float x) => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z);
		public static void SetLocalYPosition(this Transform target, float y) => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z);
		public static void SetLocalZPosition(this Transform target, float z) => target.localPosition = new Vector3(target.localPosition.x, target.localPosition.y, z);

		/// <summary>
		/// Euler angles read back from a rotation are normalized to 0 to 360 and may swap axes, so
		/// the unchanged axes can differ from the values last written.
		/// </summary>
		public static void SetEulerX(this Transform target, float x) => target.eulerAngles = new Vector3(x, target.eulerAngles.y, target.eulerAngles.z);
		public static void SetEulerY(this Transform target, float y) => target.eulerAngles = new Vector3(target.eulerAngles.x, y, target.eulerAngles.z);
		public static void SetEulerZ(this Transform target, float z) => target.eulerAngles = new Vector3(target.eulerAngles.x, target.eulerAngles.y, z);


		/// <summary>
		/// Local Euler angles are read back the same way, so the two kept axes come from the
		/// current rotation rather than from earlier inputs.
		/// </summary>
		public static void SetLocalEulerX(this Transform target, float x) => target.localEulerAngles = new Vector3(x, target.localEulerAngles.y, target.localEulerAngles.z);
		public static void SetLocalEulerY(this Transform target, float y) => target.localEulerAngles = new Vector3(target.localEulerAngles.x, y, target.localEulerAngles.z);
		public static void SetLocalEulerZ(this Transform target, float z) => target.localEulerAngles = new Vector3(target.localEulerAngles.x, target.localEulerAngles.y, z);

		/// <summary>
		/// Anchored position is relative to the anchors, not a world coordinate.
		/// </summary>
		public static void SetAnchoredX(this RectTransform target, float x) => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y);
		public static void SetAnchoredY(this RectTransform target, float y) => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y);
		#endregion
		
		/// <summary>
		/// if no values are passed into this, the vector will stay the same
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public static void Multiply(ref this Vector3 vector, float? x = null, float? y = null, float? z = null) {
			vector = new Vector3(x != null ? vector.x * (float) x : vector.x,
								 y != null ? vector.y * (float) y : vector.y,
								 z != null ? vector.z * (float) z : vector.z);
		}
		/// <summary>
		/// if no values are passed into this, the vector will stay the same
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public static void Divide(ref this Vector3 vector, float? x = null, float? y = null, float? z = null) {
			vector = new Vector3(x != null ? vector.x / (float) x : vector.x,
								 y != null ? vector.y / (float) y : vector.y,
								 z != null ? vector.z / (float) z : vector.z);
		}

		#region Transform
		/// <summary>
		/// Values flow from source into dest: the second argument is overwritten.
		/// </summary>
		public static void CopyTransform(Transform source, Transform dest) {
			dest.position = source.position;
			dest.rotation = source.rotation;
			dest.localScale = source.localScale;
		}

		/// <summary>
		/// Not Rotation Yet
		/// </summary>
		/// <param name="source"></param>
		/// <param name="dest"></param>
		public static void MirrorTransform(Transform source, Transform dest) {
			// The second argument receives the negated position, Euler angles and scale of the
			// first.
			dest.position = -source.position;
			dest.eulerAngles = -source.eulerAngles;
			dest.localScale = -source.localScale;
		}
		#endregion

		#region Active

		/// <summary>
		/// The array is copied to a list and then handled by the list overload.
		/// </summary>
		public static void SetActiveAll(this GameObject[] objects, bool active) => objects.ToList().SetActiveAll(active);
		/// <summary>
		/// A null entry in the list throws NullReferenceException.
		/// </summary>
		public static void SetActiveAll(this List<GameObject> objects, bool active) {
			objects.ToList().ForEach(butt => {
				butt.SetActive(active);
			});
		}
		#endregion
	}
}
