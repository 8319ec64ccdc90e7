using System.IO;

namespace SystemsAdmin
{
	public static class DirectoryCopy
	{
		/// <summary>
		/// Copies the folder's files and sub-folders, all the way down, into destination.
		/// </summary>
		public static void CopyTo(this DirectoryInfo source, string destination, bool overwrite)
		{
			Directory.CreateDirectory(destination);
			foreach (FileInfo file in source.GetFiles())
				file.CopyTo(Path.Combine(destination, file.Name), overwrite);
			foreach (DirectoryInfo folder in source.GetDirectories())
				folder.CopyTo(Path.Combine(destination, folder.Name), overwrite);
		}
	}
}
