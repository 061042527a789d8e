/*
 * Stand-in for XNA's Microsoft.Xna.Framework.Storage, which MonoGame does not have. It holds only
 * the members the game calls, and works on real files: the one storage device is always connected,
 * its selector completes at once, and a container is a folder named after it under the user's
 * local application-data folder, created when it is opened.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected { get { return true; } }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return Completed(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), displayName);
            Directory.CreateDirectory(folder);
            return Completed(new StorageContainer(folder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }

        static IAsyncResult Completed<T>(T value, AsyncCallback callback, object state)
        {
            TaskCompletionSource<T> done = new TaskCompletionSource<T>(state);
            done.SetResult(value);
            if (callback != null)
                callback(done.Task);
            return done.Task;
        }
    }

    public class StorageContainer
    {
        readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(folder, file), fileMode);
        }
    }
}
