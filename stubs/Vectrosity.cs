// Stand-in for Vectrosity's VectorLine and Vector: lines keep their points, drawn range, shown state
// and texture scroll; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public enum LineType { Continuous }

public class VectorLine
{
	/// <summary>The lines made and not destroyed (the host lists them).</summary>
	public static readonly List<VectorLine> lines = new List<VectorLine>();
	public string name;
	public Vector3[] points3;
	public int maxDrawIndex;
	public bool active = true;
	public bool drawn;
	public float textureScale = 1, textureOffset;

	public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType)
	{
		this.name = name;
		points3 = points;
		maxDrawIndex = points.Length - 1;
		lines.Add(this);
	}
}

public static class Vector
{
	public static void DrawLine3DAuto(VectorLine line) { line.drawn = true; }

	public static void SetTextureScale(VectorLine line, float textureScale) { SetTextureScale(line, textureScale, 0); }

	public static void SetTextureScale(VectorLine line, float textureScale, float offset)
	{
		line.textureScale = textureScale;
		line.textureOffset = offset;
	}

	public static void Active(VectorLine line, bool active) { line.active = active; }

	public static void DestroyLine(ref VectorLine line)
	{
		VectorLine.lines.Remove(line);
		line = null;
	}
}
