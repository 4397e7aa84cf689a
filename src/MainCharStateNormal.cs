/*
 * Clears all three stomping flags before running the base finish.
 */
using UnityEngine;

public class MainCharStateNormal : MainCharState
{
	public override void OnFinish()
	{
		MainCharState.myChar.fallStomping = false;
		MainCharState.myChar.wasStomping = false;
		MainCharState.myChar.stomping = false;
		base.OnFinish();
	}
}
