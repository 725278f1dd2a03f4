/*
 * Estimates the current playback position by adding the time since the last report while playing,
 * clamped to the range from 0 to duration; an elapsed time beyond max(10, duration+2) is ignored.
 */
using System;

namespace App.LiveMonitor
{
	static class PlaybackClock
	{
		internal static double ClampElapsed(double position,DateTime reportedAt,DateTime now,bool playing,double duration)
		{
			double elapsed = (now - reportedAt).TotalSeconds;
			if(playing && elapsed >= 0 && elapsed <= Math.Max(10,duration + 2))
				position += elapsed;
			return Math.Max(0,Math.Min(Math.Max(0,duration),position));
		}
	}
}
