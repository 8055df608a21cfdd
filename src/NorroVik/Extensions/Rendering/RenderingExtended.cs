/*
 * Finds the most frequent exact pixel colour of a texture. A RenderTexture is first copied into a
 * temporary Texture2D.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NorroVik.Extensions.Rendering {
	public static class RenderingExtended {
		public static Color GetMostProminentColor(this Texture2D texture) {
			Color[] pixels = texture.GetPixels();

			// Colours are keyed by exact float equality, so pixels that differ in the smallest
			// amount are counted separately. A texture with no pixels makes First throw.
			Dictionary<Color, int> colorCounts = new Dictionary<Color, int>();

			foreach (Color color in pixels) {
				if (colorCounts.ContainsKey(color)) {
					colorCounts[color]++;
				} else {
					colorCounts[color] = 1;
				}
			}

			return colorCounts.OrderByDescending(val => val.Value).First().Key;
		}

		/// <summary>
		/// A new Texture2D is created on every call and destroyed once it has been read.
		/// </summary>
		public static Color GetMostProminentColor(this RenderTexture renderTexture) {
			Texture2D texture = ToTexture2D(renderTexture);
			Color color = GetMostProminentColor(texture);
			Object.Destroy(texture);
			return color;
		}

		public static Texture2D ToTexture2D(this RenderTexture renderTexture) {
			// RGB24 stores no alpha channel, so pixels read back later carry alpha 1.
			Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
			// ReadPixels copies from the currently active render target, so the source is made
			// active before the read. The active target is cleared afterwards.
			RenderTexture.active = renderTexture;
			texture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
			texture.Apply();
			RenderTexture.active = null;
			return texture;
		}
	}
}
