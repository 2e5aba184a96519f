using UnityEngine;

/// <summary>
/// Script of the timer prefab. Once started it counts game time; Toggle answers true each time the
/// duration has passed, and counts again from there.
/// </summary>
public class Timer : MonoBehaviour {

	float TimeDuration;
	float TimeElapsed;
	bool IsRunning;

	public void SetTimeDuration(float delay_)
	{
		TimeDuration = delay_;
	}

	public void StartTimer()
	{
		TimeElapsed = 0;
		IsRunning = true;
	}

	void Update () {
		if(IsRunning)
			TimeElapsed += Time.deltaTime;
	}

	public bool Toggle()
	{
		if(!IsRunning || TimeElapsed < TimeDuration)
			return false;
		TimeElapsed = 0;
		return true;
	}
}
