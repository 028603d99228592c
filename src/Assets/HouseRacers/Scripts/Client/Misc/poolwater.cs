/*
 * Each frame, including in the editor, this reads the renderer's shared material, returning early
 * if either is missing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class poolwater : MonoBehaviour
{

	void Update ()
	{
		if (!renderer)
			return ;
	
		Material material = renderer.sharedMaterial ;
		if (!material)
			return ;

	}

}
