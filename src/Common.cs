/*
 * Shuffles an array in place with Fisher–Yates and formats numbers zero-padded.
 */
using UnityEngine;

public class Common {

	// Shuffles in place.
	public static void shuffleMe<T>(T[] array) {
		for(int i = array.Length - 1; i > 0; i--){
			// j runs from 0 to i inclusive; an array of 0 or 1 items is left alone.
			int j = Random.Range(0, i + 1);
			T tmp = array[i];
			array[i] = array[j];
			array[j] = tmp;
		}
	}

	public static string int2String00(int value) {
		// 7 gives "07"; 123 stays "123".
		return(value.ToString("00"));
	}

	public static string int2String0000(int value) {
		return(value.ToString("0000"));
	}
}
