using UnityEngine;

/// <summary>
/// Extension helpers that set object layers and restrict lights to a lighting layer.
/// </summary>
public static class GOUtils
{

	/// <summary>
	/// Sets the layer for the object, and all it's children's layers 
	/// </summary>
	/// <param name="toSet"></param>
	/// <param name="newLayer"></param>
	/// <param name="overrideNonDefaultLayer">overrides newLayers which aren't 0 or newLayer</param>
	public static void SetLayer(this GameObject toSet, int newLayer, bool overrideNonDefaultLayer)
	{
		//set layer for self and all children
		SetLayerInChildren(toSet, newLayer, overrideNonDefaultLayer);
		//set light culling for all children
		RestrictLightsToLayer(toSet, newLayer+(int)LightingUtils.LightLayers.Offset);
	}

    /// <summary>
    /// Children take newLayer, but the lights' layer and mask come from objectLayer, so the two can
    /// differ.
    /// </summary>
    public static void SetLayer(this GameObject toSet, int newLayer, int objectLayer, bool overrideNonDefaultLayer)
    {
        //set layer for self and all children
        SetLayerInChildren(toSet, newLayer, overrideNonDefaultLayer);
        //set light culling for all children
        RestrictLightsToLayer(toSet, objectLayer + (int)LightingUtils.LightLayers.Offset);
    }

    private static void SetLayerInChildren(GameObject parent, int newLayer,bool overrideNonDefaultLayer)
	{
		// Without override, a node already on a layer other than 0 or newLayer stops the
		// recursion. Its whole subtree keeps its layers.
		if(parent == null || (!overrideNonDefaultLayer && parent.layer != 0 && parent.layer != newLayer)) { return;}
		
		parent.layer = newLayer;
		var t = parent.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject child = t.GetChild(i).gameObject;
			SetLayerInChildren(child, newLayer, overrideNonDefaultLayer);
		}
	}

	private static void RestrictLightsToLayer(GameObject toRestrict, int lightLayer)
	{
		if(toRestrict == null) { return;}

		// This includes lights on the object itself.
		var lights = toRestrict.GetComponentsInChildren<Light>();
		// One mask is computed and shared by every light found.
		int cullingMask = CalcLightMask(toRestrict, lightLayer);

		foreach (var light in lights)
		{
			light.cullingMask = cullingMask;
			light.gameObject.layer = lightLayer;
		}
	}

	/// <summary>
	/// Starts with all bits set and clears the bit of each player and ReadTheWalls layer except the
	/// given one. With layer == Player1, only Player1's bit survives among the five. A layer
	/// outside the list clears all five.
	/// </summary>
	public static int CalcLightMask(GameObject go, int layer)
	{
        //acá se calcula el mask para la capa de player1 y player 2
        //se elimina capa de players, segun numero, no eliminas las del mismo layer y a su vez aplicas read the wall en todos
        int[] lightLayers = new[] { (int)LightingUtils.LightLayers.Player1, (int)LightingUtils.LightLayers.Player2, (int)LightingUtils.LightLayers.ReadTheWalls, (int)LightingUtils.LightLayers.Player3, (int)LightingUtils.LightLayers.Player4 };
		
		ulong maskCalc = ulong.MaxValue;
		long mask = (long)maskCalc;
		bool othersMask = (System.Array.IndexOf(lightLayers, layer)) == -1;
		foreach (var lightLayer in lightLayers)
		{
			if (layer != lightLayer)
				mask &= ~(1L << (lightLayer & 0x1F & 63));
		}
		// Keeps the low 32 bits, one per Unity layer.
		return (int)mask;
	}
}
