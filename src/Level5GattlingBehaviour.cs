/*
 * Handles a gatling position. While the shared firing flag is set, it spawns a cartridge and a gun
 * shell about every 0.2 seconds. The shot buttons toggle the body animation, and damage drains the
 * shared health while HitAction shows timed overlays.
 */
using UnityEngine;
using System.Collections;

using GlobalInfo;

public class Level5GattlingBehaviour : MonoBehaviour {
	
	public GameObject mgCatridge;
	
	
	public Transform catridge_Pos;
	public Transform body;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	float catridgeTimeCounter = 0; 
	
	// Update is called once per frame
	void Update () 
	{		
		if(MainGameInfo.shotPeriod)
		{
			catridgeTimeCounter += Time.deltaTime;
			if(catridgeTimeCounter > 0.2f)
			{
				Instantiate(mgCatridge, catridge_Pos.position, catridge_Pos.rotation);
				catridgeTimeCounter = 0;
				
				// The shell takes this object's rotation, not the spawn point's, so it follows the
				// facing of the whole gun.
				Instantiate(gunShell, bulllet_Pos.position, transform.rotation);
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
	public GameObject bulletImpactPanel;
	public GameObject gunShell;
	
	public Transform bulllet_Pos;
	
	
	public void OnDamage(float val)
	{
		if(MainGameInfo.pauseFlag) return;
		if(MainGameInfo.health < 0) return;
		
		MainGameInfo.health -= val;
	
		if(!hitAction)
		{
			StartCoroutine(HitAction());
			hitAction = true;
		}
		
		// Once health drops below 50 both panels stay on; nothing in this class turns them off
		// again.
		if(MainGameInfo.health < 50)
		{
			bulletImpactPanel.SetActive(true);
			mainBlood.SetActive(true);
			
		}
		
	}
	
	IEnumerator HitAction()
	{
		if(MainGameInfo.currentMission == 5)
		{
		}
		
		randIndex = Random.Range(0, 3);
		
		hdBloodSplat[randIndex].SetActive(true);
		noiseSplat.SetActive(true);
		
		if(hdBloodSplat[randIndex].GetComponent<TweenAlpha>() != null)
			Destroy(hdBloodSplat[randIndex].GetComponent<TweenAlpha>());
		
		if(noiseSplat.GetComponent<TweenAlpha>() != null)
			Destroy(noiseSplat.GetComponent<TweenAlpha>());
		
		yield return new WaitForEndOfFrame();
		
		// The splat fades from 0.5 and the noise from 0.2, both down to 0 over 1 second.
		hdBloodSplat[randIndex].AddComponent<TweenAlpha>();
		hdBloodSplat[randIndex].GetComponent<TweenAlpha>().from = 0.5f;
		hdBloodSplat[randIndex].GetComponent<TweenAlpha>().to = 0;
		hdBloodSplat[randIndex].GetComponent<TweenAlpha>().duration = 1;
		
		noiseSplat.AddComponent<TweenAlpha>();
		noiseSplat.GetComponent<TweenAlpha>().from = 0.2f;
		noiseSplat.GetComponent<TweenAlpha>().to = 0;
		noiseSplat.GetComponent<TweenAlpha>().duration = 1;
		
		// The overlays finish fading within 1 second but stay active until this 3 second wait
		// ends. Only then does the cleared flag allow a new HitAction.
		yield return new WaitForSeconds(3);
		
		hdBloodSplat[randIndex].SetActive(false);
		noiseSplat.SetActive(false);
		
		hitAction = false;
	
	
	}
}
