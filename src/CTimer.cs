/*
 * Measures one countdown on Time.realtimeSinceStartup, so it keeps running when Time.timeScale is
 * 0. StartUp records the start and the interval, and the query methods compare the current real
 * time against start plus interval.
 */
using UnityEngine;

public class CTimer
{
    public float m_fStartTime;

    public float m_fInterval;

	public bool isTiming
    {
        get {return IsActive()&&!IsTimeOut();}
    }

    public CTimer()
    {
        m_fInterval = 0;
    }

    public void StartUp(float nSec)
    {
        m_fInterval = nSec;
        Update();
    }

    private void Update()
    {
        m_fStartTime = Time.realtimeSinceStartup;
    }

    public float  GetLeftSecond()
    {
		return (m_fStartTime + m_fInterval - Time.realtimeSinceStartup);
    }
	
    public bool IsActive()
    {
        // An interval of zero or less counts as inactive, so StartUp(0) and Clear both leave the
        // timer off.
        return m_fInterval > 0;
    }

    public bool IsTimeOut()
    {
		if (Time.realtimeSinceStartup > m_fStartTime + m_fInterval)
		{
			return true;
		}
		
		return false;
    }
	
	public bool ToNextTime()
	{
		if(IsTimeOut())
		{
			// The restart uses the current time, not the deadline that passed, so late frames push
			// every later tick back.
			Update();
			return true;
		}
		return false;
		
	}

    public void Clear()
    {
        m_fInterval = 0;
        m_fStartTime = 0;
    }
}
