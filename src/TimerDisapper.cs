/*
 * After m_fTimeDisapper real seconds since the component was enabled or last reset, destroys the
 * object when bIsDestroy is set and otherwise deactivates it. Reactivating it runs OnEnable, which
 * starts the count again.
 */
using UnityEngine;

[AddComponentMenu("RPG Kit/Controls/Timer Disapper")]
public class TimerDisapper : MonoBehaviour
{
	private bool m_bIsDestroy;
    private float m_fStartTime;
	
	public float m_fTimeDisapper = 5f;

	public bool bIsDestroy
	{
		set
		{
			m_bIsDestroy = value;
		}
		get
		{
			return m_bIsDestroy;
		}
	}

    public void OnEnable()
    {
        m_fStartTime = Time.realtimeSinceStartup;
    }

    public void OnDisable()
    {
 
    }

    public void Update()
    {
        if (Time.realtimeSinceStartup - m_fStartTime > m_fTimeDisapper)
        {
            if(m_bIsDestroy)
            {
                DestroyObject(this.gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
	
	
	/// <summary>
	/// Changes the limit only; the count keeps running from the same start.
	/// </summary>
	public void SetDisapperTime(float fTime)
	{
		m_fTimeDisapper = fTime;
	}
	
	
	/// <summary>
	/// Unity also calls Reset in the editor when the component is added or reset.
	/// </summary>
	public void Reset()
	{
        m_fStartTime = Time.realtimeSinceStartup;
	}
}
