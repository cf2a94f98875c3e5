/*
 * Integer gender codes, fixed at 1 and 2.
 */
using UnityEngine;

namespace admob
{
	public class AdmobGender
	{

		public static readonly int MALE = 1;
		public static readonly int FEMAIL = 2;
	}
}
