/*
 * Declares callback signatures for finished listing, folder creation, deletion, upload and
 * download operations, each given a status code, plus a progress callback taking a float.
 */
using System;
using System.Collections.Generic;

namespace net.meltemex.webdav
{
    public delegate void ListCompleteDel(List<String> files, int statusCode);
    public delegate void CreateDirCompleteDel(int statusCode);
    public delegate void DeleteCompleteDel(int statusCode);
    public delegate void UploadCompleteDel(int statusCode, object state);
    public delegate void DownloadCompleteDel(int statusCode);
}
namespace TorviRel.LibCloud
{
    public delegate void UpdateProgressDel(float prog);
}
