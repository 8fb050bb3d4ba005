using System.Collections;
using UnityEngine;

public class LocalPlayerController: MonoBehaviour
{
    public Warrior activeWarrior;
    private LookTargetCamera cameraController;
    private float lastClickEffectTime;

    IEnumerator Start()
    {
        yield return null;
        yield return null;

        SpellFilter spellFilter = activeWarrior.gameObject.GetComponent<SpellFilter>();
        if (spellFilter != null && spellFilter.prologueSpell != null)
        {
            activeWarrior.GetWarriorController().SetSpell(spellFilter.prologueSpell, null, false, false);
        }
    }

	void Update () {
        if (activeWarrior == null) return;

        if (Input.GetMouseButton(0))
        {
            Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(inputRay, out hit, 500, 1 << LayerMask.NameToLayer("Floor")))
            {
                activeWarrior.GetWarriorController().SetDestPoint(hit.point, false);
				if (Time.time - lastClickEffectTime > 0.2f)
                {
                    EffectCreator.CreateEffectAt(22200101, hit.point, Vector3.zero, null, null); 
                    lastClickEffectTime = Time.time;
                }
            }
        }
        else
        {
            lastClickEffectTime = 0;
        }
		
        #if UNITY_EDITOR || UNITY_STANDALONE
		if (Input.GetKeyUp(KeyCode.Alpha7)){
			activeWarrior.RecallMount(false);
		}
		if (Input.GetKeyUp(KeyCode.Alpha8)){
			activeWarrior.Mount(0.5f);
		}
		if (Input.GetKeyUp(KeyCode.Alpha9)){
			activeWarrior.Unmount();
		}
		if (Input.GetKeyUp(KeyCode.Alpha0)){
			activeWarrior.DismissMount();
		}
			
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            SpellFilter sf = GetComponent<SpellFilter>();
            if (sf.slot0!=null)
            activeWarrior.GetWarriorController().SetSpell(sf.slot0, null, false, true);
        }
        else if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            SpellFilter sf = GetComponent<SpellFilter>();
            if (sf.slot1!=null)
            activeWarrior.GetWarriorController().SetSpell(sf.slot1, null, false, true);
        }
        else if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            SpellFilter sf = GetComponent<SpellFilter>();
            if (sf.slot2 != null)
            activeWarrior.GetWarriorController().SetSpell(sf.slot2, null, false, true);
        }
        else if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            SpellFilter sf = GetComponent<SpellFilter>();
            if (sf.prologueSpell!=null)
            activeWarrior.GetWarriorController().SetSpell(sf.prologueSpell, null, false, true);
        }
        else if (Input.GetKeyUp(KeyCode.Alpha5))
        {
            SpellFilter sf = GetComponent<SpellFilter>();
            if (sf.ultimateSpell != null)
            activeWarrior.GetWarriorController().SetSpell(sf.ultimateSpell, null, false, true);
        }
        #endif
	}
}
