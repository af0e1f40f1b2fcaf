using UnityEngine;

/// <summary>
/// The link line drawn between the characters of an attack triangle (prefab KeepOutLine01):
/// up to four segments (0-1, 1-2, 2-0 and the closing guide 3), one LineRenderer each, in child
/// order. The texture's V offset picks the line's look (1.0 linking, 0.83334 missed, 0.66668
/// attacking). Setters only store; UpdateTriangleLine (or a miss spread) draws.
/// </summary>
public class KeepOutLine : MonoBehaviour
{
	private const int LINE_NUM = 4;

	/// <summary>Draw priority (sorting order), so later triangles draw over earlier ones.</summary>
	public int mPri;
	/// <summary>Offset added to every point.</summary>
	public Vector3 Pos = Vector3.zero;

	private Vector3[] mStartPos = new Vector3[LINE_NUM];
	private Vector3[] mTargetPos = new Vector3[LINE_NUM];
	private bool[] mActive = { true, true, true, false };
	private float[] mUV = { 1.0f, 1.0f, 1.0f, 1.0f };
	private float mScale = 1.0f;

	public void setTriangleLineStartPos(Vector3 pos, int idx = 0)
	{
		mStartPos[idx] = pos;
		// A segment just opened runs from its start until its target is known.
		mTargetPos[idx] = pos;
	}

	public void setTriangleLineTargetPos(Vector3 pos, int idx = 0)
	{
		mTargetPos[idx] = pos;
	}

	public void setTriangleLineActive(bool flag, int idx = 0)
	{
		mActive[idx] = flag;
	}

	public void setTriangleLineScale(float scale)
	{
		mScale = scale;
		UpdateTriangleLine();
	}

	public void setTriangleLineUV(int idx, float v)
	{
		mUV[idx] = v;
		UpdateTriangleLine();
	}

	/// <summary>Moves the three edges onto the spread corners of a missed triangle.</summary>
	public void setTriangleLineMissPos(Vector3[] pos, float move)
	{
		for (int i = 0; i < 3; i++)
		{
			mStartPos[i] = pos[i];
			mTargetPos[i] = pos[(i + 1) % 3];
		}
		UpdateTriangleLine();
	}

	public void UpdateTriangleLine()
	{
		LineRenderer[] lines = GetComponentsInChildren<LineRenderer>(true);
		for (int i = 0; i < LINE_NUM && i < lines.Length; i++)
		{
			LineRenderer line = lines[i];
			line.enabled = mActive[i];
			line.sortingOrder = mPri;
			line.SetVertexCount(2);
			line.SetPosition(0, mStartPos[i] + Pos);
			line.SetPosition(1, mTargetPos[i] + Pos);
			line.SetWidth(mScale, mScale);
			if (line.material != null)
			{
				line.material.mainTextureOffset = new Vector2(0f, mUV[i]);
			}
		}
	}
}
