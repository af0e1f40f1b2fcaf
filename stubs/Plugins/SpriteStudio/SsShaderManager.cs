// Stand-in for the SpriteStudio SsShaderManager: an image's materials are kept in shader-type order, so a shader type's serial is its index there.
public static class SsShaderManager
{
	public static int ToSerial(SsShaderType type)
	{
		return (int)type;
	}
}
