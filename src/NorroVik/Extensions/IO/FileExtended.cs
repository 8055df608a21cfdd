/*
 * Renames a file within its own folder and keeps its extension. If the new name is taken, it
 * either does nothing or appends a counter.
 */
using System.IO;

namespace NorroVik.Extensions.IO {
	public static class FileExtended {
		public static void Rename(this FileInfo fileInfo, string newName, bool renameIfExists = false) {
			string newPath = Path.Combine(fileInfo.Directory.FullName, newName + fileInfo.Extension);

			if (File.Exists(newPath)) {
				if (!renameIfExists) return;
				int newNameIndex = 1;
				// The counter starts at 1. With `a.txt` and `a (1).txt` taken, newName `a` loops
				// twice and moves to `a (2).txt`.
				while (File.Exists(newPath)) {
					newPath = Path.Combine(fileInfo.Directory.FullName, newName + $" ({newNameIndex})" + fileInfo.Extension);
					newNameIndex++;

				}
			}

			fileInfo.MoveTo(newPath);
		}
	}
}
