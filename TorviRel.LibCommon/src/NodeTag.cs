/*
 * Holds a tree node's file info and whether that node's children have already been listed.
 */
using TorviRel.LibCloud;

namespace TorviRel.LibCommon
{
    public class NodeTag
    {
        public HBFileInfo FileInfo { get; set; }
        public bool IsLoaded { get; set;}

        public NodeTag(HBFileInfo fileInfo, bool isLoaded)
        {
            FileInfo = fileInfo;
            IsLoaded = isLoaded;
        }
    }
}
