/*
 * On enable, stops and clears every particle system in the children, then replays them all one
 * frame later from a coroutine.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

	void OnEnable()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		// Clear all systems
		foreach(ParticleSystem system in systems)
		{
			system.Stop(true);
			system.Clear(true);
		}
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame ()
    {
		yield return null;
		// Play all systems back again
		foreach(ParticleSystem system in systems)
			system.Play(true);
	}
}
