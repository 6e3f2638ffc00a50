using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SharedLibrary.Code.Properties;
using priberel.DigitalSignage.Database;

namespace priberel.DigitalSignage
{
	/// <summary>
	/// This class implements the IFileStorage interface. It performs CRUD actions in a shared FTP folder for the base folder.
	/// </summary>
	public class FileStorageFTP : IFileStorage
	{
		#region Fields

		/// <summary>
		/// This is the FTP proxy settings
		/// </summary>
		static IWebProxy proxySettings = WebRequest.DefaultWebProxy;

		private DSBackend db;
		private DSSettings settings;

		#endregion

		#region Events

		/// <summary>
		/// Reports the progress of an upload in percent.
		/// </summary>
		/// <param name="progressInPercent">The progress in percent.</param>
		public delegate void ProgressUpdate(int progressInPercent);

		/// <summary>
		/// Raised while a file is being uploaded.
		/// </summary>
		public event ProgressUpdate ProgressUpdated;

		#endregion

		#region Properties

		/// <summary>
		/// Sets/gets the database
		/// </summary>
		public DSBackend Database 
		{
			// Settings are read from the backend when it is assigned, so the backend must be set
			// before any FTP call and must not be null.
			set { db = value; settings = db.Settings; }
			get { return db; }
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Creates a folder for digital signage on a shared FTP folder for the base folder.
		/// </summary>
		/// <param name="folderName">The name of the folder.</param>
		/// <param name="fatherFolderId">The id of the father folder.</param>
		/// <returns>True if the folder was created, false if it already exists. Other failures are
		/// raised.</returns>
		public bool CreateFolder(string folderName, uint fatherFolderId)
		{
			try
			{
				string fathersPath = db.BuildDirectoryPath("", fatherFolderId);
				//Error :The directory specified cannot be created if it already exists.
				if(DirectoryExistsFTP(fathersPath + folderName))
				{
					// There is no need to throw an exception here as the folder already exists
					return false;
				}
				// The URI is built from the father's path plus the folder name, the same path the
				// existence check above uses.
				string folderPath = (fathersPath + folderName).Replace("\\", "/").Replace("//", "/");
				if (!folderPath.StartsWith("/"))
				{
					folderPath = "/" + folderPath;
				}
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + settings.FTPSettings.Address + folderPath));
				request.Method = WebRequestMethods.Ftp.MakeDirectory;
				request.UseBinary = true;
				request.KeepAlive = false;
				// Every FTP call uses this shared static proxy, so a proxy switch made by one
				// failing call applies to all later calls on every instance.
				request.Proxy = proxySettings;
				request.Credentials = new NetworkCredential(settings.FTPSettings.User, settings.FTPSettings.Password);
				FtpWebResponse response = (FtpWebResponse)request.GetResponse();
				response.GetResponseStream().Close();
				response.Close();
				return true;
			}
			catch (InvalidOperationException) 
			{
				// An InvalidOperationException makes this call fail, but the proxy is switched
				// between the default proxy and none, so the next FTP call tries the other
				// setting.
				if (proxySettings == null)
				{
					proxySettings = WebRequest.DefaultWebProxy;
				}
				else
				{
					proxySettings = null;
				}
				throw;
			}
		}

