using UnityEngine;

/// <summary>
/// On the main camera: Shake jolts it to small random offsets around where it stands for a short
/// while, then sets it back exactly there; a Shake during a shake keeps that home.
/// </summary>
public class CameraShake : MonoBehaviour 
{
	public float duration = 0.5f;
	public float amount = 0.1f;
	
	Vector3 home;
	float timeLeft = 0;
	
	public void Shake()
	{
		if(timeLeft <= 0)
			home = transform.position;
		timeLeft = duration;
	}
	
	void Update () 
	{
		if(timeLeft <= 0)
			return;
		
		timeLeft -= Time.deltaTime;
		if(timeLeft > 0)
			transform.position = home + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
		else
			transform.position = home;
	}
}
