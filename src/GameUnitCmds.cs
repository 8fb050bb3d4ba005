/*
 * Runs queued commands for the caster unit one at a time from Update. AddCmd binds each command to
 * the caster and appends it. Update takes the front command and calls Execute; if that returns
 * false, the command stays current and CheckOver is polled each frame until it reports done or a
 * timer started with 5 runs out. A walk in progress gives way as soon as another walk reaches the
 * front of the queue.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameUnitCmds : MonoBehaviour
{
    Func<GameUnit> casterRefGetter;
    public GameUnit caster {
        get {
            return casterRefGetter == null ? null : casterRefGetter();
        }
        set {
            casterRefGetter = value == null ? null : value.MakeSafeRef();
        }
    }
	List<BaseCmds> m_listCmd = new List<BaseCmds>( );
	BaseCmds curCMD = null;
	BaseCmds nextCMD = null;
	CTimer tCheckOver = new CTimer( );

	void Start( )
	{

        // A caster assigned before Start is kept; otherwise the GameUnit on this object is used,
        // and without one the component destroys itself.
        if (caster == null)
        {
            caster = gameObject.GetComponent<GameUnit>();
        }

		if (caster == null)
		{
			Debug.LogError("GameUnitCmds cant created");
			GameObject.Destroy(this);
			return;
		}
	}

	void OnDestroy( )
	{
		Clear( );
	}

	public void AddCmd( BaseCmds cmd )
	{
		// The owner is whatever caster holds at call time, so the caster should be set or Start
		// run first.
		cmd.InitOwner( caster );
		m_listCmd.Add( cmd );
	}

    public void Clear() 
	{
		m_listCmd.Clear( );
		curCMD = null;
	}

	protected virtual void Update( )
	{
		if ( m_listCmd.Count <= 0 && curCMD == null)
		{
            return; 
        }

        try
		{
			if ( curCMD == null )
			{
				curCMD = m_listCmd[0];
				m_listCmd.RemoveAt(0);
				// True means the command finished at once, so no timeout is started.
				if(curCMD.Execute( ))
				{
					curCMD = null;
				}else{
					tCheckOver.StartUp(5f);
				}
			}else{
				if(curCMD.eCMD == UNITCMD.WALK)
				{
					if(m_listCmd.Count > 0)
					{

						nextCMD = m_listCmd[0];
						if(nextCMD.eCMD == UNITCMD.WALK)
						{
							curCMD = m_listCmd[0];
							m_listCmd.RemoveAt(0);
							if(curCMD.Execute( ))
							{
								curCMD = null;
								return;
							}else{
								tCheckOver.StartUp(5f);
							}
						}
					}
				}

				if ( curCMD.CheckOver( ) )
				{
					curCMD = null;
				}else{
					if (tCheckOver.IsActive() && tCheckOver.ToNextTime()){
						tCheckOver.Clear();
						curCMD = null;
					}
				}
			}
		}catch(Exception e){
			// Exceptions are only logged; a command that threw in Execute stays current and is
			// polled on the next frame.
			Debug.LogError(e.StackTrace);
		}
	}
}
