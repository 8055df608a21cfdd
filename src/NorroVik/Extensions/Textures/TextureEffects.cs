using UnityEngine;

namespace NorroVik.Extensions.Textures {
	public static class TextureEffects {
		/// <summary>
		/// Needs a readable source texture. The copy has no mipmaps and is uncompressed RGBA32,
		/// since SetPixels cannot write a compressed format.
		/// </summary>
		public static Texture2D Grayscale(Texture2D source) {
			Texture2D grayscaleTexture = new Texture2D(source.width, source.height, TextureFormat.RGBA32, false);

			Color[] pixels = source.GetPixels();
			for (int i = 0; i < pixels.Length; i++) {
				float grayValue = pixels[i].grayscale;
				pixels[i] = new Color(grayValue, grayValue, grayValue, pixels[i].a);
			}

			grayscaleTexture.SetPixels(pixels);
			// Apply uploads the pixels to the GPU; without it the new texture renders its initial
			// contents.
			grayscaleTexture.Apply();

			return grayscaleTexture;
		}
	}
}
