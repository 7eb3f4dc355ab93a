using System.IO;

namespace VALROVIA.Persistence
{
    /// <summary>
    /// Stores one object in the file at a path through a string serializer. The folder is made
    /// when missing. With safeWrite the text goes to a side file first and then replaces the file,
    /// so an interrupted write leaves the previous content whole.
    /// </summary>
    public class ObjectFileStorer : IObjectFileStorer
    {
        private readonly ISerializor<string> serializer;
        private readonly string path;
        private readonly bool safeWrite;

        public ObjectFileStorer(ISerializor<string> serializer, string path, bool safeWrite = true)
        {
            this.serializer = serializer;
            this.path = path;
            this.safeWrite = safeWrite;
        }

        public string GetPath()
        {
            return path;
        }

        public bool Exists()
        {
            return File.Exists(path);
        }

        public void Store(object value)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            var text = serializer.Serialize(value);
            if (!safeWrite)
            {
                File.WriteAllText(path, text);
                return;
            }
            var sidePath = path + ".tmp";
            File.WriteAllText(sidePath, text);
            File.Move(sidePath, path, true);
        }

        public T Load<T>()
        {
            if (!Exists())
            {
                return default(T);
            }
            return serializer.Deserialize<T>(File.ReadAllText(path));
        }

        public void Delete()
        {
            if (Exists())
            {
                File.Delete(path);
            }
        }
    }
}
