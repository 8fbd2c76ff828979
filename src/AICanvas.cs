/*
 * Exposes the most recently awakened AICanvas through a static instance.
 */
using UnityEngine;

public class AICanvas : MyCanvas
{
	public static AICanvas instance;

	private void Awake()
	{
		AICanvas.instance = this;
	}
}
