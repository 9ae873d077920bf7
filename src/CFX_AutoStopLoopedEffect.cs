/*
 * Counts down effectDuration from each enable, then once stops the particle system with its
 * children and disables any CFX_Demo_Translate on this object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{

	public float effectDuration = 2.5f;
	private float d;
	void OnEnable()
	{
		d = effectDuration;
	}
	void Update()
	{
		if (d > 0){
			d -= Time.deltaTime;
			if (d <= 0){
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate c = gameObject.GetComponent<CFX_Demo_Translate>();
				if (c != null){
					c.enabled = false;
				}
			}
		}
	}
}
