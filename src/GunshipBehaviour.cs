/*
 * Flies an object around a waypoint loop, spawns cartridges while the shared firing flag is set,
 * and turns incoming damage into screen blood effects. The shot-button messages toggle the body
 * animation. OnDamage drains the shared health and starts HitAction, and the hitAction flag keeps
 * HitAction to one run at a time.
 */
using UnityEngine;
using System.Collections;

using GlobalInfo;

public class GunshipBehaviour : MonoBehaviour {
	
	public GameObject mgCatridge;
	
	
	public Transform catridge_Pos;
	public Transform[] waypoints;
	public Transform body;
	public float spd;
	public float str;
	
	Vector3 currentTarget ;
	int currentIndex = 0;

	// Use this for initialization
	void Start () 
	{
		currentTarget = waypoints[0].position;
	}
	
	float catridgeTimeCounter = 0; 
	
	// Update is called once per frame
	void Update () 
	{		
		transform.Translate (transform.forward * Time.deltaTime * spd, Space.World);
		// Within 5 units the next waypoint is taken, wrapping to 0 after the last one. Movement
		// always follows the current facing, so the slow turn below is what steers.
		if (Vector3.Distance (transform.position, currentTarget) < 5) 
		{
			currentIndex++;
			if(currentIndex >= waypoints.Length)
			{
				currentIndex = 0;
			}
			currentTarget = waypoints [currentIndex].position;
		}
		transform.rotation = Quaternion.Slerp(
				  transform.rotation,
		          Quaternion.LookRotation(currentTarget - transform.position),
		          Time.deltaTime * 0.2f);
		
		if(MainGameInfo.shotPeriod)
		{
			catridgeTimeCounter += Time.deltaTime;
			// The counter only grows while firing and resets to 0 rather than subtracting. At 60
			// fps a spawn comes about every 13th frame, which is roughly 4.6 per second.
			if(catridgeTimeCounter > 0.2f)
			{
				Instantiate(mgCatridge, catridge_Pos.position, catridge_Pos.rotation);
				catridgeTimeCounter = 0;
			}
		}
	}
	
	public void OnCharacterShotPressed()
	{
		 body.GetComponent<Animation>().enabled = true;
	}
	
	public void OnCharacterShotReleased()
	{
		 body.GetComponent<Animation>().enabled = false;
	}
	
	Animator animator;
	
	bool hitAction = false;
	int randIndex = 0;	
	public GameObject mainBlood;
	public GameObject[] hdBloodSplat;
	public GameObject noiseSplat;
	
	public void OnDamage(float val)
	{
		if(MainGameInfo.pauseFlag) return;
		if(MainGameInfo.health < 0) return;
		
		MainGameInfo.health -= val;
	
		if(!hitAction)
		{
			// The flag is set once the coroutine has started, and HitAction clears it after its 3
			// second wait, so hits inside that window only lower health.
			StartCoroutine(HitAction());
			hitAction = true;
		}
		
		if(MainGameInfo.health < 50)
		{
			mainBlood.SetActive(true);
		}

	}
	
	IEnumerator HitAction()
	{
	
		randIndex = Random.Range(0, 3);
	
		hdBloodSplat[randIndex].SetActive(true);
		noiseSplat.SetActive(true);
		
		if(hdBloodSplat[randIndex].GetComponent<TweenAlpha>() != null)
			Destroy(hdBloodSplat[randIndex].GetComponent<TweenAlpha>());
		
		if(noiseSplat.GetComponent<TweenAlpha>() != null)
			Destroy(noiseSplat.GetComponent<TweenAlpha>());
		
		yield return new WaitForEndOfFrame();
		
		hdBloodSplat[randIndex].AddComponent<TweenAlpha>();
		hdBloodSplat[randIndex].GetComponent<TweenAlpha>().from = 0.5f;
		hdBloodSplat[randIndex].GetComponent<TweenAlpha>().to = 0;
		hdBloodSplat[randIndex].GetComponent<TweenAlpha>().duration = 1;
		
		noiseSplat.AddComponent<TweenAlpha>();
		noiseSplat.GetComponent<TweenAlpha>().from = 0.2f;
		noiseSplat.GetComponent<TweenAlpha>().to = 0;
		noiseSplat.GetComponent<TweenAlpha>().duration = 1;
		
		yield return new WaitForSeconds(3);
		
		hdBloodSplat[randIndex].SetActive(false);
		noiseSplat.SetActive(false);
		
		hitAction = false;
	
	}
}
