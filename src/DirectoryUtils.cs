using System.IO;

public static class DirectoryUtils
{
	/// Makes the folder where there is none.
	public static DirectoryInfo SafeCreateDirectory(string path)
	{
		return Directory.CreateDirectory(path);
	}

	/// Deletes the files of the folder that match the pattern.
	public static void DeleteDirectoryFiles(string dir, string pattern)
	{
		foreach (string file in Directory.GetFiles(dir, pattern)) {
			File.Delete(file);
		}
	}
}
