using UnityEngine;

public class PVPLostShowInfoGroup : MonoBehaviour {
	
	public GameObject[] showGroupObject;
	public float switchGroupTimeGap = 5;   // switch group every 5 second
	
	private float lastTime = 0;
	
	// Use this for initialization
	void Start ()
	{
		lastTime = Time.time;
		RandomShowGroup();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Time.time - lastTime < switchGroupTimeGap) return;
		lastTime = Time.time;
		RandomShowGroup();
	}
	
	void RandomShowGroup()
	{
		int rnd = Random.Range(0,showGroupObject.Length);
		
		for( int i = 0; i < showGroupObject.Length; ++i)
		{
			showGroupObject[i].SetActive(i == rnd);
		}
	}
}
