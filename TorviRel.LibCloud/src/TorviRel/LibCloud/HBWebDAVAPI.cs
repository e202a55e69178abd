/*
 * Wraps a WebDAV server reached at server plus "/remote.php/webdav" and returns each result as an
 * HBResponse holding the HTTP status code and, for listings and system info, parsed data. Each
 * public operation builds a URL with getServerUrl, sends one synchronous request through
 * syncHTTPRequest and reads the status from the response. SystemInfo chains three requests: a
 * PROPFIND on the root for quota, then a version request and a filename-filter request. Those last
 * two temporarily replace the shared BasePath and fill fields of the HBSystemInfo left in Data.
 * Download streams to disk, reports progress through updateProgress, honours cancellationPending
 * and deletes the local file on any exception.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#pragma warning disable 1591

namespace TorviRel.LibCloud
{
	public class HBWebDAVAPI : HBHttpAPI
	{
		/// <summary>
		/// JSON body of the filename-filter endpoint; GetFilenameFilter reads the list stored under
		/// the "rules" key of Data.
		/// </summary>
		private class FilenameFilterResponse
		{
			public bool Result { get; set; }
			public string Msg { get; set; }
			public Dictionary<string, List<string>> Data { get; set; }
		}
		/// <summary>
		/// JSON body of the version endpoint; a false Result makes GetVersion store a null Version.
		/// </summary>
		private class VersionResponse
		{
			public bool Result { get; set; }
			public string Msg { get; set; }
			public string Version { get; set; }
		}


		public  HBWebDAVAPI()
			: base()
		{
		}

		/// <summary>
		/// The base path given here is the prefix that GetListInfo cuts from each href returned by
		/// the server.
		/// </summary>
		public HBWebDAVAPI(string user, string pass, string server, IWebProxy proxy)
			: base(user, pass, server, proxy, "/remote.php/webdav")
		{
		}

		/// <summary>
		/// Sends a bodiless HEAD to server plus basePath and keeps only the status code; Upload
		/// treats any status other than 200 as failure.
		/// </summary>
		public virtual HBResponse Login()
		{
			var method = HBHttpAPI.HTTPMethod.HEAD.ToString();
			var res = new HBResponse();
			using (var response = syncHTTPRequest(new Uri(server + basePath),
			                                      method, null,
			                                      null, null, null))
			{
				res.StatusCode = (int)response.StatusCode;
			}

			return res;
		}

		/// <summary>
		/// MKCOL creates a single collection at the path; only the status code is returned.
		/// </summary>
		public virtual HBResponse CreateDir(string remotePath)
		{
			var url = getServerUrl(remotePath, false);
			var method = HBHttpAPI.HTTPMethod.MKCOL.ToString();

			var res = new HBResponse();
			using (var response = syncHTTPRequest(url,
			                                      method, null,
			                                      null, null, null))
			{
				res.StatusCode = (int)response.StatusCode;
			}
			return res;
		}

		public virtual HBResponse CreateNestDir(string remoteNestPath)
		{
			var res = new HBResponse();
			return res;
		}

		public virtual HBResponse List()
		{
			return GetListInfo(false, "/");
		}

		public virtual HBResponse List(string remotePath)
		{
			return GetListInfo(false, remotePath);
		}

		/// <summary>
		/// The order is required: GetListInfo(true) puts an HBSystemInfo into Data, which the next
		/// two calls cast and fill. StatusCode ends as that of the filename-filter request, and a
		/// false Result from that endpoint throws.
		/// </summary>
		public virtual HBResponse SystemInfo()
		{
			var res = GetListInfo(true);
			res = GetVersion(res);
			res = GetFilenameFilter(res);
			return res;
		}

		/// <summary>
		/// In system-info mode remotePath is ignored and the root is used. Otherwise Data becomes a
		/// List&lt;HBFileInfo&gt; of the folder's entries.
		/// </summary>
		private HBResponse GetListInfo(bool isSystemInfo, string remotePath = null)
		{
			if (isSystemInfo) 
				remotePath = "/"; //system information always relates to the root directory of id.
			
			else if (remotePath == null) 
				throw new Exception("Parameter remotePath can not be null");
			
			var url = getServerUrl(remotePath, true);

			var postData = new StringBuilder();
			postData.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
			// The properties read below are named, so that the server sends their values.
			postData.Append("<propfind xmlns=\"DAV:\" xmlns:oc=\"http://owncloud.org/ns\">");
			postData.Append("  <prop><getlastmodified/><getetag/><getcontenttype/><getcontentlength/>");
			postData.Append("  <quota-used-bytes/><quota-available-bytes/><oc:id/><oc:permissions/></prop>");
			postData.Append("</propfind>");

			var res = new HBResponse();
			using (var response = syncHTTPRequest(url,
			                                      "PROPFIND", null,
			                                      Encoding.UTF8.GetBytes(postData.ToString()), null, null))
			{
				res.StatusCode = (int)response.StatusCode;
				using (var responseStream = response.GetResponseStream())
				{
					var doc = new XmlDocument();
					// With no resolver, loading the server's XML does not fetch external DTDs or
					// entities.
					doc.XmlResolver = null;
					doc.Load(responseStream);

					var xmlNsManager = new XmlNamespaceManager(doc.NameTable);
					xmlNsManager.AddNamespace("d", "DAV:");
					xmlNsManager.AddNamespace("oc", "http://owncloud.org/ns");

					var files = new List<HBFileInfo>();

					HBSystemInfo sysinfo = null;
					// Each child of the root element is one WebDAV response entry, describing one
					// resource.
					foreach (XmlNode node in doc.DocumentElement.ChildNodes)
					{
						var xmlHref = node.SelectSingleNode("d:href", xmlNsManager);
						var escapedPath = Uri.UnescapeDataString(xmlHref.InnerXml);
						// Keeps the part of the unescaped href after basePath, e.g.
						// "/remote.php/webdav/docs/a.txt" becomes "/docs/a.txt".
						var fullpath = escapedPath.Substring(escapedPath.IndexOf(basePath) + basePath.Length);

						if (!fullpath.Equals("") && !isSystemInfo)
						{
							// Skips the entry for the listed folder itself, comparing without
							// trailing slashes, so listing "/docs/" drops both "/docs" and
							// "/docs/".
							if (!fullpath.TrimEnd('/').Equals(remotePath.TrimEnd('/')))
								files.Add(ParseXmlNodeFile(node, xmlNsManager, fullpath));
						}
						else if (fullpath.Equals(""))
						{ 
							// An entry whose path is empty is read for quota only in system-info
							// mode; a listing drops it.
							if (isSystemInfo)
								sysinfo = ParseXmlNodeSystem(node, xmlNsManager);
						}
					}

					if (isSystemInfo)
						res.Data = sysinfo;
					else
						res.Data = files;
				} 
			}
			return res;
		}

		private HBSystemInfo ParseXmlNodeSystem(XmlNode node, XmlNamespaceManager xmlNsManager)
		{
			// Only the first propstat block is read; a missing quota property makes
			// SelectSingleNode return null and the parse throw.
			var propStatNode = node.SelectSingleNode("d:propstat", xmlNsManager)
				.SelectSingleNode("d:prop", xmlNsManager);
			var usedBytes = long.Parse(
				propStatNode.SelectSingleNode("d:quota-used-bytes", xmlNsManager).InnerXml);
			var freeBytes = long.Parse(
				propStatNode.SelectSingleNode("d:quota-available-bytes", xmlNsManager).InnerXml);
			return new HBSystemInfo(usedBytes, freeBytes);
		}

		private HBFileInfo ParseXmlNodeFile(XmlNode node, XmlNamespaceManager xmlNsManager, string fullpath)
		{
			var propStatNode = node.SelectSingleNode("d:propstat", xmlNsManager)
				.SelectSingleNode("d:prop", xmlNsManager);
			var fileid = propStatNode.SelectSingleNode("oc:id", xmlNsManager).InnerXml;
			var permissions = propStatNode.SelectSingleNode("oc:permissions", xmlNsManager).InnerXml;
			var etag = propStatNode.SelectSingleNode("d:getetag", xmlNsManager).InnerXml
				.Replace("\"", "");
			var date = propStatNode.SelectSingleNode("d:getlastmodified", xmlNsManager).InnerXml;
			long size = 0;
			string mimeType = null;
			// A trailing slash marks a collection, which keeps size 0 and a null mime type.
			if (!fullpath.EndsWith("/")) // it is a file
			{
				size = long.Parse(propStatNode.SelectSingleNode("d:getcontentlength", xmlNsManager).InnerXml);
				mimeType = propStatNode.SelectSingleNode("d:getcontenttype", xmlNsManager).InnerXml;
			}
			// The final flag is true when the permissions string starts with "S".
			return new HBFileInfo(fileid, permissions, etag, date, size, 
			                      mimeType, fullpath, permissions.StartsWith("S"));
		}

		private HBResponse GetVersion(HBResponse res)
		{
			// getServerUrl builds URLs from BasePath, so it is swapped to reach the app endpoint
			// and restored in finally.
			var originalBasePath = this.BasePath; // change basepath temporarily...
			BasePath = "index.php/apps/hb_api/libcloud/";
			try
			{
				using (var response = syncHTTPRequest(getServerUrl("version", false),
	                                                  "GET", null,
				                                      null, null, null))
				{
					res.StatusCode = (int)response.StatusCode;
					using (var responseStream = response.GetResponseStream())
					{
						using (var reader = new StreamReader(responseStream))
						{
							// A body that is not valid JSON, or a false Result, leaves Version
							// null instead of failing SystemInfo. Exceptions from the request
							// itself still propagate.
							try
							{
								var versionResponse =
									JsonConvert.DeserializeObject<VersionResponse>(reader.ReadToEnd());
								if (versionResponse != null && versionResponse.Result)
								{
									((HBSystemInfo)res.Data).Version = versionResponse.Version;
								}
								else
								{
									((HBSystemInfo)res.Data).Version = null; // No server version info available
								}
							}
							catch (Exception)
							{
								((HBSystemInfo)res.Data).Version = null; // No server version info available
							}
						}
					}
				}
			}
			finally
			{
				BasePath = originalBasePath; // reset base path, also when the request fails
			}
			return res;
		}

		/// <summary>
		/// Unlike GetVersion, a false Result throws with the server's Msg. A Data dictionary
		/// without a "rules" key makes the indexer throw.
		/// </summary>
		private HBResponse GetFilenameFilter(HBResponse res)
		{
			var originalBasePath = this.BasePath; // change basepath temporarily...
			BasePath = "index.php/apps/hb_api";
			var url = getServerUrl("system/filename-filter", false);
			
			try
			{
				using (var response = syncHTTPRequest(url, "GET", 
					                                  null, null, null, null))
				{
					res.StatusCode = (int)response.StatusCode;
					using (var responseStream = response.GetResponseStream())
					{
						using (var reader = new StreamReader(responseStream))
						{
							var filternameResponse =
								JsonConvert.DeserializeObject<FilenameFilterResponse>(reader.ReadToEnd());
							if (filternameResponse.Result)
							{
								((HBSystemInfo)res.Data).FilenameFilter = filternameResponse.Data["rules"];
							}
							else
							{
								throw new Exception(filternameResponse.Msg);
							}
						}
					}
				}
			}
			finally
			{
				BasePath = originalBasePath; // reset base path, also when the request fails
			}
			return res;
		}

		public virtual HBResponse Upload(string localFilePath, string remoteFilePath, 
			UpdateProgressDel updateProgressDel= null, Dictionary<string, string> headers = null)
		{
			// A HEAD probe runs first; any status other than 200 is returned without attempting
			// the upload.
			var res = Login();
			if (res.StatusCode != 200)
				return res;

			var url = getServerUrl(remoteFilePath, false);
			var method = HBHttpAPI.HTTPMethod.PUT.ToString();

			// The delegate is kept on the instance, so it stays in place for later transfers.
			if (updateProgressDel != null)
				this.UpdateProgress = updateProgressDel;
			
			res = new HBResponse();
			// The local file path is passed as the request's source, so the helper sends the file
			// content as the PUT body.
			using (var response = syncHTTPRequest(url,
			                                      method, headers,
			                                      null, localFilePath, null))
			{
				res.StatusCode = (int)response.StatusCode;
			}
			return res;
		}

		public virtual HBResponse Download(string remoteFilePath, string localFilePath, 
			UpdateProgressDel updateProgressDel=null)
		{
			// As in Upload, the delegate stays on the instance after this call.
			if (updateProgressDel != null)
				this.UpdateProgress = updateProgressDel;

			var res = new HBResponse();
			try
			{
				using (var response = syncHTTPRequest(getServerUrl(remoteFilePath, false), "GET", null, null, null, null))
				{
					res.StatusCode = (int)response.StatusCode;
					// -1 when the server sends no length (e.g. chunked); no fraction is reported then.
					long totalLength = response.ContentLength;
					// FileMode.Create truncates any existing file at localFilePath.
					using (var fileStream = new FileStream(localFilePath, FileMode.Create, FileAccess.Write))
					{
						using (var stream = response.GetResponseStream())
						{
							var downBuffer = new byte[4096];
							int currentDataLength = 0;
							long totalDownloadedByte = 0;
							long lastUpdateProgressTicks, currentTicks;
							lastUpdateProgressTicks = DateTime.Now.Ticks;
							
							// Progress starts at 0 before the first read, so callers see the
							// transfer begin.
							updateProgress(0.0f);

							do
							{
								if (cancellationPending)
									break;

								// A read of 0 bytes means end of stream; writing those 0 bytes
								// does nothing and the loop condition then stops.
								currentDataLength = stream.Read(downBuffer, 0, downBuffer.Length);
								fileStream.Write(downBuffer, 0, currentDataLength);
								
								totalDownloadedByte += currentDataLength;
								currentTicks = DateTime.Now.Ticks;
								// Reports at most once per updateIntervalSec and only when the
								// total length is known.
								if (totalLength > 0 && currentTicks - lastUpdateProgressTicks > updateIntervalSec * TimeSpan.TicksPerSecond)
								{
									// E.g. 1,500,000 of 4,000,000 bytes gives 0.375, and one third
									// gives 0.3333 after rounding to four decimals.
									updateProgress((float)Math.Round((decimal)(((float)totalDownloadedByte)/((float)totalLength)), 4));
									lastUpdateProgressTicks = currentTicks;
								}
							} while (currentDataLength > 0);
					
							// The flag is reset so the next transfer is not cancelled at once. The
							// request is then aborted and the exception lets the catch below
							// remove the partial file.
							if (cancellationPending) // abort download progress if cancelled
							{
								this.CancellationPending = false;
								httpWebRequest.Abort();
								throw new WebException("The request was canceled.", WebExceptionStatus.RequestCanceled);
							}
							updateProgress(1.0f);
						}
					}
				}
			}
			catch (Exception)
			{
				// Any failure, cancellation included, deletes the file at localFilePath before
				// rethrowing. This also happens when the failure comes before the file was opened.
				File.Delete(localFilePath);
				throw;
			}
			return res;
		}

		/// <summary>
		/// Sends DELETE for the path and returns only the status code.
		/// </summary>
		public virtual HBResponse Delete(string remoteFilePath)
		{
			var url = getServerUrl(remoteFilePath, false);
			var method = HBHttpAPI.HTTPMethod.DELETE.ToString();
			var res = new HBResponse();
			using (var response = syncHTTPRequest(url,
			                                      method, null,
			                                      null, null, null))
			{
				res.StatusCode = (int)response.StatusCode;
			}
			return res;
		}

		public virtual void Rename()
		{
		}

		public virtual void Copy()
		{
		}

		public virtual void Move()
		{
		}
	}
}
#pragma warning restore 1591
