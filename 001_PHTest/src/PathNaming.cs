/*
 * Provides string helpers for Windows paths that use backslashes. They add or remove a single
 * leading or trailing backslash, take the root of a path, guess whether a path ends in a file, and
 * check for invalid characters. A null or empty input is returned unchanged by the slash helpers,
 * and gives "" or false from the others.
 */
using System.IO;
using System.Linq;

namespace PHTest
{
	public static class PathNaming
	{
        public static string GetPathRoot(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // "C:\Temp\a.txt" gives "C:\". A relative path has an empty root, which
                // PathEndsWithSlash returns unchanged as "".
                return PathEndsWithSlash(Path.GetPathRoot(path));
            }
            return "";
        }

        public static bool PathContainsFile(string path)
        {
            // Decides by the position of the last dot. "C:\dir\x.txt" gives true, and "C:\a.b\c"
            // gives false because the dot comes before the last backslash. A folder named
            // "C:\v1.2" also counts as a file.
            if (!string.IsNullOrEmpty(path) && path.LastIndexOf('.') > path.LastIndexOf('\\')) return true;
            return false;
        }

        public static string PathBeginsWithSlash(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // Only one backslash is added, and only when none is present: "a" becomes "\a".
                if (path[0] != '\\') return '\\' + path;
            }
            return path;
        }

        public static string PathBeginsWithNoSlash(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // Only one leading backslash is removed, so "\\srv" becomes "\srv".
                if (path[0] == '\\') return path.Substring(1, path.Length - 1);
            }
            return path;
        }

        public static string PathEndsWithSlash(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                if (path[path.Length - 1] != '\\') return path + '\\';
            }
            return path;
        }

        public static string PathEndsWithNoSlash(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // "C:\" becomes "C:", which Windows reads as the current directory on drive C
                // rather than its root.
                if (path[path.Length - 1] == '\\') return path.Substring(0, path.Length - 1);
            }
            return path;
        }

        public static bool FileNameIsValid(string FileName)
        {
            if (!string.IsNullOrEmpty(FileName))
            {
                // GetFileName throws on characters invalid in paths, which no file name may hold.
                if (FileName.IndexOfAny(Path.GetInvalidPathChars()) >= 0) return false;
                // Only the final segment is checked against the file-name characters, so the
                // separators earlier in the path do not fail it.
                FileName = Path.GetFileName(FileName);
                char[] list = Path.GetInvalidFileNameChars();
                foreach (char c in list)
                {
                    if (FileName.Contains(c)) return false;
                }
                return true;
            }
            return false;
        }

        public static bool IsDirectoryPathValid(string DirectoryPath)
        {
            if (!string.IsNullOrEmpty(DirectoryPath))
            {
                // GetDirectoryName throws on characters invalid in paths, and returns null for a
                // root such as "C:\", which is then checked itself.
                if (DirectoryPath.IndexOfAny(Path.GetInvalidPathChars()) >= 0) return false;
                // The last segment is removed first, so "C:\a\b" is checked as "C:\a".
                DirectoryPath = Path.GetDirectoryName(DirectoryPath) ?? DirectoryPath;
                char[] list = Path.GetInvalidPathChars();
                foreach (char c in list)
                {
                    if (DirectoryPath.Contains(c)) return false;
                }
                return true;
            }
            return false;
        }
	}
}
