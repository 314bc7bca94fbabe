/*
 * Each frame this checks the child ParticleSystems and destroys its own GameObject once none is
 * alive. Any ParticleAnimator anywhere beneath it keeps the object alive indefinitely.
 */
using UnityEngine;

public class EffectDestroyScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool bIsChildAlive = false;
	        foreach( ParticleSystem pChild in gameObject.GetComponentsInChildren<ParticleSystem>() ) {
			if( pChild && pChild.IsAlive() ) {
				bIsChildAlive = true;
			}
	        }
		if( !bIsChildAlive ) {
			ParticleAnimator pChild_anim = gameObject.GetComponentInChildren<ParticleAnimator>();
			if( pChild_anim == null ) {
				Destroy(gameObject);
			}
		}
	}
}
