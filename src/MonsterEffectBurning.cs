/*
 * Groups three looping particle systems, fire, smoke and spackle, with their renderers. Awake sets
 * them not to play on awake and to loop. OnSetData activates the object and layers the renderers
 * around a given order. OnPlay starts all three, and OnStop stops them and deactivates the object.
 */
using UnityEngine;

public class MonsterEffectBurning : MonoBehaviour
{
	public ParticleSystem particleFire;
	public ParticleSystem particleSmoke;
	public ParticleSystem particleSpackle;

	[Space (10f)]
	public Renderer renderFire;
	public Renderer renderSmoke;
	public Renderer renderSpackle;

	private void Awake ()
	{
		onSettingParticle ();
	}

	public void OnSetData (int orderInLayer, float localScale)
	{
		gameObject.SetActive (true);
		onSettingLayer (orderInLayer);
	}

	public void OnPlay ()
	{
		particleFire.Play ();
		particleSmoke.Play ();
		particleSpackle.Play ();
	}

	public void OnStop ()
	{
		particleFire.Stop ();
		particleSmoke.Stop ();
		particleSpackle.Stop ();
		gameObject.SetActive (false);
	}

	private void onSettingLayer (int orderInLayer)
	{
		// For example, orderInLayer 10 puts fire and spackle at 12 and smoke at 9, so smoke draws
		// behind that order and the other two in front.
		renderFire.sortingOrder = orderInLayer + 2;
		renderSmoke.sortingOrder = orderInLayer - 1;
		renderSpackle.sortingOrder = orderInLayer + 2;
	}

	private void onSettingParticle ()
	{
		// Lửa
		ParticleSystem.MainModule fireMain = particleFire.main;
		// With play-on-awake off, nothing emits until OnPlay. With looping on, each system runs
		// until OnStop.
		fireMain.playOnAwake = false;
		fireMain.loop = true;
		// Khói
		ParticleSystem.MainModule smokeMain = particleSmoke.main;
		smokeMain.playOnAwake = false;
		smokeMain.loop = true;
		//Tia lửa
		ParticleSystem.MainModule spackleMain = particleSpackle.main;
		spackleMain.playOnAwake = false;
		spackleMain.loop = true;
	}
}
