// Stand-in for the UniRate rating-prompt plugin: the shared instance and its rate event. The host
// calls UserChoseToRate when the user picks "rate" in the prompt.
using System;

public class UniRate
{
	static UniRate instance;

	public static UniRate Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UniRate();
			}
			return instance;
		}
	}

	public event Action OnUserAttemptToRate;

	public void UserChoseToRate()
	{
		if (OnUserAttemptToRate != null)
		{
			OnUserAttemptToRate();
		}
	}
}
