/*
 * Recursively copies a directory tree. At each level the files are copied first, replacing any
 * that already exist, and then each subdirectory is created if needed and copied into.
 */
using System.IO;

namespace NorroVik.Extensions.IO {
	public static class DirectoryExtended {
		/// <summary>
		/// destDir itself must already exist, because only the subdirectories below it are created
		/// here.
		/// </summary>
		public static void CopyDirectory(string sourceDir, string destDir, bool ignoreMetas = false) {
			string[] files = Directory.GetFiles(sourceDir);
			string[] directories = Directory.GetDirectories(sourceDir);

			foreach (string file in files) {
				// The `.meta` files are skipped only when ignoreMetas is true. The extension test
				// is an exact, case-sensitive match.
				if (Path.GetExtension(file) == ".meta" && ignoreMetas) continue;
				string destFile = Path.Combine(destDir, Path.GetFileName(file));

				File.Copy(file, destFile, true);
			}

			foreach (string directory in directories) {
				string destDirPath = Path.Combine(destDir, Path.GetFileName(directory));

				if (!Directory.Exists(destDirPath)) {
					Directory.CreateDirectory(destDirPath);
				}
				CopyDirectory(directory, destDirPath, ignoreMetas);
			}
		}
	}
}