		/// <summary>
		/// Moves a folder on a shared FTP folder for the base folder.
		/// </summary>
		/// <param name="folderId">The id of the folder to be moved</param>
		/// <param name="newFatherFolderId">The new father folder id.</param>
		/// <returns>True if the move operation was successful false otherwise.</returns>
		public bool MoveFolder(uint folderId, uint newFatherFolderId)
		{
			try 
			{
				string oldPath = db.BuildDirectoryPath("", folderId);
				string newPath = db.BuildDirectoryPath("", newFatherFolderId);
				if(DirectoryExistsFTP(oldPath) && DirectoryExistsFTP(newPath))
				{
					// The target is the new father's path plus the folder's current name, so a
					// folder keeps its name when it moves.
					return MoveDirectoryOrFileFTP(oldPath, newPath + db.FolderAt(folderId).FolderName);
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Updates a folder name on a shared FTP folder for the base folder.
		/// </summary>
		/// <param name="folderId">The id of the folder which name is to be changed.</param>
		/// <param name="newFolderName">The new name of the folder.</param>
		/// <returns>True if the update operation was successful false otherwise.</returns>
		public bool UpdateFolderName(uint folderId, string newFolderName)
		{
			try 
			{
				//get the folder with the id folderId
				DSFolder folderToBeUpdated = db.FolderAt(folderId);
				if(folderToBeUpdated != null)
				{
					//get the old path of the folder 
					string path = db.BuildDirectoryPath("", folderToBeUpdated.FatherFolderId);
					//build the new path
					if(!DirectoryExistsFTP(path + newFolderName))
					{
						// An FTP rename takes the place of a local move; both paths share the same
						// father, so only the last segment changes.
						return MoveDirectoryOrFileFTP(path + folderToBeUpdated.FolderName, path + newFolderName);
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Deletes a folder from a shared FTP folder for the base folder.
		/// </summary>
		/// <param name="folderId">The id of the folder to be deleted.</param>
		/// <returns>True if the delete operation was successful false otherwise.</returns>
		public bool DeleteFolder(uint folderId)
		{
			try 
			{
				//delete the folder
				string path = db.BuildDirectoryPath("", folderId);
				if(DirectoryExistsFTP(path))
				{
					return DeleteFTPFolder(path);
				}
				else
				{
					return false;
				}   
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Inserts a media object into a shared FTP folder.
		/// </summary>
		/// <param name="fileInfo">The path of the media object (temp source or final dest).</param>
		/// <param name="fatherFolderId">The father folder id.</param>
		/// <returns>True if the insert operation was successful false otherwise.</returns>
		public bool InsertMedia(FileInfo fileInfo, uint fatherFolderId)
		{
			//get the folder with id fatherFolderId
			string folderPath = db.BuildDirectoryPath("", fatherFolderId);
			// The backend path may use backslashes, and FTP paths need forward slashes.
			folderPath = folderPath.Replace("\\", "/");
			if(DirectoryExistsFTP(folderPath))
			{
				return this.UploadFTP(fileInfo.FullName, folderPath + fileInfo.Name);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Inserts a media object into a shared FTP folder.
		/// </summary>
		/// <param name="sourcePath">The source path of the media object.</param>
		/// <param name="destPath">The destination path of the media object.</param>
		/// <returns>True if the insert operation was successful false otherwise.</returns>
		public bool InsertMedia(string sourcePath, string destPath)
		{
			destPath = destPath.Replace("\\", "/");
			// Doubled slashes can come from joining a path that ends in a slash with one that
			// starts with one, for example "a//b.jpg" becomes "a/b.jpg".
			destPath = destPath.Replace("//", "/");
			if (!destPath.StartsWith("/"))
			{
				destPath = "/" + destPath;
			}
			return this.UploadFTP(sourcePath, destPath);
		}

		/// <summary>
		/// Moves a media object in a shared FTP folder for the base folder.
		/// </summary>
		/// <param name="mediaId">The id of the media object to be moved.</param>
		/// <param name="newFatherFolderId">The id of the new father folder.</param>
		/// <returns>True if the move operation was successful false otherwise.</returns>
		public bool MoveMedia(uint mediaId, uint newFatherFolderId)
		{
			try 
			{
				DSMediaobject mediaObject = db.MediaObjectAt(mediaId);
				string oldPath = db.BuildDirectoryPath("", mediaObject.FatherFolderId);
				string newPath = db.BuildDirectoryPath("", newFatherFolderId);
				//if the 2 directories exist and the media object is not present in the dest directory
				if(DirectoryExistsFTP(oldPath) && DirectoryExistsFTP(newPath) 
					&& !FileExistsFTP(newPath + mediaObject.FullName))
				{
					return MoveDirectoryOrFileFTP(oldPath + mediaObject.FullName, newPath + mediaObject.FullName);
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Downloads a file from an FTP server.
		/// </summary>
		/// <param name="sourcePath">The source path of the file.</param>
		/// <param name="destPath">The destination path of the file.</param>
		/// <param name="overwrite">True if the file should be overwritten false otherwise.</param>
		/// <returns>True if the download operation was successful false otherwise.</returns>
		public bool DownloadMedia(string sourcePath, string destPath, bool overwrite)
		{
			return DownloadFTP(sourcePath, destPath, overwrite);
		}

		/// <summary>
		/// Updates a media object name in a shared FTP folder.
		/// </summary>
		/// <param name="mediaId">The id of the media object to be updated.</param>
		/// <param name="newMediaName">The new media object name.</param>
		/// <returns>True if the update operation was successful false otherwise.</returns>
		public bool UpdateMediaName(uint mediaId, string newMediaName)
		{
			try 
			{
				DSMediaobject mediaObject = db.MediaObjectAt(mediaId);
				string folderPath = db.BuildDirectoryPath("", mediaObject.FatherFolderId);
				// If a file with the new name already exists, nothing is renamed and false is
				// returned.
				if(!FileExistsFTP(folderPath + newMediaName))
				{
					// The result of the rename is returned to the caller.
					return MoveDirectoryOrFileFTP(folderPath + mediaObject.FullName, folderPath + newMediaName);
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Deletes a media object from a shared FTP folder for the base folder.
		/// </summary>
		/// <param name="mediaId">The id of the media object to be deleted.</param>
		/// <returns>True if the delete operation was successful false otherwise.</returns>
		public bool DeleteMedia(uint mediaId)
		{
			try
			{
				//delete the media
				DSMediaobject mediaObject = db.MediaObjectAt(mediaId);
				// RSS, streams and websites have no file on the server, so deleting them counts as
				// success without contacting the server.
				if(mediaObject.Type != DSMediaType.RSS && mediaObject.Type != DSMediaType.Stream && mediaObject.Type != DSMediaType.Website)
				{
					string folderPath = db.BuildDirectoryPath("", mediaObject.FatherFolderId);
					if(FileExistsFTP(folderPath + mediaObject.FullName))
					{
						return DeleteFTPFile(folderPath + mediaObject.FullName);
					}
					else
					{
						// A missing file makes this return false, while the shared-folder storage
						// treats a missing file as deleted.
						return false;
					}
				}
				else
				{
					// some media types, such as RSS, Streams and Websites do not have local files, no deletion is necessary
					return true;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Deletes a media object from a shared FTP folder.
		/// </summary>
		/// <param name="fullPath">The full path of the media object.</param>
		/// <returns>True if the operation was successful false otherwise.</returns>
		public bool DeleteMedia(string fullPath)
		{
			return DeleteFTPFile(fullPath);
		}

		/// <summary>
		/// Checks if a media object exist on a shared FTP folder for the base folder.
		/// </summary>
		/// <param name="mediaId">The id of the media object to be checked.</param>
		/// <param name="fatherFolderId">The father folder id.</param>
		/// <returns>True if the file exists false otherwise.</returns>
		public bool FileExists(uint mediaId, uint fatherFolderId)
		{
			try 
			{
				DSMediaobject mediaObject = db.MediaObjectAt(mediaId);
				string fatherFolder = db.BuildDirectoryPath("", mediaObject.FatherFolderId);
				fatherFolder = fatherFolder.Replace("\\","/");
				return (FileExistsFTP(fatherFolder + mediaObject.FullName));
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Checks if a media object exist on a shared FTP folder.
		/// </summary>
		/// <param name="fullPath">The full path of the media object.</param>
		/// <returns>True if the file exists false otherwise.</returns>
		public bool FileExists(string fullPath)
		{
			fullPath = fullPath.Replace("\\", "/");
			return FileExistsFTP(fullPath);
		}

		/// <summary>
		/// Returns an array of strings of all the project file names in the FTP root folder.
		/// </summary>
		/// <param name="directoryPath">The directory path.</param>
		/// <returns>An array of strings of all the project file names.</returns>
		public string[] GetProjectNames(string directoryPath)
		{
			string[] projectNames = new string[0];
			List<string> names = new List<string>();
			try
			{
				// Only the server root is listed; the directoryPath argument is not used.
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + settings.FTPSettings.Address));
				request.Method = WebRequestMethods.Ftp.ListDirectory;
				request.UseBinary = true;
				request.KeepAlive = false;
				request.Credentials = new NetworkCredential(settings.FTPSettings.User, settings.FTPSettings.Password);
				request.Proxy = proxySettings;
				FtpWebResponse response = (FtpWebResponse)request.GetResponse();
				StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.ASCII);
				while (!reader.EndOfStream)
				{
					string line = reader.ReadLine();
					if (line.EndsWith(".tcpd"))
					{
						// Some servers return entries with a path prefix, so only the text after
						// the last slash is kept, for example "dir/show.tcpd" gives "show.tcpd".
						names.Add(line.Substring(line.LastIndexOf('/') + 1));
					}
				}
				projectNames = names.ToArray();
				response.Close();
			}
			catch (InvalidOperationException)
			{
				if (proxySettings == null)
				{
					proxySettings = WebRequest.DefaultWebProxy;
				}
				else
				{
					proxySettings = null;
				}
				return new string[0];
			}
			catch
			{
				return new string[0];
			}
			return projectNames;
		}

		/// <summary>
		/// Returns the last modification date of a file on the FTP server.
		/// </summary>
		/// <param name="fullPath">The full path to the file.</param>
		/// <returns>The modification date of the file, or the current time if it could not be read.</returns>
		public DateTime CreationDate(string fullPath)
		{
			DateTime date;
			try
			{
				fullPath = fullPath.Replace("\\", "/");
				fullPath = fullPath.Replace("//", "/");
				if (!fullPath.StartsWith("/"))
				{
					fullPath = "/" + fullPath;
				}
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + settings.FTPSettings.Address + fullPath));
				request.Method = WebRequestMethods.Ftp.GetDateTimestamp;
				request.UseBinary = true;
				request.KeepAlive = false;
				request.Credentials = new NetworkCredential(settings.FTPSettings.User, settings.FTPSettings.Password);
				request.Proxy = proxySettings;
				FtpWebResponse response = (FtpWebResponse)request.GetResponse();
				date = response.LastModified;
				response.Close();
			}
			catch (InvalidOperationException)
			{
				if (proxySettings == null)
				{
					proxySettings = WebRequest.DefaultWebProxy;
				}
				else
				{
					proxySettings = null;
				}
				// On failure the current time is returned, so callers get a date that never
				// matches a cached file's time and the file is downloaded again.
				return DateTime.Now;
			}
			catch
			{
				return DateTime.Now;
			}
			return date;
		}

		/// <summary>
		/// Loads project properties from the FTP server, using a local temporary copy when it is up to date.
		/// </summary>
		/// <param name="path">The full path to the project file (found in project.PathOnDisc).</param>
		/// <param name="projectName">The project name.</param>
		/// <returns>The loaded project properties.</returns>
		public ProjectProperties LoadProjectProperties(string path, string projectName)
		{
			ProjectProperties properties = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				string fileName = projectName + ".tcpd";
				if (!Directory.Exists(Program.CommonAppDataPath + "\\temp"))
				{
					Directory.CreateDirectory(Program.CommonAppDataPath + "\\temp");
				}
				string localPath = Program.CommonAppDataPath + "\\temp\\" + fileName;
				bool download = true;
				if (File.Exists(localPath))
				{
					// The cached copy is used only when its creation time exactly equals the
					// server's timestamp; DownloadFTP sets that creation time after each download.
					DateTime remoteDate = CreationDate(fileName);
					FileInfo localFile = new FileInfo(localPath);
					if (localFile != null && remoteDate.CompareTo(localFile.CreationTime) == 0)
					{
						download = false;
					}
				}
				if (download)
				{
					// The download result is not checked; if it fails, the old cached copy, if
					// there is one, is deserialized.
					DownloadMedia(fileName, Program.CommonAppDataPath + "\\temp\\" + fileName, true);
				}
				properties = ProjectProperties.Deserialize(localPath);
				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				// Errors are logged and null is returned, so callers must handle a null result.
				Program.WriteLog(ex.ToString()+"\r\n"+ex.Message+"\r\n"+ex.StackTrace);
			}
			return properties;
		}

		/// <summary>
		/// Tests the given FTP settings, first with the default proxy and then without a proxy, and shows the result.
		/// </summary>
		/// <param name="ftpSettings">The FTP settings to be tested.</param>
		public static void TestSetting(FTPSettings ftpSettings)
		{
			try
			{
				// The first try uses the default proxy and the second uses no proxy; only one
				// message box is shown for the success or final failure.
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + ftpSettings.Address);
				request.Credentials = new NetworkCredential(ftpSettings.User, ftpSettings.Password);
				request.Method = WebRequestMethods.Ftp.ListDirectory;
				request.Proxy = WebRequest.DefaultWebProxy;
				using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
				{
					MessageBox.Show("FTP Settings OK!");
				}
			}
			catch
			{
				try
				{
					FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + ftpSettings.Address);
					request.Credentials = new NetworkCredential(ftpSettings.User, ftpSettings.Password);
					request.Method = WebRequestMethods.Ftp.ListDirectory;
					request.Proxy = null;
					using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
					{
						MessageBox.Show("FTP Settings OK!");
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("FTP Settings not OK: " + ex.Message);
				}
			}
		}

		#endregion

		#region Internal and private methods

		/// <summary>
		/// Checks if a directory exists on the FTP server.
		/// </summary>
		/// <param name="folderpath">The path of the directory.</param>
		/// <returns>True if the directory exists false otherwise.</returns>
		internal bool DirectoryExistsFTP(string folderpath)
		{
			try
			{
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(("ftp://" + settings.FTPSettings.Address + folderpath).Replace("\\", "/"));
				request.Credentials = new NetworkCredential(settings.FTPSettings.User, settings.FTPSettings.Password);
				// Asking for the working directory at the path succeeds only if the server can
				// enter it, and this is used as the existence test.
				request.Method = WebRequestMethods.Ftp.PrintWorkingDirectory;
				request.Proxy = proxySettings;
				request.KeepAlive = false;
				using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
				{
					return true;
				}
			}
			catch (InvalidOperationException)
			{
				if (proxySettings == null)
				{
					proxySettings = WebRequest.DefaultWebProxy;
				}
				else
				{
					proxySettings = null;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Checks if a file exists on the FTP server.
		/// </summary>
		/// <param name="filepath">The path of the file.</param>
		/// <returns>True if the file exists false otherwise.</returns>
		internal bool FileExistsFTP(string filepath)
		{
			try
			{
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(("ftp://" + settings.FTPSettings.Address + filepath).Replace("\\", "/"));
				request.Credentials = new NetworkCredential(settings.FTPSettings.User, settings.FTPSettings.Password);
				// Asking for the timestamp is used as an existence test, because it fails for a
				// missing file.
				request.Method = WebRequestMethods.Ftp.GetDateTimestamp;
				request.Proxy = proxySettings;
				request.KeepAlive = false;
				using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
				{
					return true;
				}
			}
			catch (WebException ex)
			{
				if (ex.Response != null)
				{
					// Only "file unavailable" (550) means missing; any other error code with a
					// response is treated as the file existing.
					if (((FtpWebResponse)ex.Response).StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
					{
						return false;
					}
					return true;
				}
			}
			catch (InvalidOperationException)
			{
				if (proxySettings == null)
				{
					proxySettings = WebRequest.DefaultWebProxy;
				}
				else
				{
					proxySettings = null;
				}
				return false;
			}
			// A WebException without a response, such as a connection failure, ends here and
			// reports that the file does not exist.
			return false;
		}

		/// <summary>
		/// Uploads a file to the FTP server and reports the progress.
		/// </summary>
		/// <param name="sourcePath">The local path of the file.</param>
		/// <param name="destPath">The destination path on the server.</param>
		/// <returns>True if the upload was successful false otherwise.</returns>
		private bool UploadFTP(string sourcePath, string destPath)
		{
			FileInfo fileInfo = new FileInfo(sourcePath);
			destPath = destPath.Replace("\\", "/");
			destPath = destPath.Replace("//", "/");
			if (!destPath.StartsWith("/"))
			{
				destPath = "/" + destPath;
			}
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(("ftp://" + settings.FTPSettings.Address + destPath).Replace("\\", "/")));
			request.Credentials = new NetworkCredential(settings.FTPSettings.User, settings.FTPSettings.Password);
			request.KeepAlive = false;
			request.Method = WebRequestMethods.Ftp.UploadFile;
			request.Proxy = proxySettings;
			request.UseBinary = true;
			// The content length is set up front so the progress percentage below can be worked
			// out against the full file size.
			request.ContentLength = fileInfo.Length;
			long uploadedBytes = 0;
			int bufferSize = 2048;
			byte[] buffer = new byte[bufferSize];
			int bytesRead;
			// The file stream is opened outside the try, so a missing or locked source file throws
			// to the caller instead of returning false.
			FileStream fileStream = fileInfo.OpenRead();
			try
			{
				Stream requestStream = request.GetRequestStream();
				bytesRead = fileStream.Read(buffer, 0, bufferSize);
				while (bytesRead != 0)
				{
					requestStream.Write(buffer, 0, bytesRead);
					uploadedBytes += bytesRead;
					bytesRead = fileStream.Read(buffer, 0, bufferSize);
					if (ProgressUpdated != null)
					{
						// For example, 4096 of 10240 bytes sent reports 40; the value is
						// truncated, not rounded.
						ProgressUpdated((int)((double)uploadedBytes / (double)fileInfo.Length * 100d));
					}
				}
				requestStream.Close();
				fileStream.Close();
				return true;
			}
			catch (InvalidOperationException)
			{
				if (proxySettings == null)
				{
					proxySettings = WebRequest.DefaultWebProxy;
				}
				else
				{
					proxySettings = null;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Deletes a file on the FTP server.
		/// </summary>
		/// <param name="path">The path of the file.</param>
		/// <returns>True if the delete operation was successful false otherwise.</returns>
		private bool DeleteFTPFile(string path)
		{
			try
			{
				path = path.Replace("\\", "/");
				path = path.Replace("//", "/");
				if (!path.StartsWith("/"))
				{
					path = "/" + path;
				}
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + settings.FTPSettings.Address + path));
				request.Credentials = new NetworkCredential(settings.FTPSettings.User, settings.FTPSettings.Password);
				request.KeepAlive = false;
				request.Proxy = proxySettings;
				request.Method = WebRequestMethods.Ftp.DeleteFile;
				FtpWebResponse response = (FtpWebResponse)request.GetResponse();
				Stream responseStream = response.GetResponseStream();
				StreamReader reader = new StreamReader(responseStream);
				reader.ReadToEnd();
				reader.Close();
				responseStream.Close();
				response.Close();
				return true;
			}
			catch (InvalidOperationException)
			{
				if (proxySettings == null)
				{
					proxySettings = WebRequest.DefaultWebProxy;
				}
				else
				{
					proxySettings = null;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Deletes a folder on the FTP server.
		/// </summary>
		/// <param name="path">The path of the folder.</param>
		/// <returns>True if the delete operation was successful false otherwise.</returns>
		private bool DeleteFTPFolder(string path)
		{
			try
			{
				path = path.Replace("\\", "/");
				path = path.Replace("//", "/");
				if (!path.StartsWith("/"))
				{
					path = "/" + path;
				}
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + settings.FTPSettings.Address + path));
				request.Credentials = new NetworkCredential(settings.FTPSettings.User, settings.FTPSettings.Password);
				request.KeepAlive = false;
				request.Proxy = proxySettings;
				request.Method = WebRequestMethods.Ftp.RemoveDirectory;
				FtpWebResponse response = (FtpWebResponse)request.GetResponse();
				Stream responseStream = response.GetResponseStream();
				StreamReader reader = new StreamReader(responseStream);
				reader.ReadToEnd();
				reader.Close();
				responseStream.Close();
				response.Close();
				return true;
			}
			catch (InvalidOperationException)
			{
				if (proxySettings == null)
				{
					proxySettings = WebRequest.DefaultWebProxy;
				}
				else
				{
					proxySettings = null;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Renames or moves a directory or a file on the FTP server.
		/// </summary>
		/// <param name="oldPath">The current path.</param>
		/// <param name="newPath">The new path.</param>
		/// <returns>True if the operation was successful false otherwise.</returns>
		private bool MoveDirectoryOrFileFTP(string oldPath, string newPath)
		{
			try
			{
				oldPath = oldPath.Replace("\\", "/");
				oldPath = oldPath.Replace("//", "/");
				if (!oldPath.StartsWith("/"))
				{
					oldPath = "/" + oldPath;
				}
				// RenameTo is sent as given, so it must be a path the server can resolve, such as
				// one under the root.
				newPath = newPath.Replace("\\", "/");
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + settings.FTPSettings.Address + oldPath));
				request.Method = WebRequestMethods.Ftp.Rename;
				request.RenameTo = newPath;
				request.KeepAlive = false;
				request.Proxy = proxySettings;
				request.UseBinary = true;
				request.Credentials = new NetworkCredential(settings.FTPSettings.User, settings.FTPSettings.Password);
				FtpWebResponse response = (FtpWebResponse)request.GetResponse();
				response.GetResponseStream().Close();
				response.Close();
				return true;
			}
			catch (InvalidOperationException)
			{
				if (proxySettings == null)
				{
					proxySettings = WebRequest.DefaultWebProxy;
				}
				else
				{
					proxySettings = null;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Downloads a file from the FTP server and sets its creation time to the server's modification date.
		/// </summary>
		/// <param name="sourcePath">The path of the file on the server.</param>
		/// <param name="destPath">The local destination path.</param>
		/// <param name="overwrite">True if an existing file should be overwritten false otherwise.</param>
		/// <returns>True if the download was successful false otherwise.</returns>
		private bool DownloadFTP(string sourcePath, string destPath, bool overwrite)
		{
			FileStream fileStream = null;
			FtpWebResponse response = null;
			try
			{
				if (overwrite && File.Exists(destPath))
				{
					File.Delete(destPath);
				}
				// CreateNew throws if the file still exists, so with overwrite false an existing
				// file makes the download return false.
				fileStream = new FileStream(destPath, FileMode.CreateNew);
				sourcePath = sourcePath.Replace("\\", "/");
				sourcePath = sourcePath.Replace("//", "/");
				if (!sourcePath.StartsWith("/"))
				{
					sourcePath = "/" + sourcePath;
				}
				FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(("ftp://" + settings.FTPSettings.Address + sourcePath).Replace("\\", "/")));
				request.Method = WebRequestMethods.Ftp.DownloadFile;
				request.UseBinary = true;
				request.KeepAlive = false;
				request.Proxy = proxySettings;
				request.Credentials = new NetworkCredential(settings.FTPSettings.User, settings.FTPSettings.Password);
				response = (FtpWebResponse)request.GetResponse();
				Stream responseStream = response.GetResponseStream();
				int bufferSize = 2048;
				int bytesRead;
				byte[] buffer = new byte[bufferSize];
				bytesRead = responseStream.Read(buffer, 0, bufferSize);
				while (bytesRead > 0)
				{
					// The UI message loop is pumped between chunks so the form stays responsive
					// during a long download.
					Application.DoEvents();
					fileStream.Write(buffer, 0, bytesRead);
					bytesRead = responseStream.Read(buffer, 0, bufferSize);
				}
				responseStream.Close();
				fileStream.Close();
				response.Close();
				// The local creation time is set to the server's timestamp so
				// LoadProjectProperties can later spot an unchanged file.
				File.SetCreationTimeUtc(destPath, CreationDate(sourcePath));
				return true;
			}
			catch (InvalidOperationException)
			{
				if (proxySettings == null)
				{
					proxySettings = WebRequest.DefaultWebProxy;
				}
				else
				{
					proxySettings = null;
				}
				return false;
			}
			catch
			{
				return false;
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
				if (response != null)
				{
					response.Close();
				}
			}
		}

		#endregion
	}
}
