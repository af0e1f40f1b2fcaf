// Stand-in for the SpriteStudio SsShaderType: names the shader a part is drawn with; the game's SsImageFile only passes it to SsShaderManager.ToSerial.
public enum SsShaderType
{
}
