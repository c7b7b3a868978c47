/*
 * Shuffles an int array in place by swapping each slot with a random slot at or after it, since
 * the integer Random.Range excludes its maximum.
 */
using UnityEngine;

public class ArrayUtils : MonoBehaviour {
    public static void RandomizeArray (int[] arr)
	{
		for (int t=0; t<arr.Length; t++)
		{
			Swap (arr, t, Random.Range (t,arr.Length));
		}
	}
	
	private static void Swap(int[] arr, int id1, int id2)
	{
		int b = arr [id1];
		arr [id1] = arr [id2];
		arr [id2] = b;
	}
}
