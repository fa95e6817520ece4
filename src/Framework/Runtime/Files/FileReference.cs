/*
 * Pooled record that pairs a cached file's path with the Unity object decoded from it and counts
 * its holders; FileCache adds one count per texture handed out and drops the entry when the count
 * falls below one.
 */
namespace Framework.Runtime.Files
{
    public class FileReference : IReference
    {
        public string LocalPath { get; private set; }

        public UnityEngine.Object Texture { get; private set; }

        public int RefCount { get; private set; }

        public FileReference() { }

        public void Init(string localPath, UnityEngine.Object texture)
        {
            LocalPath = localPath;
            Texture = texture;
        }

        public void AddRef()
        {
            RefCount++;
        }

        public void SubRef()
        {
            RefCount--;
        }

        public void Clear()
        {
            if (Texture != null)
            {
                // Clear destroys the object itself, so no holder may use the texture afterward.
                UnityEngine.Object.Destroy(Texture);
            }
            LocalPath = null;
            Texture = null;
            RefCount = 0;
        }
    }
}
