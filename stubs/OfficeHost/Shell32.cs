// Stand-in for the Windows shell's Shell32 automation objects, not part of the product: a folder
// or a .zip as a Folder, its top-level items, and CopyHere, which really copies (or extracts) them.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Shell32
{
    public class Shell
    {
        public Folder NameSpace(object vDir)
        {
            // Any string gives a Folder in this stub, even a path that does not exist, whereas the
            // shell's NameSpace gives null for a folder it cannot open.
            return new Folder((string)vDir);
        }
    }

    public class FolderItem
    {
        internal FolderItem(string container, string name)
        {
            Container = container;
            Name = name;
        }

        internal string Container { get; private set; }
        public string Name { get; private set; }
    }

    public class FolderItems : IEnumerable
    {
        private readonly List<FolderItem> items;
        internal FolderItems(List<FolderItem> items) { this.items = items; }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class Folder
    {
        private readonly string path;

        internal Folder(string path)
        {
            this.path = path;
        }

        private bool IsZip { get { return File.Exists(path); } }

        public FolderItems Items()
        {
            IEnumerable<string> names;
            if (IsZip)
            {
                using (var zip = ZipFile.OpenRead(path))
                {
                    names = zip.Entries.Select(e => e.FullName.Replace('\\', '/').Split('/')[0]).Distinct().ToList();
                }
            }
            else
            {
                names = Directory.GetFileSystemEntries(path).Select(System.IO.Path.GetFileName);
            }
            return new FolderItems(names.Select(n => new FolderItem(path, n)).ToList());
        }

        /// <summary>Extracts an item of a .zip, with all it holds, into this folder.</summary>
        public void CopyHere(object vItem, object vOptions)
        {
            // The vOptions argument is ignored in this stub, while the shell reads it as option
            // flags. An item from a plain folder is not copied at all, while the shell copies it.
            var item = (FolderItem)vItem;
            if (File.Exists(item.Container))
            {
                using (var zip = ZipFile.OpenRead(item.Container))
                {
                    foreach (var entry in zip.Entries)
                    {
                        string name = entry.FullName.Replace('\\', '/');
                        if (name != item.Name && !name.StartsWith(item.Name + "/")) continue;
                        string target = System.IO.Path.Combine(path, name.Replace('/', System.IO.Path.DirectorySeparatorChar));
                        if (name.EndsWith("/")) { Directory.CreateDirectory(target); continue; }
                        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                        entry.ExtractToFile(target, true);
                    }
                }
            }
        }
    }
}
