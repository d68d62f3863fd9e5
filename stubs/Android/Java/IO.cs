// Stand-in for Java.IO.File and FileOutputStream: real files on the machine, at the paths the head
// builds (the device's storage folders map into its data folder, see Android.OS.Environment).
using System.IO;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            // A null pathname gives an empty path here, whereas Java throws NullPointerException.
            Path = pathname ?? "";
        }

        public File(File parent, string child)
            : this(parent?.Path, child)
        {
        }

        public File(string parent, string child)
        {
            // A null child gives the parent here, whereas Java throws NullPointerException. A
            // rooted child replaces the parent here, whereas Java appends it.
            Path = string.IsNullOrEmpty(child) ? (parent ?? "") : System.IO.Path.Combine(parent ?? "", child);
        }

        public string Path { get; }

        /// <summary>
        /// GetFullPath resolves . and .. segments here, whereas Java's getAbsolutePath keeps them.
        /// </summary>
        public string AbsolutePath => System.IO.Path.GetFullPath(Path.Length == 0 ? "." : Path).TrimEnd('/') is var p && p.Length > 0 ? p : "/";

        public string Name => System.IO.Path.GetFileName(Path.TrimEnd('/'));

        public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);

        public bool IsDirectory => Directory.Exists(AbsolutePath);

        public long Length() => System.IO.File.Exists(AbsolutePath) ? new FileInfo(AbsolutePath).Length : 0;

        /// <summary>Creates the folder when its parent exists; false when it exists already or cannot be made.</summary>
        public bool Mkdir()
        {
            if (Exists() || !Directory.Exists(Parent))
                return false;
            Directory.CreateDirectory(AbsolutePath);
            return true;
        }

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            Directory.CreateDirectory(AbsolutePath);
            return true;
        }

        /// <summary>Creates an empty file; false when one exists already. Throws IOException when the folder is missing.</summary>
        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            if (!Directory.Exists(Parent))
                throw new IOException("No such file or directory: " + AbsolutePath);
            using (new FileStream(AbsolutePath, FileMode.CreateNew))
            {
            }
            return true;
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(AbsolutePath))
            {
                System.IO.File.Delete(AbsolutePath);
                return true;
            }
            if (Directory.Exists(AbsolutePath) && Directory.GetFileSystemEntries(AbsolutePath).Length == 0)
            {
                Directory.Delete(AbsolutePath);
                return true;
            }
            return false;
        }

        public override string ToString() => Path;
    }

    public class FileOutputStream : Java.Lang.Object
    {
        readonly FileStream stream;

        public FileOutputStream(File file)
            : this(file, false)
        {
        }

        public FileOutputStream(File file, bool append)
        {
            stream = new FileStream(file.AbsolutePath, append ? FileMode.Append : FileMode.Create, FileAccess.Write);
        }

        public void Write(byte[] buffer) => stream.Write(buffer, 0, buffer.Length);

        public void Write(byte[] buffer, int offset, int count) => stream.Write(buffer, offset, count);

        public void Flush() => stream.Flush();

        public void Close() => stream.Dispose();

        public override void Dispose() => stream.Dispose();
    }
}
