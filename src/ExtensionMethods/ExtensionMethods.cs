/*
 * Extension methods that turn points about the vertical axis and set a TextMesh's alpha from a
 * flag. GetPositionByAngle builds an x-z rotation with zero translation and applies it the way
 * GetPositionByMatrix does, keeping y. The array overload maps each point into a new array.
 */
using UnityEngine;

namespace ExtensionMethods
{
    public static class Vector3Extensions
	{	
		//triangle  grometri function 
		public static Vector3 GetPositionByAngle(this Vector3 pos, float angle)
		{
			float s = Mathf.Sin(angle * Mathf.Deg2Rad);
			float c = Mathf.Cos(angle * Mathf.Deg2Rad);
			float[,] matrix = new float[3,3];
			matrix[0,0] = c;			matrix[0,1] = -s;	
			matrix[1,0] = s;			matrix[1,1] = c;
			// Example: (1, 0, 0) at 90° gives s = 1 and c ≈ 0, so x ≈ 0 and z = 1. The third
			// column stays 0 because a new array is zero-filled.
			float x = pos.x * matrix[0,0] + (pos.z * matrix[0,1] + matrix[0,2]);
			float z = pos.x * matrix[1,0] + (pos.z * matrix[1,1] + matrix[1,2]);
			return new Vector3(x, pos.y, z);
		}
		
		public static Vector3 GetPositionByMatrix(this Vector3 pos, float[,] matrix)
		{
			float x = pos.x * matrix[0,0] + (pos.z * matrix[0,1] + matrix[0,2]);
			float z = pos.x * matrix[1,0] + (pos.z * matrix[1,1] + matrix[1,2]);
			return new Vector3(x, pos.y, z);
		}	
		
		public static Vector3[] GetPositionByAngle(this Vector3[] pos, float angle)
		{
			Vector3[] res = new Vector3[pos.Length];
			for(int i = 0; i < pos.Length; i++)
				res[i] = GetPositionByAngle(pos[i], angle);
			return res;
		}	
	}
	
	public static class ObjectExtensions
	{
		/// <summary>
		/// Make a TextMesh fade in or fade out without changing its natual color: red green blue.
		/// </summary>
		public static void Appear(this TextMesh text, bool show)
		{
			text.color = new Color(text.color.r, text.color.g, text.color.b, show ? 255 : 0);
		}		
	}
	
	
}
