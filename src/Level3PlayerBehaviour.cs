/*
 * Drives the player's gun in mission scenes: it spawns cartridges while firing, toggles the
 * animator from the shot buttons and handles damage against the shared health. When health reaches
 * zero or below it activates the explosion and flame objects and adds a Rigidbody so physics takes
 * over the body. Each accepted hit can also start HitAction for the screen effects.
 */
using UnityEngine;
using System.Collections;

using GlobalInfo;

public class Level3PlayerBehaviour : MonoBehaviour 
{
	public GameObject explosion;
	public GameObject flame;
	public GameObject muzzleFlash;
	public GameObject mgCatridge;
	
	public Transform catridge_Pos;
	
	public Transform instPos;
	
	float t_Delay;
	
	// Use this for initialization
	void Start () 
	{
		animator = GetComponent<Animator>();
		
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
				
			}
		}
	}
	
	public void OnCharacterShotPressed()
	{
		 animator.enabled = true;
	}
	
	public void OnCharacterShotReleased()
	{
		 animator.enabled = false;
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
		
		if(MainGameInfo.health <= 0)
		{
			explosion.SetActive(true);
			flame.SetActive(true);
			gameObject.AddComponent<Rigidbody>();
			
		}
	
		if(!hitAction)
		{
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
		// Mission 11 gets the hit overlays without the camera shake.
		if(MainGameInfo.currentMission != 11)
		{
			Camera.main.GetComponent<CameraShake>().Shake();
		}
		
		// Integer Random.Range excludes its upper bound, so only indices 0 to 2 are picked, and
		// hdBloodSplat needs at least three entries.
		randIndex = Random.Range(0, 3);
		
		hdBloodSplat[randIndex].SetActive(true);
		noiseSplat.SetActive(true);
		
		if(hdBloodSplat[randIndex].GetComponent<TweenAlpha>() != null)
			Destroy(hdBloodSplat[randIndex].GetComponent<TweenAlpha>());
		
		if(noiseSplat.GetComponent<TweenAlpha>() != null)
			Destroy(noiseSplat.GetComponent<TweenAlpha>());
		
		// Destroy takes effect at the end of the frame. Waiting here keeps the GetComponent calls
		// below from finding the old tween instead of the new one.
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
