// Stand-in for the SpriteStudio SsCurveParams class: the game's SsInterpolatable and SsKeyFrameInterface only pass a key frame's curve along, so it holds nothing.
using System;

[Serializable]
public class SsCurveParams
{
}
