using UnityEngine;

/// <summary> 
/// GUI extensions. 
/// </summary> 
public class GUIx
{
	/// <summary> 
	/// Rect from min and max coordinate pairs. 
	/// </summary> 
	public static Rect MinMaxRect(
		Vector2 min, 
		Vector2 max)
	{
		return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
	}

	/// <summary> 
	/// Rect from upper left coordinate and size. 
	/// </summary> 
	public static Rect Vector2Rect(
		Vector2 topLeft, 
		Vector2 size)
	{
		return new Rect(
			topLeft.x, 
			topLeft.y, 
			size.x, 
			size.y);
	}

	/// <summary> 
	/// Draws the specified portion of the specified texture.  
	/// </summary> 
	/// <param name="texelAdjust"> 
	/// Adjust UV coordinates to scan edge to edge pixels (seems to avoid
	/// antialiasing). 
	/// </param> 
	public static void DrawTexture(
		Rect screenRect, 
		Vector2 uvMin, 
		Vector2 uvMax, 
		Texture texture)
	{
		DrawTexture(
			screenRect, 
			MinMaxRect(uvMin, uvMax), 
			texture, 
			false);
	}
	public static void DrawTexture(
		Rect screenRect, 
		Vector2 uvMin, 
		Vector2 uvMax, 
		Texture texture, 
		bool texelAdjust)
	{
		DrawTexture(
			screenRect, 
			MinMaxRect(uvMin, uvMax), 
			texture, 
			texelAdjust);
	}
	public static void DrawTexture(
		Rect screenRect, 
		Rect uvs, 
		Texture texture)
	{
		DrawTexture(
			screenRect, 
			uvs, 
			texture, 
			false);
	}

	/// <param name="screenRect"> 
	/// Draw rect. 
	/// </param> 
	/// <param name="uvs"> 
	/// Texture coordinates (0 to 1) aligned to left/bottom or right/top edge
	/// determined by min/max values. 
	/// </param> 
	/// <param name="texture"> 
	/// Texture. 
	/// </param> 
	static void DrawTexture(
		Rect screenRect, 
		Rect uvs, 
		Texture texture, 
		bool texelAdjust)
	{
		// Error checks. 
		if (uvs.width == 0 || 
			uvs.height == 0 || 
			screenRect.width == 0 || 
			screenRect.height == 0 || 
			texture == null)
			return;

		// texelAdjust pulls each UV edge half a texel inward, so sampling starts at texel centres.
		// For a 64-texel-wide texture the shift is 0.5/64 = 0.0078 per side.
		Rect uvTemp; 
		if (texelAdjust)
		{
			Vector2 uvDelta = new Vector2(
				0.5f / texture.width, 
				0.5f / texture.height);
			uvTemp = Rect.MinMaxRect(
				uvs.xMin + uvDelta.x, 
				uvs.yMin + uvDelta.y, 
				uvs.xMax - uvDelta.x, 
				uvs.yMax - uvDelta.y);
		}
		else
		{
			uvTemp = uvs;
		}
		Vector2 screenSize = new Vector2(
			screenRect.width, 
			screenRect.height);

		Vector2 sizeToTexture = 
			new Vector2(uvTemp.width, uvTemp.height);
		Vector2 textureSize = new Vector2(texture.width, texture.height);

		// The actual size of the area of the image requested after 
		// being scaled to pixels. This determines whether we are 
		// going to magnify or scale. 
		Vector2 magnifySize = Vector2.Scale(
			textureSize, 
			sizeToTexture);
		// The whole texture is scaled so that only the requested region fills screenRect. A
		// 256-texel texture with UV width 0.5 covers 128 texels, so drawn into 64 pixels the scale
		// is 0.5. The zero-size checks above keep this division finite.
		Vector2 scale = new Vector2(
			screenSize.x / magnifySize.x, 
			screenSize.y / magnifySize.y);
	
		Vector2 textureOffset = new Vector2(
			uvTemp.xMin * textureSize.x, 
			uvTemp.yMin * textureSize.y);
	
		// Shifting by the scaled UV start moves the region to the group origin. A uvMin.x of 0.25
		// gives 64 texels, which at scale 0.5 is 32 pixels, so drawing starts at x -32.
		Vector2 imageOffset = new Vector2(
			textureOffset.x * scale.x, 
			textureOffset.y * scale.y);

		Vector2 origin = -imageOffset;
		Vector2 drawSize = Vector2.Scale(
			scale, 
			textureSize);

		// Note: For some reason GUI.DrawTexture is clipping out at the wrong 
		// geometry. 
		Rect drawRect = Vector2Rect(
			origin, 
			drawSize);
	
		// The group clips the oversized draw to screenRect and makes drawRect relative to it. The
		// early return comes before this call, so BeginGroup and EndGroup stay paired.
		GUI.BeginGroup(screenRect); 
		// Note: Don't clean with BeginGroup/EndGroup because the DrawTexture 
		// doesn't seem to clip, which workaround scales the texture. 
		// cf: DrawCroppedTexture 

		GUIStyle style = new GUIStyle();
		// A texture that is not a Texture2D becomes null here, so the box gets no background.
		style.normal.background = texture as Texture2D;
		
		GUI.Box(drawRect, (string)null, style); 
		GUI.EndGroup();
	}

