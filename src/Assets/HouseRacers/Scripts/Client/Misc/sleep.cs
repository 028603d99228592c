/*
 * A coroutine helper that waits the given number of whole seconds.
 */
using UnityEngine;
using System.Collections;

public class sleep
{

	public static IEnumerator seconds (int s)
	{
		yield return new WaitForSeconds (s);
	}
}
