/*
 * Per-round XP counter; the constructor and Reset both zero it.
 */
using UnityEngine;

public class RoundData
{
	public int XP = 0;

	public RoundData()
	{
		Reset();
	}

	public void Reset()
	{
		XP = 0;
	}

}
