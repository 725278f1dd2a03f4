/*
 * Keeps a most-recent-first history of up to 20 clipboard snapshots and can put a stored snapshot
 * back on the clipboard. Once Attach registers a window as a clipboard format listener, each
 * StartPolling call restarts a 60 ms timer. Each tick reads the clipboard once through
 * ReadClipboard and files the result through AddEntry, which removes duplicates by content hash. A
 * process-wide deadline set by SuppressFor blocks both starting and running a poll, so the
 * program's own clipboard writes can be kept out of the history. Items own a GDI+ thumbnail, so
 * the monitor disposes every item it evicts, replaces or clears.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Localization;

namespace App.LiveMonitor
{
	/// <summary>
	/// One captured clipboard snapshot, which ReadClipboard fills as one of three kinds: a file
	/// list in Files, text in Text with optional Html and Rtf, or an image as PNG bytes plus a
	/// 32x32 Thumbnail.
	/// </summary>
	public sealed class ClipboardItem : IDisposable
	{
		public string Kind;
		/// <summary>
		/// Set by AddEntry to the kind plus a SHA-256 hash of the content; equal keys mark a
		/// duplicate entry.
		/// </summary>
		public string Key;
		public string Text = StringTable.CachedString3(),Html = StringTable.CachedString3(),Rtf = StringTable.CachedString3();
		public string[] Files;
		public byte[] Png;
		public DateTime Copied = DateTime.Now;
		public System.Drawing.Bitmap Thumbnail;
		/// <summary>
		/// Single-line display text: the image kind gets a fixed label, a file list shows only file
		/// names, and text has CR, LF and tab turned into spaces.
		/// </summary>
		public string Label { get { return Kind==StringTable.CachedString602()? StringTable.CachedString604() : Kind==StringTable.CachedString167()? string.Join(StringTable.CachedString603(),Files.Select(Path.GetFileName)) : Text.Replace('\r',' ').Replace('\n',' ').Replace('\t',' '); } }
		public void Dispose() { if(Thumbnail != null){Thumbnail.Dispose();Thumbnail = null;} }
	}
	public sealed class ClipboardMonitor : IDisposable
	{
		readonly List<ClipboardItem> entries = new List<ClipboardItem>();
		/// <summary>
		/// Static, so a SuppressFor call affects every monitor instance; it is read and written
		/// through Interlocked because a 64-bit field is not read atomically in a 32-bit process.
		/// </summary>
		static long suppressUntilTicks;
		IntPtr windowHandle;
		/// <summary>
		/// A WinForms timer, so its ticks arrive through the message loop of the thread that
		/// created the monitor.
		/// </summary>
		readonly Timer pollTimer = new Timer{Interval = 60};
		/// <summary>
		/// Counts consecutive failed clipboard reads in the current poll; StartPolling resets it.
		/// </summary>
		int retryCount;
		bool disposed;
		[DllImport("user32.dll", SetLastError = true)]
		static extern bool AddClipboardFormatListener(IntPtr hwnd);
		[DllImport("user32.dll")]
		static extern bool RemoveClipboardFormatListener(IntPtr hwnd);
		static bool Suppressed { get { return DateTime.UtcNow.Ticks < System.Threading.Interlocked.Read(ref suppressUntilTicks); } }
		public bool Attached { get { return windowHandle != IntPtr.Zero; } }
		public IList<ClipboardItem> Entries { get { return entries.AsReadOnly(); } }
		public ClipboardMonitor() { pollTimer.Tick += OnPollTick; }
		/// <summary>
		/// Only the first successfully registered handle is kept; later calls, and calls made after
		/// Dispose, do nothing.
		/// </summary>
		public void Attach(IntPtr handle) { if(!disposed && windowHandle == IntPtr.Zero && AddClipboardFormatListener(handle)) windowHandle = handle; }
		public static void SuppressFor(int milliseconds) { System.Threading.Interlocked.Exchange(ref suppressUntilTicks,DateTime.UtcNow.AddMilliseconds(milliseconds).Ticks); }
		/// <summary>
		/// Stop followed by Start restarts the countdown, so a burst of calls produces one read, 60
		/// ms after the last call.
		/// </summary>
		public void StartPolling()
		{
			if(!disposed && !Suppressed && windowHandle != IntPtr.Zero)
			{
				retryCount = 0;
				pollTimer.Stop();
				pollTimer.Start();
			}
		}
		/// <summary>
		/// Returns true when the first marker format is present at all, or when the second marker
		/// format holds zero. That zero may arrive as an int, a byte array or a MemoryStream whose
		/// first four bytes BitConverter reads as Int32. Any other value, including one shorter
		/// than four bytes, counts as not excluded.
		/// </summary>
		public static bool IsExcludedFromHistory(IDataObject data)
		{
			if(data.GetDataPresent(StringTable.CachedString145(),false))
				return true;
			if(!data.GetDataPresent(StringTable.CachedString146(),false))
				return false;
			object value = data.GetData(StringTable.CachedString146(),false);
			if(value is int)
				return (int)value == 0;
			byte[] bytes = value as byte[];
			if(bytes != null && bytes.Length >= 4)
				return BitConverter.ToInt32(bytes,0) == 0;
			MemoryStream stream = value as MemoryStream;
			if(stream == null)
				return false;
			bytes = stream.ToArray();
			return bytes.Length >= 4 && BitConverter.ToInt32(bytes,0) == 0;
		}
		/// <summary>
		/// Checks formats in priority order: file drop, then Unicode text, then bitmap. Returns
		/// null for excluded data or data over the size limits. Passing disposeImage hands
		/// ownership of the bitmap taken from the data object to this method.
		/// </summary>
		public static ClipboardItem ReadClipboard(IDataObject data,bool disposeImage = false)
		{
			if(data == null || IsExcludedFromHistory(data))
				return null;
			if(data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] files = data.GetData(DataFormats.FileDrop) as string[];
				// Lists of more than 200 files are dropped; the array is copied so the item does
				// not share it with the data object.
				return files == null || files.Length == 0 || files.Length > 200 ? null : new ClipboardItem{Kind = StringTable.CachedString167(),Files = files.ToArray()};
			}
			if(data.GetDataPresent(DataFormats.UnicodeText))
			{
				string text = data.GetData(DataFormats.UnicodeText) as string;
				// Text over 1,000,000 characters skips the whole item, while HTML or RTF over the
				// same limit is only left out.
				if(string.IsNullOrEmpty(text) || text.Length > 1000000)
					return null;
				ClipboardItem item = new ClipboardItem{Kind = StringTable.CachedString605(),Text = text};
				foreach(string format in new[]{DataFormats.Html,DataFormats.Rtf})
				{
					if(!data.GetDataPresent(format))
						continue;
					string formatted = data.GetData(format) as string;
					if(formatted != null && formatted.Length <= 1000000)
					{
						if(format == DataFormats.Html)
							item.Html = formatted;
						else
							item.Rtf = formatted;
					}
				}
				return item;
			}
			if(!data.GetDataPresent(DataFormats.Bitmap))
				return null;
			Image image = data.GetData(DataFormats.Bitmap) as Image;
			try
			{
				// 16,777,216 pixels equals 4096 x 4096; the long cast keeps the product from
				// overflowing int.
				if(image == null || image.Width <= 0 || image.Height <= 0 || ((long)image.Width * image.Height > 16777216L))
					return null;
				using(MemoryStream png = new MemoryStream())
				{
					image.Save(png,ImageFormat.Png);
					// An image whose encoded PNG exceeds 8 MiB is dropped.
					if(png.Length > 8388608)
						return null;
					ClipboardItem item = new ClipboardItem{Kind = StringTable.CachedString602(),Png = png.ToArray(),Thumbnail = new Bitmap(32,32)};
					using(Graphics graphics = Graphics.FromImage(item.Thumbnail))
					{
						graphics.Clear(Color.Transparent);
						// Fits the image inside 32x32, keeping its aspect ratio, and centres it: a
						// 200x100 image gets scale 0.16 and is drawn 32x16 at y offset 8.
						float scale = Math.Min(32f/image.Width,32f/image.Height);
						graphics.DrawImage(image,(32-image.Width*scale)/2,(32-image.Height*scale)/2,image.Width*scale,image.Height*scale);
					}
					return item;
				}
			}
			finally
			{
				if(disposeImage && image != null)
					image.Dispose();
			}
		}
		/// <summary>
		/// Hashes the kind-specific content, moves a duplicate to the front instead of adding it
		/// twice, and trims the list to 20 by disposing the oldest item. Returns false, and
		/// disposes the item, when an image item has no PNG bytes.
		/// </summary>
		public bool AddEntry(ClipboardItem item)
		{
			if(disposed || item == null)
				return false;
			byte[] content = item.Kind == StringTable.CachedString602() ? item.Png : Encoding.UTF8.GetBytes(item.Kind == StringTable.CachedString167() ? string.Join(StringTable.CachedString452(),item.Files) : item.Text + StringTable.CachedString606() + item.Html + StringTable.CachedString606() + item.Rtf);
			if(content == null)
			{
				item.Dispose();
				return false;
			}
			using(SHA256 sha = SHA256.Create())
				item.Key = item.Kind + StringTable.CachedString338() + Convert.ToBase64String(sha.ComputeHash(content));
			ClipboardItem existing = entries.FirstOrDefault(delegate(ClipboardItem entry){
					return entry.Key == item.Key;
				});
			if(existing != null)
			{
				// The older copy with the same content is disposed, and the new item takes the top
				// place.
				entries.Remove(existing);
				existing.Dispose();
			}
			entries.Insert(0,item);
			while(entries.Count > 20)
			{
				entries[entries.Count - 1].Dispose();
				entries.RemoveAt(entries.Count - 1);
			}
			return true;
		}
		void PollClipboard()
		{
			if(disposed || Suppressed)
			{
				pollTimer.Stop();
				return;
			}
			try
			{
				pollTimer.Stop();
				// True here because the bitmap from this data object has no other owner, so
				// ReadClipboard disposes it.
				ClipboardItem item = ReadClipboard(Clipboard.GetDataObject(),true);
				this.AddEntry(item);
			}
			catch(ExternalException)
			{
				// A failed clipboard access is retried by restarting the timer, up to five times,
				// which gives at most six reads spaced 60 ms apart.
				if(++retryCount < 6)
					pollTimer.Start();
			}
			catch
			{
				// Any other failure ends this poll with no retry.
				pollTimer.Stop();
			}
		}
		/// <summary>
		/// Image items are decoded from PNG and copied into a new Bitmap, because an Image made by
		/// Image.FromStream needs its stream to stay open.
		/// </summary>
		public static DataObject ToDataObject(ClipboardItem item)
		{
			DataObject data = new DataObject();
			if(item.Kind == StringTable.CachedString605())
			{
				data.SetData(DataFormats.UnicodeText,item.Text);
				if(item.Html.Length > 0)
					data.SetData(DataFormats.Html,item.Html);
				if(item.Rtf.Length > 0)
					data.SetData(DataFormats.Rtf,item.Rtf);
			}
			else if(item.Kind == StringTable.CachedString167())
			{
				StringCollection files = new StringCollection();
				files.AddRange(item.Files);
				data.SetFileDropList(files);
			}
			else if(item.Kind == StringTable.CachedString602())
				using(MemoryStream stream = new MemoryStream(item.Png))
				using(Image image = Image.FromStream(stream))
					data.SetImage(new Bitmap(image));
			return data;
		}
		public static bool TrySetClipboard(ClipboardItem item)
		{
			try
			{
				DataObject data = ToDataObject(item);
				try
				{
					// Copy is true so the data stays on the clipboard after the program exits; the
					// call retries twice, 25 ms apart.
					Clipboard.SetDataObject(data,true,2,25);
					return true;
				}
				finally
				{
					// After copying, the Bitmap made by ToDataObject is disposed here, including
					// when setting the clipboard failed.
					if(item.Kind == StringTable.CachedString602())
					{
						Image image = data.GetData(DataFormats.Bitmap) as Image;
						if(image != null)
							image.Dispose();
					}
				}
			}
			catch
			{
				// Any failure, including one inside ToDataObject, is reported as false.
				return false;
			}
		}
		public void ClearEntries()
		{
			foreach(ClipboardItem item in entries)
				item.Dispose();
			entries.Clear();
		}
		/// <summary>
		/// Disposes the timer first so no tick can run, then removes the listener, then disposes
		/// every entry's thumbnail; repeat calls return at once.
		/// </summary>
		public void Dispose()
		{
			if(disposed)
				return;
			disposed = true;
			pollTimer.Dispose();
			if(windowHandle != IntPtr.Zero)
				RemoveClipboardFormatListener(windowHandle);
			windowHandle = IntPtr.Zero;
			this.ClearEntries();
		}
		void OnPollTick(object sender,EventArgs e) { this.PollClipboard(); }
	}
}
