// Stand-in for the MasterAudio plug-in: it plays no sound, and keeps which sound groups play on
// which transform and every group asked to play.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
		public static List<KeyValuePair<Transform, string>> playing = new List<KeyValuePair<Transform, string>>();
		public static List<string> played = new List<string>();

		public static void PlaySound3DAtTransform(string sType, Transform sourceTrans)
		{
			played.Add(sType);
			if (!IsPlaying(sourceTrans, sType))
				playing.Add(new KeyValuePair<Transform, string>(sourceTrans, sType));
		}

		public static void StopSoundGroupOfTransform(Transform trans, string sType)
		{
			playing.Remove(new KeyValuePair<Transform, string>(trans, sType));
		}

		public static bool IsPlaying(Transform trans, string sType)
		{
			return playing.Contains(new KeyValuePair<Transform, string>(trans, sType));
		}
	}
}
