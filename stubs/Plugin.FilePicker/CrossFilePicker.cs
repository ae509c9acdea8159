// Stand-in for the device file-picker plugin (the phone's file chooser), which is not served
// here: the chooser is a prompt on standard input that takes the path of a file on this machine.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static FilePickerImplementation Current { get; } = new FilePickerImplementation();
    }

    public class FilePickerImplementation
    {
        /// <summary>
        /// Asks for a file path; an empty line is the user cancelling, which gives null as the
        /// device's chooser does. The allowed types are not enforced by a typed path.
        /// </summary>
        public Task<FileData> PickFile(string[] allowedTypes = null)
        {
            Console.WriteLine("file to attach:");
            string path = Console.ReadLine()?.Trim();
            if (string.IsNullOrEmpty(path))
                return Task.FromResult<FileData>(null);
            var file = new FileData
            {
                DataArray = File.ReadAllBytes(path),
                FileName = Path.GetFileName(path),
                FilePath = Path.GetFullPath(path),
            };
            return Task.FromResult(file);
        }
    }
}
