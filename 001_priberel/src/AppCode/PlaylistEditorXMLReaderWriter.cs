/*
 * Saves and loads a list of jukebox playlists as XML by flattening each playlist and its timelines
 * into nested object lists held in a PlaylistEditorXML wrapper, which XmlSerializer writes and
 * reads. WriteXML stores the list in the playlists field, CopyToSource builds the wrapper from it,
 * and the result goes to a temporary file that is then copied over the target. ReadXML fills the
 * xml field and CopyFromSource rebuilds the typed list. Both directions depend on the same fixed
 * positions: a playlist is name, project name, connection index and timelines; a timeline is
 * duration, name and remote index. A ".backup" copy is kept beside the file, and ReadXML falls
 * back to it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

namespace priberel.AppCode
{
  public class PlaylistEditorXMLReaderWriter
  {
    /// <summary>
    /// Wrapper last built or read; the copy helpers read and write it, so each must run right after
    /// the wrapper or the playlists field is set.
    /// </summary>
    private PlaylistEditorXML xml;

    List<Jukebox.WingsPlatinumPlaylist> playlists;

    public bool WriteXML(List<Jukebox.WingsPlatinumPlaylist> playlists, string FileName)
    {
      try
      {
        if (File.Exists(FileName))
        {
          // Keeps the file as it was before this save, so a failed write still leaves a readable
          // copy.
          File.Copy(FileName, FileName + ".backup", true);
        }
        // Creates the target folder so that the first save into a new location works.
        System.IO.Directory.CreateDirectory(System.IO.Directory.GetParent(FileName).FullName);
        this.playlists = playlists;
        CopyToSource();
        // The temporary file is removed first because FileMode.OpenOrCreate does not truncate, so
        // a shorter serialization written over an older, longer file would leave stale bytes at
        // its end.
        try { File.Delete(FileName + "_tmp"); }
        catch { }
        using (System.IO.Stream stream = System.IO.File.Open(FileName + "_tmp", System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write))
        {
          XmlSerializer serializer = new XmlSerializer(typeof(PlaylistEditorXML));
          serializer.Serialize(stream, xml);
        }
        try { File.Delete(FileName); }
        catch { }
        // Failures of the delete and copy are swallowed; success is judged only by whether the
        // target file exists afterwards.
        try { File.Copy(FileName + "_tmp", FileName, true); }
        catch { }
        // After the write, the backup is refreshed so that it holds the newest saved content.
        if (File.Exists(FileName))
        {
          File.Copy(FileName, FileName + ".backup", true);
        }
        return File.Exists(FileName);
      }
      catch (Exception)
      {
        // Any error, such as a folder that cannot be created or a failed serialization, is
        // reported only as false.
        return false;
      }
    }

    public List<Jukebox.WingsPlatinumPlaylist> ReadXML(string FileName)
    {
      
      //Read XML file
      if (File.Exists(FileName))
      {
        try
        {
          playlists = new List<Jukebox.WingsPlatinumPlaylist>();
          using (System.IO.Stream stream = System.IO.File.Open(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
          {
            XmlSerializer serializer = new XmlSerializer(typeof(PlaylistEditorXML));
            xml = (PlaylistEditorXML)serializer.Deserialize(stream);
            CopyFromSource();
          }
          return playlists;
        }
        catch (Exception ex)
        {

          // A damaged main file is overwritten with its backup and the backup is read. The
          // EndsWith check stops the retry from looking for a ".backup.backup" file, so there is
          // at most one retry; if the backup fails too, that nested call shows the error and
          // returns an empty list.
          if (!FileName.EndsWith(".backup"))
          {
            if (File.Exists(FileName + ".backup"))
            {
              File.Copy(FileName + ".backup", FileName, true);
              return ReadXML(FileName + ".backup");
            }
          }
          String message = SharedLibrary.Components.RM.GetString("ERROR_LOADING_PLAYLIST_DATA") + ".\r\n" + ex.Message;
          MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
          Program.WriteLog(message);
        }
      }
      else
      {
        // A missing main file is read from its backup, without restoring the main file.
        if (!FileName.EndsWith(".backup"))
        {
          if (File.Exists(FileName + ".backup"))
          {
            return ReadXML(FileName + ".backup");
          }
        }
      }
      // Returns an empty list rather than null when nothing can be read, including after an error.
      return new List<Jukebox.WingsPlatinumPlaylist>();
    }

    private void CopyFromSource()
    {      
      playlists = ObjectArrayToPlaylists(xml.Playlists);
    }

    private void CopyToSource()
    {
      xml = new PlaylistEditorXML();      
      xml.Playlists = PlaylistsToObjectArray(playlists);
    }

    /// <summary>
    /// Each entry is cast by position, for example ["Evening", "Show", 2, [...]] gives Name
    /// "Evening", ProjectName "Show" and ConnectionIndex 2; a short or mistyped entry throws, and
    /// ReadXML catches it.
    /// </summary>
    private List<Jukebox.WingsPlatinumPlaylist> ObjectArrayToPlaylists(List<Object> array)
    {
      List<Jukebox.WingsPlatinumPlaylist> list = new List<Jukebox.WingsPlatinumPlaylist>();

      for (int i = 0; i < array.Count; i++)
      {
        List<Object> playlist = (List<Object>)array[i];
        Jukebox.WingsPlatinumPlaylist pl = new Jukebox.WingsPlatinumPlaylist();
        pl.Name = (String)playlist[0];
        pl.ProjectName = (String)playlist[1];
        pl.ConnectionIndex = (int)playlist[2];
        pl.Timelines = ObjectArrayToTimelines((List<Object>)playlist[3], pl);
        list.Add(pl);
      }
      return list;
    }

    /// <summary>
    /// ParentPlaylist is not stored in the XML; this back reference to the playlist being built is
    /// restored here.
    /// </summary>
    private List<Jukebox.WingsPlatinumTimeline> ObjectArrayToTimelines(List<Object> array, Jukebox.WingsPlatinumPlaylist parent_playlist)
    {
      List<Jukebox.WingsPlatinumTimeline> list = new List<Jukebox.WingsPlatinumTimeline>();

      for (int i = 0; i < array.Count; i++)
      {
        List<Object> timeline = (List<Object>)array[i];
        Jukebox.WingsPlatinumTimeline eff = new Jukebox.WingsPlatinumTimeline();
        eff.Duration = (Double)timeline[0];
        eff.Name = (String)timeline[1];
        eff.RemoteIndex = (int)timeline[2];
        eff.ParentPlaylist = parent_playlist;
        list.Add(eff);
      }
      return list;
    }

    private List<Object> PlaylistsToObjectArray(List<Jukebox.WingsPlatinumPlaylist> list)
    {
      List<Object> array = new List<Object>();
      foreach (Jukebox.WingsPlatinumPlaylist pl in list)
      {
        array.Add(PlaylistToObjectArray(pl));
      }      
      return array;
    }

    /// <summary>
    /// The order of Add calls must match the indices 0 to 3 that ObjectArrayToPlaylists reads.
    /// </summary>
    private List<Object> PlaylistToObjectArray(Jukebox.WingsPlatinumPlaylist playlist)
    {
      List<Object> array = new List<Object>();
      array.Add(playlist.Name);
      array.Add(playlist.ProjectName);
      array.Add(playlist.ConnectionIndex);            
      array.Add(TimelinesToObjectArray(playlist.Timelines));
      return array;
    }

    private Object TimelinesToObjectArray(List<Jukebox.WingsPlatinumTimeline> timelines)
    {
      List<Object> array = new List<Object>();
      foreach (Jukebox.WingsPlatinumTimeline timeline in timelines)
      {
        array.Add(TimelineToObjectArray(timeline));
      }
      return array;
    }

    /// <summary>
    /// Duration, Name and RemoteIndex go to positions 0, 1 and 2, matching the casts in
    /// ObjectArrayToTimelines.
    /// </summary>
    private Object TimelineToObjectArray(Jukebox.WingsPlatinumTimeline timeline)
    {
      List<Object> array = new List<Object>();
      array.Add(timeline.Duration);
      array.Add(timeline.Name);
      array.Add(timeline.RemoteIndex);      
      return array;
    }
  }
}
