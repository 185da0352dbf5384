// Stands in for Mono.Android's Android.Media (MediaPlayer, SoundPool, Stream, MediaScannerConnection): they keep their state and play nothing.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Media
{
	public enum Stream
	{
		Music = 3,
	}

	public class MediaPlayer : Java.Lang.Object
	{
		string source;
		bool prepared;
		bool playing;
		float leftVolume = 1;
		float rightVolume = 1;

		public MediaPlayer()
		{
		}

		public bool Looping { get; set; }

		public void Reset()
		{
			source = null;
			prepared = false;
			playing = false;
		}

		public void SetDataSource(Java.IO.FileDescriptor fd)
		{
			source = fd.path;
		}

		public void Prepare()
		{
			prepared = source != null;
		}

		public void SetVolume(float leftVolume, float rightVolume)
		{
			this.leftVolume = leftVolume;
			this.rightVolume = rightVolume;
		}

		public void Start()
		{
			playing = prepared;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			prepared = false;
		}

		public void Release()
		{
			Reset();
		}
	}

	public class SoundPool : Java.Lang.Object
	{
		readonly int maxStreams;
		readonly Dictionary<int, string> samples = new Dictionary<int, string>();
		int nextStream;

		public SoundPool(int maxStreams, Stream streamType, int srcQuality)
		{
			this.maxStreams = maxStreams;
		}

		/// <summary>Whether AutoPause (the app in the background) holds the streams.</summary>
		internal bool AutoPaused { get; private set; }

		/// <summary>The sample is ready at once; its id (from 1) is returned.</summary>
		public int Load(string path, int priority)
		{
			lock (samples)
			{
				int id = samples.Count + 1;
				samples[id] = path;
				return id;
			}
		}

		/// <summary>A stream id (non-zero) for a loaded sample, 0 otherwise.</summary>
		public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate)
		{
			lock (samples)
			{
				return samples.ContainsKey(soundID) ? ++nextStream : 0;
			}
		}

		public void AutoPause()
		{
			AutoPaused = true;
		}

		public void AutoResume()
		{
			AutoPaused = false;
		}

		public void Release()
		{
			lock (samples)
			{
				samples.Clear();
			}
		}
	}

	public static class MediaScannerConnection
	{
		public interface IOnScanCompletedListener : Android.Runtime.IJavaObject
		{
		}

		public static void ScanFile(Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
		{
		}
	}
}
