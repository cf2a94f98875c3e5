/*
 * Integer codes for where a banner is anchored on screen; the names describe a 3×3 grid read row
 * by row, top to bottom.
 */
using UnityEngine;

namespace admob
{
	public class AdPosition
	{
		/// <summary>
		/// No initializer, so it takes the default value 0.
		/// </summary>
		public static readonly int ABSOLUTE;
		public static readonly int TOP_LEFT = 1;
		public static readonly int TOP_CENTER = 2;
		public static readonly int TOP_RIGHT = 3;
		public static readonly int MIDDLE_LEFT = 4;
		public static readonly int MIDDLE_CENTER = 5;
		public static readonly int MIDDLE_RIGHT = 6;
		public static readonly int BOTTOM_LEFT = 7;
		public static readonly int BOTTOM_CENTER = 8;
		public static readonly int BOTTOM_RIGHT = 9;
	}
}
