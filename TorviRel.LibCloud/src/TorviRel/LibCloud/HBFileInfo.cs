/*
 * Holds the metadata for one remote file or folder, built once from raw listing values and
 * read-only afterwards. The constructor copies the given values, takes the name and folder flag
 * from the path, and parses the timestamp text.
 */
using System;
using System.Globalization;
using System.IO;

namespace TorviRel.LibCloud
{
    public class HBFileInfo
    {
        public string OcID { get; private set; }
        public string OcPermissions { get; private set; }
        public string Etag { get; private set; }
        public DateTime LastModified { get; private set; }
        public long Length { get; private set; }
        public string Name { get; private set; }
        public bool IsFolder{ get; private set; }
        public string ContentType { get; private set; }
        public string FullPath { get; private set; }
        public bool IsSharedItem { get; private set; }
		
        public HBFileInfo(string ocID, string ocPermissions, string etag, string lastModified, long length, string contentType, string fullPath, bool isSharedItem = false)
        {
            OcID = ocID;
            OcPermissions = ocPermissions;
            Etag = etag;
            Length = length;
            FullPath = fullPath;
            ContentType = contentType;
            IsSharedItem = isSharedItem;
            // Trailing slashes are trimmed first so a folder path such as "docs/sub/" yields "sub"
            // rather than an empty name; a null path throws here.
            Name = Path.GetFileName(fullPath.TrimEnd('/')); 
            // A trailing slash marks a folder, so "docs/a.txt" gives false.
            if(fullPath.EndsWith("/"))
            {
                IsFolder = true;
            } else
            {
                IsFolder = false;
            }

            // Parsing uses US English culture so the same date text reads alike on any machine;
            // text that does not parse throws and no object is created.
            LastModified = DateTime.Parse(lastModified, new CultureInfo("en-US"));
        }
    }
}
