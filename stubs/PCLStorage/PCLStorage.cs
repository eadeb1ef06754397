// Stands in for PCLStorage: folders and files on the disk, at the paths the app gives (its file service points below the
// app-data folder).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        OpenIfExists
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task DeleteAsync(CancellationToken cancellationToken = default);
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default);
        Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default);
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default);
    }

    public interface IFileSystem
    {
        Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default);
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new DiskFileSystem();
    }

    public class DiskFileSystem : IFileSystem
    {
        // A folder that is not there is null.
        public Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default) =>
            Task.FromResult<IFolder>(Directory.Exists(path) ? new DiskFolder(path) : null);
    }

    public class DiskFolder : IFolder
    {
        public DiskFolder(string path) => Path = path;

        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default) =>
            Task.FromResult<IFolder>(new DiskFolder(Directory.CreateDirectory(System.IO.Path.Combine(Path, desiredName)).FullName));

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }

        public Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default) =>
            Task.FromResult<IList<IFile>>(Directory.GetFiles(Path).Select(path => (IFile)new DiskFile(path)).ToList());

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
                throw new FileNotFoundException("File does not exist: " + path);
            return Task.FromResult<IFile>(new DiskFile(path));
        }
    }

    public class DiskFile : IFile
    {
        public DiskFile(string path) => Path = path;

        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }
}
