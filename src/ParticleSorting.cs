/*
 * Sets the particle renderer's sorting layer ID to 0 and its order to sortingOrder once, at start.
 */
using UnityEngine;

public class ParticleSorting : MonoBehaviour {
	public int sortingOrder  =3;

	void Start () {
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingLayerID = 0;
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingOrder = sortingOrder;
		
	}

	// Update is called once per frame
	void Update () {
		
	}
}
