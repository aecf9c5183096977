// Stand-in, off Windows, for the Windows.Storage and Windows.ApplicationModel.Package calls that
// src/Data makes, on plain files. The package's installed folder is the running program's own
// folder; tests may point it at a folder of their own. Not part of the app.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Windows.Storage
{
    public sealed class StorageFolder
    {
        private readonly string _path;

        public StorageFolder(string path)
        {
            _path = path;
        }

        /// <summary>Takes a Windows-style relative path, such as Data\Places.txt.</summary>
        public Task<StorageFile> GetFileAsync(string name)
        {
            string path = Path.Combine(_path, name.Replace('\\', Path.DirectorySeparatorChar));
            if (!File.Exists(path)) return Task.FromException<StorageFile>(new FileNotFoundException("The file was not found.", name));
            return Task.FromResult(new StorageFile(path));
        }
    }

    public sealed class StorageFile
    {
        internal StorageFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    public static class FileIO
    {
        public static Task<string> ReadTextAsync(StorageFile file)
        {
            return File.ReadAllTextAsync(file.Path);
        }
    }
}

namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        private static readonly Package _current = new Package();

        private Package()
        {
            InstalledLocation = new Windows.Storage.StorageFolder(AppContext.BaseDirectory);
        }

        public static Package Current
        {
            get { return _current; }
        }

        public Windows.Storage.StorageFolder InstalledLocation { get; set; }
    }
}
