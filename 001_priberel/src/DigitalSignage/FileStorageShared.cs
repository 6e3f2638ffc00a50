using System;
using System.IO;
using SharedLibrary.Code.Properties;
using priberel.DigitalSignage.Database;

namespace priberel.DigitalSignage
{
	/// <summary>
	/// This class implements the IFileStorage interface. It performs CRUD actions in a shared network folder for the base folder.
	/// </summary>
	public class FileStorageShared : IFileStorage
	{
		#region Fields

		private DSBackend db; 

		#endregion

		#region Properties

		/// <summary>
		/// Sets/gets the database
		/// </summary>
		public DSBackend Database 
		{
			set { db = value; }
			get { return db; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Creates a folder 
		/// </summary>
		/// <param name="folderName">The name of the folder.</param>
		/// <param name="fatherFolderId">The id of the father folder.</param>
		/// <returns>True if the folder was created, false if it already exists. Other failures are
		/// raised.</returns>
		public bool CreateFolder(string folderName, uint fatherFolderId)
		{
			// The backend builds paths for the shared folder separately from the FTP paths,
			// and the folder name is appended straight to the father's path.
			string fathersPath = db.BuildDirectoryPathSharedFolder("", fatherFolderId);
				//Error :The directory specified cannot be created if it already exists.
			if(Directory.Exists(fathersPath + folderName))
			{
					// There is no need to throw an exception here as the folder already exists
				return false;
			}
			Directory.CreateDirectory(fathersPath + folderName);
			return true;
		}

		/// <summary>
		/// Moves a folder on a shared network folder for the base folder.
		/// </summary>
		/// <param name="folderId">The id of the folder to be moved</param>
		/// <param name="newFatherFolderId">The new father folder id.</param>
		/// <returns>True if the move operation was successful false otherwise.</returns>
		public bool MoveFolder(uint folderId, uint newFatherFolderId)
		{
			try 
			{
				string oldPath = db.BuildDirectoryPathSharedFolder("", folderId);
				string newPath = db.BuildDirectoryPathSharedFolder("", newFatherFolderId);
				string newFolderPath = newPath + db.FolderAt(folderId).FolderName;
				// The move is refused if a folder with the same name already exists under the new
				// father, because Directory.Move cannot merge into it.
				if(Directory.Exists(oldPath) && Directory.Exists(newPath) 
					&& !Directory.Exists(newFolderPath))
				{
					Directory.Move(oldPath, newFolderPath);
					return true;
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
		/// Updates a folder name on a shared network folder for the base folder.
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
					string path = db.BuildDirectoryPathSharedFolder("", folderToBeUpdated.FatherFolderId);
					//build the new path
					if(!Directory.Exists(path + newFolderName))
					{
						Directory.Move(path + folderToBeUpdated.FolderName, path + newFolderName);
						return true;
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
		/// Deletes a folder from a shared network folder for the base folder.
		/// </summary>
		/// <param name="folderId">The id of the folder to be deleted.</param>
		/// <returns>True if the delete operation was successful false otherwise.</returns>
		public bool DeleteFolder(uint folderId)
		{
			try
			{
				//delete the folder
				string path = db.BuildDirectoryPathSharedFolder("", folderId);
				if(Directory.Exists(path))
				{
					// Deletes the folder recursively with all of its contents.
					Directory.Delete(path, true);
					return true;
				}
				else
				{
					// A folder that is already missing counts as deleted.
					return true;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Inserts a media object into a shared network folder.
		/// </summary>
		/// <param name="fileInfo">The path of the media object (temp source or final dest).</param>
		/// <param name="fatherFolderId">The father folder id.</param>
		/// <returns>True if the insert operation was successful false otherwise.</returns>
		public bool InsertMedia(FileInfo fileInfo, uint fatherFolderId)
		{
			//get the folder with id fatherFolderId
			string folderPath = db.BuildDirectoryPathSharedFolder("", fatherFolderId);
			if(Directory.Exists(folderPath))
			{
				try 
				{
					// Without the overwrite flag, an existing file of the same name makes the copy
					// fail and return false.
					File.Copy(fileInfo.FullName, folderPath + fileInfo.Name);
				}
				catch
				{
					return false;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Inserts a media object into a shared network folder.
		/// </summary>
		/// <param name="sourcePath">The source path of the media object.</param>
		/// <param name="destPath">The destination path of the media object.</param>
		/// <returns>True if the insert operation was successful false otherwise.</returns>
		public bool InsertMedia(string sourcePath, string destPath)
		{
			try 
			{
				// This overload overwrites an existing file at the destination.
				File.Copy(sourcePath, destPath, true);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Moves a media object in a shared network folder for the base folder.
		/// </summary>
		/// <param name="mediaId">The id of the media object to be moved.</param>
		/// <param name="newFatherFolderId">The id of the new father folder.</param>
		/// <returns>True if the move operation was successful false otherwise.</returns>
		public bool MoveMedia(uint mediaId, uint newFatherFolderId)
		{
			try 
			{
				DSMediaobject mediaObject = db.MediaObjectAt(mediaId);
				string oldPath = db.BuildDirectoryPathSharedFolder("", mediaObject.FatherFolderId);
				string newPath = db.BuildDirectoryPathSharedFolder("", newFatherFolderId);

				//if the 2 directories exist and the media object is not present in the dest directory
				if(Directory.Exists(oldPath) && Directory.Exists(newPath) 
					&& !File.Exists(newPath + mediaObject.FullName))
				{
					File.Move(oldPath + mediaObject.FullName, newPath + mediaObject.FullName);
					return true;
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
		/// Downloads a file from an shared network folder.
		/// </summary>
		/// <param name="sourcePath">The source path of the file.</param>
		/// <param name="destPath">The destination path of the file.</param>
		/// <param name="overwrite">True if the file should be overwritten false otherwise.</param>
		/// <returns>True if the download operation was successful false otherwise.</returns>
		public bool DownloadMedia(string sourcePath, string destPath, bool overwrite)
		{
			try 
			{
				File.Copy(sourcePath, destPath, overwrite);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Updates a media object name in a shared network folder.
		/// </summary>
		/// <param name="mediaId">The id of the media object to be updated.</param>
		/// <param name="newMediaName">The new media object name.</param>
		/// <returns>True if the update operation was successful false otherwise.</returns>
		public bool UpdateMediaName(uint mediaId, string newMediaName)
		{
			try 
			{
				DSMediaobject mediaObject = db.MediaObjectAt(mediaId);
				string folderPath = db.BuildDirectoryPathSharedFolder("", mediaObject.FatherFolderId);
				if(!File.Exists(folderPath + newMediaName))
				{
					// If the new name already exists, nothing is renamed and false is
					// returned.
					File.Move(folderPath + mediaObject.FullName, folderPath + newMediaName);
					return true;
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
		/// Deletes a media object from a shared network folder for the base folder.
		/// </summary>
		/// <param name="mediaId">The id of the media object to be deleted.</param>
		/// <returns>True if the delete operation was successful false otherwise.</returns>
		public bool DeleteMedia(uint mediaId)
		{
			try
			{
				//delete the media
				DSMediaobject mediaObject = db.MediaObjectAt(mediaId);
				// This list also skips Live and Text types, which the FTP storage does try to
				// delete.
				if(mediaObject.Type != DSMediaType.RSS && mediaObject.Type != DSMediaType.Stream && mediaObject.Type != DSMediaType.Website  && mediaObject.Type != DSMediaType.Live
					&& mediaObject.Type != DSMediaType.Text)
				{
					string folderPath = db.BuildDirectoryPathSharedFolder("", mediaObject.FatherFolderId);
					if(File.Exists(folderPath + mediaObject.FullName))
					{
						File.Delete(folderPath + mediaObject.FullName);
					}
					// A missing file counts as deleted.
					return true;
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
		/// Deletes a media object from a shared network folder.
		/// </summary>
		/// <param name="fullPath">The full path of the media object.</param>
		/// <returns>True if the deleted operation was successful false otherwise.</returns>
		public bool DeleteMedia(string fullPath)
		{
			if(File.Exists(fullPath))
			{
				try
				{
					File.Delete(fullPath);
				}
				catch
				{
					return false;
				}
				return true;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Checks if a media object exist on a shared network folder for the base folder.
		/// </summary>
		/// <param name="mediaId">The id of the media object to be checked.</param>
		/// <param name="fatherFolderId">The father folder id.</param>
		/// <returns>True if the file exists false otherwise.</returns>
		public bool FileExists(uint mediaId, uint fatherFolderId)
		{
			try 
			{
				DSMediaobject mediaObject = db.MediaObjectAt(mediaId);
				string fatherFolder = db.BuildDirectoryPathSharedFolder("", mediaObject.FatherFolderId);
				return File.Exists(fatherFolder + mediaObject.FullName);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Checks if a media object exist on a shared network folder.
		/// </summary>
		/// <param name="fullPath">The full path of the media object.</param>
		/// <returns>True if the file exists false otherwise.</returns>
		public bool FileExists(string fullPath)
		{
			return File.Exists(fullPath);
		}

		/// <summary>
		/// Returns an array of strings of all the project file names in a given directory.
		/// </summary>
		/// <param name="directoryPath">The directory path.</param>
		/// <returns>An array of strings of all the project file names in a given directory.</returns>
		public string[] GetProjectNames(string directoryPath)
		{
			// Returns full paths, while the FTP storage returns file names only.
			return Directory.GetFiles(directoryPath, "*.tcpd", SearchOption.TopDirectoryOnly);
		}

		/// <summary>
		/// Returns the creation date of a sharde network resource.
		/// </summary>
		/// <param name="fullPath">The full path to the file.</param>
		/// <returns>The creation date of a sharde network resource.</returns>
		public DateTime CreationDate(string fullPath)
		{
			FileInfo file = new FileInfo(fullPath);
			// The last write time is returned, despite the method name.
			return file.LastWriteTime;
		}

		/// <summary>
		/// Loads project properties from a shared network folder
		/// </summary>
		/// <param name="path">The full path to the project file (found in project.PathOnDisc).</param>
		/// <param name="projectName">The project name.</param>
		/// <returns>The loaded project properties.</returns>
		public ProjectProperties LoadProjectProperties(string path, string projectName)
		{
			ProjectProperties properties = null;
			try 
			{
				// The path parameter is used here as the folder, and the file name is built from
				// the project name.
				properties = ProjectProperties.Deserialize(path + "\\" + projectName + ".tcpd");
			}
			catch (Exception ex)
			{
				Program.WriteLog(ex.ToString()+"\r\n"+ex.Message+"\r\n"+ex.StackTrace);
			}
			return properties;
		}

		#endregion
	}
}
