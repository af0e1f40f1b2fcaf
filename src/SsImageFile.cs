/*
 * Serializable record of an image file's path, texture, materials and size, with a lookup of the
 * material for a shader type.
 */
using UnityEngine;
using System;

[Serializable]
public class SsImageFile {
    public string path;
    public Texture2D texture;
    public Material[] materials;
    public int width;
    public int height;
    public int bpp;

	public static SsImageFile invalidInstance;
	/// <summary>
	/// Shared placeholder with path INVALID and 8x8 at 8 bpp, but no materials, so GetMaterial on
	/// it returns null.
	/// </summary>
	static SsImageFile () {
		invalidInstance = new SsImageFile ();
		invalidInstance.path = "INVALID";
		invalidInstance.width = 8;
		invalidInstance.height = 8;
		invalidInstance.bpp = 8;
	}

    public Material GetMaterial(SsShaderType t)
    {
        if (materials == null) {
            return null;
        }
        int idx = SsShaderManager.ToSerial(t);
        // A shader serial past the array's end gives null instead of an exception.
        if (idx >= materials.Length) {
            return null;
        }
        return materials[idx];
    }
}
