/*
 * Stateless extension helpers for screen rectangles, English ordinal suffixes, word wrapping and
 * alpha compositing of textures.
 */
using UnityEngine;
using System.Text;

public static class MSExtentionMethos
{
	public static Rect getWorldRect(this RectTransform transform)
	{
			var size = Vector2.Scale(transform.rect.size, transform.lossyScale);
			// The position is read as screen space and Y is flipped, so the rect's origin becomes
			// its top-left corner measured from the top of the screen.
			var rect = new Rect(transform.position.x, Screen.height-transform.position.y, size.x, size.y );
			rect.x -= (transform.pivot.x * size.x);
			rect.y -= ((1.0f - transform.pivot.y) * size.y);
			return rect;
	}

	public static string ToOrdinal( this long value )
	{
		string result;
		long residual = value % 100;

		// A residual of 11–13 covers cases such as 11th, 12th and 113th; otherwise the last digit
		// decides, e.g. 22 gives nd.
		if (residual >= 11 && residual <= 13) {
				result = "th";
		} else {
			switch (value % 10) {
				case 1:
					result = "st";
					break;
				case 2:
					result = "nd";
					break;
				case 3:
					result = "rd";
					break;
				default:
					result = "th";
					break;
			}
		
		}

		return result;
	}


	public static string WrapText( this string sentence, int columnWidth )
	{
		string[] words = sentence.Split(new char[] {' '});
		
		StringBuilder result = new StringBuilder();
		
		string line = string.Empty;
		for (int i=0; i<words.Length;i++)
		{
			// A new line starts when the current line plus the next word exceeds the width; each
			// word keeps a trailing space.
			if ((line + words[i]).Length > columnWidth)
			{
				result.AppendLine(line);
				line = string.Empty;
			}
			line += string.Format("{0} ", words[i]);
		}
		
		if (line.Length > 0)
			result.Append(line);

		return result.ToString();
	}

	public static Texture2D AlphaBlend(this Texture2D[] aBottom)
	{
		// Layers are composited in order onto the first texture, which is changed in place and
		// returned; every texture must have the same pixel count as it.
		Texture2D txBottom = aBottom[0];
		
		for(int i = 1; i < aBottom.Length; i++)
		{ 
			Color[] bottom = txBottom.GetPixels();
			Color[] top = aBottom[i].GetPixels(); 
			int count = bottom.Length;  
			Color[] result = new Color[count];
			    
		
		      
		      for(int j = 0; j < count; j++)
		      {
		         Color bot = bottom[j]; 
		         Color topC = top[j]; 
		         float ta = topC.a; 
		         float ba = 1.0f-topC.a; 
		         float resultA = ta + ba * bot.a; 
		         Color resultColor = resultA > 0 ? (topC * ta + bot * bot.a * ba) / resultA : bot; 
		         resultColor.a = resultA; 
		         result[j] = resultColor; 
		      }  
		        
		      txBottom.SetPixels(result);
		      txBottom.Apply();
    	} 
		return txBottom;
	}
}
