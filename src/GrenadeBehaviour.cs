/*
 * Turns a thrown grenade into a blast on its first collision: it spawns the explosion, notifies
 * nearby players and then removes itself.
 */
using UnityEngine;

using GlobalInfo;

public class GrenadeBehaviour : MonoBehaviour {
	
	AudioSource audioSource;
	public GameObject explosion;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnCollisionEnter(Collision col)
	{	
		MainGameInfo.fireLaunchedFlag = true;
		Instantiate(explosion, col.contacts[0].point, Quaternion.identity);
		
		// The radius is 10 around the first contact point, and an object with several colliders
		// inside it gets one message per collider.
		Collider[] cols = Physics.OverlapSphere(col.contacts[0].point, 10);
		
		foreach(Collider aCol in cols)
		{
			if(aCol.CompareTag("AIPlayer") || aCol.CompareTag("MainPlayer"))
				aCol.SendMessage("OnGrenadeAttacked", SendMessageOptions.DontRequireReceiver);
		}
		
		Destroy(this.gameObject);
		Resources.UnloadUnusedAssets();
	}
}