	/// <summary> 
	/// Draw texture with guide regions inset from the edge. Top, right, bottom,
	/// and left
	/// correspond to the we use similar metrics as the textoor edge as defined
	/// by image matching the order of padding parameters (top, left, bottom,
	/// right)
	/// in CSS. 
	/// </summary> 
	static void DrawScaleTexture(Rect screenRect, Texture texture)
	{
		// Error checks. 
		if (screenRect.width == 0 || 
			screenRect.height == 0 || 
			texture == null || 
			texture.width == 0 || 
			texture.height == 0)
			return;

		// The texture is split into thirds on each axis. Corners keep their texel size, while
		// edges and centre stretch to fill.
		Vector2 drawSize = new Vector2(
			screenRect.width, 
			screenRect.height);
		Vector2 drawSizeHalf = drawSize / 2;
		Vector2 uvSize = new Vector2(1, 1);
		Vector2 uvInset = uvSize / 3;
		Vector2 screenInset = new Vector2(
			texture.width / 3f, 
			texture.height / 3f);
		// Corners are clamped to half the draw size so opposite corners never overlap. A 30-texel
		// texture gives a 10-pixel inset, which a 16-pixel rect shrinks to 8.
		Vector2 screenInsetAdjusted = new Vector2(
			Mathf.Min(drawSizeHalf.x, screenInset.x), 
			Mathf.Min(drawSizeHalf.y, screenInset.y));

		// This uses the unclamped inset. It is positive only when that axis was not clamped, so
		// the 16-pixel case gives -4 and skips the edges.
		Vector2 innerDraw = new Vector2(
			drawSize.x - screenInset.x * 2, 
			drawSize.y - screenInset.y * 2);

		GUI.BeginGroup(screenRect); 

		// Corners 
		DrawTexture(
			Vector2Rect(Vector2.zero, screenInsetAdjusted), 
			Vector2Rect(Vector2.zero, uvInset), 
			texture);
		DrawTexture(
			Vector2Rect(
				new Vector2(
					drawSize.x - screenInsetAdjusted.x, 
					0), 
				screenInsetAdjusted), 
			Vector2Rect(
				new Vector2(
					uvSize.x - uvInset.x, 
					0), 
				uvInset), 
			texture);
		DrawTexture(
			Vector2Rect(
				new Vector2(
					0, 
					drawSize.y - screenInsetAdjusted.y), 
				screenInsetAdjusted), 
			Vector2Rect(
				new Vector2(
					0, 
					uvSize.y - uvInset.y), 
				uvInset), 
			texture);
		DrawTexture(
			Vector2Rect(
				drawSize - screenInsetAdjusted, 
				screenInsetAdjusted), 
			Vector2Rect(
				uvSize - uvInset, 
				uvInset), 
			texture);

		// The centre needs room on both axes, and either failing test below clears this.
		bool drawInnerMid = true; 

		// Mid sides 
		if (innerDraw.x > 0)
		{
			DrawTexture(
				Vector2Rect(
					new Vector2(
						screenInsetAdjusted.x, 
						0), 
					new Vector2(
						innerDraw.x, 
						screenInsetAdjusted.y)), 
				Vector2Rect(
					new Vector2(
						uvInset.x, 
						0), 
					uvInset), 
				texture);
			DrawTexture(
				Vector2Rect(
					new Vector2(
						screenInsetAdjusted.x, 
						drawSize.y - screenInsetAdjusted.y), 
					new Vector2(
						innerDraw.x, 
						screenInsetAdjusted.y)), 
				Vector2Rect(
					new Vector2(
						uvInset.x, 
						uvSize.y - uvInset.y), 
					uvInset), 
				texture);
		}
		else
		{
			drawInnerMid = false;
		}

		if (innerDraw.y > 0)
		{
			DrawTexture(
				Vector2Rect(
					new Vector2(
						0, 
						screenInsetAdjusted.y), 
					new Vector2(
						screenInsetAdjusted.x, 
						innerDraw.y)), 
				Vector2Rect(
					new Vector2(
						0, 
						uvInset.y), 
					uvInset), 
				texture);
			DrawTexture(
				Vector2Rect(
					new Vector2(
						drawSize.x - screenInsetAdjusted.x, 
						screenInsetAdjusted.y), 
					new Vector2(
						screenInsetAdjusted.x, 
						innerDraw.y)), 
				Vector2Rect(
					new Vector2(
						uvSize.x - uvInset.x, 
						uvInset.y), 
					uvInset), 
				texture);
		}
		else
		{
			drawInnerMid = false;
		}

		if (drawInnerMid)
		{
			DrawTexture(
				Vector2Rect(
					screenInsetAdjusted, 
					innerDraw), 
				Vector2Rect(
					uvInset, 
					uvInset), 
				texture);
		}

		GUI.EndGroup();
	}}
