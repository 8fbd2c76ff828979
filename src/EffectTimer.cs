/*
 * Runs coroutines for static callers on one hidden host created on first use; EndAll destroys it,
 * stopping them all.
 */
using UnityEngine;
using System.Collections;

public class EffectTimer : MonoBehaviour {

	static EffectTimer instance = null;

	public static void Do(IEnumerator todo) {
		if (instance == null) {
			instance = new GameObject("EffectTimer").AddComponent<EffectTimer>();
		}
		instance.StartCoroutine( todo );
	}

	public static void EndAll () {
		if (instance != null) {
			Destroy(instance.gameObject);
			instance = null;
		}
	}
}
