/*
 * Turns a particle effect on and off as a unit. Start gathers the ParticleSystem and
 * ParticleEmitter components that AssetObject.FindComponentsAll returns for this object, silences
 * them and hides the object. Play shows the object and starts every gathered effect, and Stop
 * reverses both. Play and Stop rely on the lists that Start fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleBroken : MonoBehaviour
{
	private List<ParticleSystem> particleSystemList;
	private List<ParticleEmitter> particleEmitterList;

	void Start()
	{
		particleSystemList = AssetObject.FindComponentsAll<ParticleSystem>(gameObject);
		particleEmitterList = AssetObject.FindComponentsAll<ParticleEmitter>(gameObject);

		foreach (ParticleSystem listObject in particleSystemList)
		{
			listObject.Stop();
		}

		foreach (ParticleEmitter listObject in particleEmitterList)
		{
			listObject.emit = false;
		}

		// The object is deactivated only after its emitters are stopped, so the effect starts
		// hidden and silent until Play is called.
		gameObject.SetActive(false);
	}

	public void Play()
	{
		gameObject.SetActive(true);

		foreach (ParticleSystem listObject in particleSystemList)
		{
			listObject.Play();
		}
		
		foreach (ParticleEmitter listObject in particleEmitterList)
		{
			listObject.emit = true;
		}
	}

	public void Stop()
	{
		foreach (ParticleSystem listObject in particleSystemList)
		{
			listObject.Stop();
		}
		
		foreach (ParticleEmitter listObject in particleEmitterList)
		{
			listObject.emit = false;
		}

		gameObject.SetActive(false);
	}
}
