/*
 * Declares one callback, FoundMaterial, that passes a Material to the implementer.
 */
using UnityEngine;

public interface ShaderLabMaterialFinder
{
	void FoundMaterial(Material material);
}
