/*
 * Draws a filled ellipse filling the rect as a triangle fan: a centre vertex and seg rim vertices,
 * with UVs mapping it onto the whole texture.
 */
using UnityEngine;
using UnityEngine.UI;

// 圆形图 (填满自身矩形的圆/椭圆), 配合 Mask 做圆形遮罩
public class XCircleImage : MaskableGraphic
{
	// 圆周分段数, 越大越圆
	public int segments = 36;

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
		// Clamped so that at least a triangle is drawn.
		int seg = Mathf.Max(3, segments);
		Rect r = rectTransform.rect;
		Vector2 center = r.center;
		float rx = r.width / 2f;
		float ry = r.height / 2f;
		Color32 clr = color;

		// 中心点 + 圆周上的点, 扇形三角
		vh.AddVert(new Vector3(center.x, center.y, 0), clr, new Vector2(0.5f, 0.5f));
		for (int i = 0; i < seg; i++)
		{
			float a = Mathf.PI * 2f * i / seg;
			float cos = Mathf.Cos(a);
			float sin = Mathf.Sin(a);
			vh.AddVert(new Vector3(center.x + cos * rx, center.y + sin * ry, 0), clr, new Vector2(0.5f + cos * 0.5f, 0.5f + sin * 0.5f));
		}
		for (int i = 0; i < seg; i++)
		{
			int next = (i + 1) % seg;
			// Rim vertices start at index 1, after the centre, and the modulo closes the fan.
			vh.AddTriangle(0, next + 1, i + 1);
		}
	}
}
