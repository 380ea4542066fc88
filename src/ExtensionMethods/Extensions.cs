/*
 * Adds ManagedPlay to AudioSource; it plays only while the manager's soundMuted flag is false.
 */
using UnityEngine;

namespace ExtensionMethods {
	public static class Extensions {
		public static void ManagedPlay (this AudioSource source) {
			if (!Singleton<Manager>.Instance.soundMuted) {
				source.Play();
			}
		}
	}
}
