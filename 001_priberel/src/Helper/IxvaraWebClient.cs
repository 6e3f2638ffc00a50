/*
 * Downloads a URI on a background thread and passes the bytes to a delegate through
 * Program.CurrentScreen.BeginInvoke. DownloadDataAsync stores the URI, user state and alternate
 * text in fields, and the thread running DownloadData reads them. IsBusy and Thread decide whether
 * a new download may start. CancelRequest and Dispose abort the thread.
 */
using System;
using System.Threading;
using System.IO;
using System.Net;
using SharedLibrary.Components;
using MySql.Data.MySqlClient;

namespace priberel.Helper
{
	public class IxvaraWebClient : IDisposable
	{
		public WebProxy Proxy;
		public bool IsBusy;
		public Delegate DownloadCompletedCallback;
		public Thread Thread;
		public ICredentials Credentials = CredentialCache.DefaultCredentials;

		private bool disposed;
		private object userState;
		private Uri uri;
		private string alternateText;
		private int downloadFailedCounter;

		// ******************************************************
		public IxvaraWebClient ()
		{
			Proxy = null;
			IsBusy = false;
			DownloadCompletedCallback = null;
			alternateText = RM.GetString ("ERROR");
		}
		~IxvaraWebClient ()
		{
			Dispose (false);
		}

		// ******************************************************
		public void CancelRequest ()
		{
			try { Thread.Abort (); } catch (Exception) {}
			Thread = null;
		}

		// ******************************************************
		public void DownloadDataAsync (Uri uri, object userState, string alternate_text)
		{
			// A call made while busy, or while Thread is still set, is dropped rather than queued.
			// Thread is not cleared when a download ends, so later calls start nothing until
			// CancelRequest or Dispose resets it.
			if (Thread == null && !IsBusy) {
				IsBusy = true;
				alternateText = alternate_text;
				this.userState = userState;
				this.uri = uri;
				Thread = new Thread (new ThreadStart (DownloadData));
				Thread.Priority = ThreadPriority.BelowNormal;
				Thread.Start ();
			}
		}

		public void DownloadData ()
		{
			try {
				WebRequest request = WebRequest.Create (uri);
				request.Credentials = Credentials;
				if (Proxy != null)
					request.Proxy = Proxy;

				using (WebResponse wr = request.GetResponse ()) {
					// With no callback set, the response is opened but its body is never read.
					if (DownloadCompletedCallback != null) {
						using (Stream st = wr.GetResponseStream ()) {
							byte [] buffer = new Byte [1024];
							MemoryStream bst = new MemoryStream ();
							int readed = 0;
							while ((readed = st.Read (buffer, 0, buffer.Length)) > 0) bst.Write (buffer, 0, readed);
							downloadFailedCounter = 0;
							// The arguments follow the delegate's order: false for success, the
							// state, the whole body as an array, then the alternate text.
							Program.CurrentScreen.BeginInvoke (DownloadCompletedCallback, new object [] {false, userState, bst.ToArray (), alternateText});
							buffer = null;
							bst.Close (); bst = null;
						}
					}
				}
			}
			catch (Exception) {
				downloadFailedCounter ++;
				// On failure the flag is true and the data is null.
				if (DownloadCompletedCallback != null && Program.CurrentScreen != null)
					Program.CurrentScreen.BeginInvoke (DownloadCompletedCallback, new object [] {true, userState, null, alternateText});
			}
			// This runs after success or failure, so IsBusy is false again.
			userState = null;
			IsBusy = false;
		}

		// **************************************************************************************
		#region IDisposable Members

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			if (!this.disposed) {
				userState = null;
				DownloadCompletedCallback = null;
				Proxy = null;
				try { Thread.Abort (); } catch (Exception) {}
				Thread = null;
				uri = null;
			}
			// Because disposed is set here, a second Dispose call skips the cleanup.
			disposed = true;
		}

		#endregion
	}
}
