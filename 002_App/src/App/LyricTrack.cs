/*
 * Holds fetched lyrics and finds the line to show at a playback time.
 */
using Localization;

namespace App
{
	public class LyricTrack
	{
		public int SyncVersion;
		public bool Timed;
		/// <summary>
		/// A binary search for the last line whose Time is at or below seconds, which needs Lines
		/// sorted by time. With times 0, 5 and 9, asking for 6 s gives 1. A time before the first
		/// line gives -1, and untimed tracks give 0.
		/// </summary>
		public int LineIndexAt( double seconds)
		{
			if(!Timed)
				return 0;

			int low = 0,high = Lines.Count - 1,found = -1;
			while(low <= high)
			{
				int mid = (low + high)>>1;
				if (Lines[mid].Time <= seconds )
				{
					found = mid;
					low = mid + 1;
				}
				else
					high = mid - 1;
			}
			return found;
		}
		public string Key = StringTable.CachedString3(),Status = StringTable.CachedString585(),Diagnostic = StringTable.CachedString3();
		public System.Collections.Generic.List<LyricLine> Lines = new System.Collections.Generic.List<LyricLine>();
	}
	public class LyricLine
	{
		public double Time;
		public string Text;
	}
}
