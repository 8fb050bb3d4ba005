/*
 * Keeps a reward button's state in three child objects, one per state. Each Set method activates
 * one object and deactivates the other two, and each Is method reads that state back from
 * activeSelf. An unassigned object is skipped when setting, and its query returns false.
 */
using UnityEngine;

public class PVPRewardBtnState : MonoBehaviour
{
	public GameObject showDisabel;
	public GameObject showEnable;
	public GameObject showFinish;
	
	/// <summary>
	/// Reads activeSelf, so the state still counts as set while a parent object is inactive.
	/// </summary>
	public bool IsDisable()
	{
		if(showDisabel == null) return false;
		return showDisabel.activeSelf;
	}
	
	public bool IsEnable()
	{
		if(showEnable == null) return false;
		return showEnable.activeSelf;
	}
	
	public bool IsFinish()
	{
		if(showFinish == null) return false;
		return showFinish.activeSelf;
	}
	
	public void SetToDisabel()
	{
		if(showDisabel != null) showDisabel.SetActive(true);
		if(showEnable != null) showEnable.SetActive(false);
		if(showFinish != null) showFinish.SetActive(false);
	}
	
	public void SetToEnable()
	{
		if(showDisabel != null) showDisabel.SetActive(false);
		if(showEnable != null) showEnable.SetActive(true);
		if(showFinish != null) showFinish.SetActive(false);
	}
	
	public void SetToFinish()
	{
		if(showDisabel != null) showDisabel.SetActive(false);
		if(showEnable != null) showEnable.SetActive(false);
		if(showFinish != null) showFinish.SetActive(true);
	}
}
