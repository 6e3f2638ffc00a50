/*
 * Contract for the digital-signage media file store. Folders and media are addressed either by
 * numeric id under a parent folder id or by full path, and every mutating or checking operation
 * reports its outcome as a bool. Implementations also list project names, load project properties
 * and hold a DSBackend through the Database property.
 */
namespace priberel.DigitalSignage
{
    using System;
    using System.IO;
    using priberel.AppCode;
    using priberel.DigitalSignage.Database;
    using SharedLibrary.Code.Properties;

    public interface IFileStorage
    {
        bool CreateFolder(string folderName, uint fatherFolderId);
        DateTime CreationDate(string fullPath);
        bool DeleteFolder(uint folderId);
        bool DeleteMedia(uint mediaId);
        bool DeleteMedia(string fullPath);
        /// <summary>
        /// The overwrite flag decides whether an existing file at destPath may be replaced.
        /// </summary>
        bool DownloadMedia(string sourcePath, string destPath, bool overwrite);
        bool FileExists(uint mediaId, uint fatherFolderId);
        bool FileExists(string fullPath);
        string[] GetProjectNames(string directoryPath);
        bool InsertMedia(FileInfo fileInfo, uint fatherFolderId);
        bool InsertMedia(string sourcePath, string destPath);
        bool MoveFolder(uint folderId, uint newFatherFolderId);
        bool MoveMedia(uint mediaId, uint newFatherFolderId);
        ProjectProperties LoadProjectProperties(string path, string projectName);
        bool UpdateFolderName(uint folderId, string newFolderName);
        bool UpdateMediaName(uint mediaId, string newMediaName);

        DSBackend Database { get; set; }
    }
}
