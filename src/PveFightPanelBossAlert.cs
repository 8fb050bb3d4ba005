/*
 * Once a Creature on the same object has existed for just over a second, registers it once in
 * PveFightPanel.bossList and passes it to the guide-stage panel when one exists; without a
 * Creature the component removes itself.
 */
using UnityEngine;

public class PveFightPanelBossAlert : MonoBehaviour
{
	public int bossPriority;

	public float alertRadius;

	private Creature creature;

	public bool triggered;

	private float searchPlayerTimer;

	public PveFightPanelBossAlert()
	{
		this.alertRadius = 8f;
	}

	private void Start()
	{
		this.creature = base.GetComponent<Creature>();
		// Without a Creature, Update would dereference null, so the component disables and
		// destroys itself.
		if (this.creature == null)
		{
			base.enabled = false;
			UnityEngine.Object.Destroy(this);
			return;
		}
	}

	private void OnDestroy()
	{
		PveFightPanel.ClearBossList();
	}

	private void Update()
	{
		if (this.triggered)
		{
			return;
		}
		this.searchPlayerTimer += Time.deltaTime;
		if (this.searchPlayerTimer > 1f)
		{
			this.searchPlayerTimer = 0f;
			BossCreature bossCreature = new BossCreature(this.creature, this.creature.bossPriority);
			// The key is pid when nonzero, else creatureEntry; an existing entry under that key is
			// replaced, not duplicated.
			int key = this.creature.creatureEntry;
			if (this.creature.pid != 0)
			{
				key = this.creature.pid;
			}
			if (!PveFightPanel.bossList.ContainsKey(key))
			{
				PveFightPanel.bossList.Add(key, bossCreature);
			}
			else
			{
				PveFightPanel.bossList[key] = bossCreature;
			}
			if (GuideStageFightPanel.instance != null)
			{
				GuideStageFightPanel.instance.SetBoss(this.creature);
			}
			this.triggered = true;
		}
	}
}
