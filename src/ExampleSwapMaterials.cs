/*
 * Cycles the renderer's shared material through the materials array, one slot per changeInterval
 * seconds of game time, wrapping at the end.
 */
using UnityEngine;

public class ExampleSwapMaterials : MonoBehaviour {

	public Material[] materials;
	public float changeInterval = 0.33F;
	public Renderer rend;

	void Start() {
		rend = GetComponent<Renderer>();
		rend.enabled = true;	
	}

	void Update() {
		if(materials.Length == 0) {
			return;
		}
		
		int index = Mathf.FloorToInt(Time.time / changeInterval);
		index = index % materials.Length;
		rend.sharedMaterial = materials[index];
	}
}
