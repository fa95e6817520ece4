/*
 * Parses comma-separated numbers into Unity colours and vectors. It also applies a '^'-separated
 * paint configuration to a car material, chosen by the material's shader name.
 * DeserializeCarPaintSetting splits the config into fields, sends each vector field to
 * StringToVector4 and the glass colour to StringToColor, and parses single floats directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
	public static Color StringToColor(string colorString)
	{
		// Empty or malformed input returns opaque black instead of throwing. A part that is not a
		// number still throws from Convert.ToSingle.
		Color result = Color.black;
		if (string.IsNullOrEmpty(colorString))
		{
			return result;
		}
		// Exactly four parts are required: "1,0.5,0,1" gives r=1, g=0.5, b=0, a=1, while "1,0.5,0"
		// returns black.
		string[] array = colorString.Split(',');
		if (array == null || array.Length != 4)
		{
			return result;
		}
		result.r = Convert.ToSingle(array[0]);
		result.g = Convert.ToSingle(array[1]);
		result.b = Convert.ToSingle(array[2]);
		result.a = Convert.ToSingle(array[3]);
		return result;
	}

	public static Vector4 StringToVector4(string v4String)
	{
		// Falls back to (0,0,0,0) for empty input or for any count of parts other than four.
		Vector4 result = Vector4.zero;
		if (string.IsNullOrEmpty(v4String))
		{
			return result;
		}
		string[] array = v4String.Split(',');
		if (array == null || array.Length != 4)
		{
			return result;
		}
		for (int i = 0; i < array.Length; i++)
		{
			// The Vector4 indexer maps 0 to 3 onto x, y, z and w in order.
			result[i] = Convert.ToSingle(array[i]);
		}
		return result;
	}

	public static void DeserializeCarPaintSetting(Material material, string colorConfig)
	{
		if (null == material || null == material.shader)
		{
			return;
		}
		// A null colorConfig throws here, after the material check. The body and normal-map groups
		// read fields 0 to 9 and the glass group reads fields 0 to 3, so a shorter config throws
		// IndexOutOfRangeException.
		string[] array = colorConfig.Split('^');
		// Each case lists a base shader with its _rfx and _cube variants. Any other shader name
		// leaves the material unchanged.
		switch (material.shader.name)
		{
		case "PuppetsShader/car/carMainBody_decal":
		case "PuppetsShader/car/carMainBody_decal_rfx":
		case "PuppetsShader/car/carMainBody_decal_cube":
			material.SetVector("AreaPara", StringToVector4(array[0]));
			material.SetVector("AreaColor", StringToVector4(array[1]));
			material.SetVector("reflectionParams", StringToVector4(array[2]));
			material.SetVector("specularParams", StringToVector4(array[3]));
			material.SetVector("DrawColor", StringToVector4(array[4]));
			material.SetVector("DrawAddColor", StringToVector4(array[5]));
			material.SetFloat("DrawAddColorFalloff", Convert.ToSingle(array[6]));
			material.SetFloat("ambientIntensity", Convert.ToSingle(array[7]));
			material.SetFloat("dirtAmount", Convert.ToSingle(array[8]));
			material.SetFloat("decalAmbientIntensity", Convert.ToSingle(array[9]));
			break;
		case "PuppetsShader/car/carNM":
		case "PuppetsShader/car/carNM_rfx":
		case "PuppetsShader/car/carNM_cube":
			material.SetVector("AreaPara", StringToVector4(array[0]));
			material.SetVector("AreaColor", StringToVector4(array[1]));
			material.SetVector("reflectionParams", StringToVector4(array[2]));
			material.SetVector("specularParams", StringToVector4(array[3]));
			material.SetVector("DrawColor", StringToVector4(array[4]));
			material.SetVector("DrawAddColor", StringToVector4(array[5]));
			material.SetFloat("DrawAddColorFalloff", Convert.ToSingle(array[6]));
			material.SetFloat("ambientIntensity", Convert.ToSingle(array[7]));
			material.SetFloat("dirtAmount", Convert.ToSingle(array[8]));
			material.SetFloat("decalAmbientIntensity", Convert.ToSingle(array[9]));
			break;
		case "PuppetsShader/UNLIT/carglass":
		case "PuppetsShader/UNLIT/carglass_rfx":
		case "PuppetsShader/UNLIT/carglass_cube":
			material.SetVector("AreaPara", StringToVector4(array[0]));
			material.SetVector("AreaColor", StringToVector4(array[1]));
			material.SetVector("reflectionParams", StringToVector4(array[2]));
			// For glass, the fourth field is read as a Color rather than a Vector4, so a malformed
			// value becomes opaque black instead of zero.
			material.SetColor("glassColor", StringToColor(array[3]));
			break;
		}
	}
}
