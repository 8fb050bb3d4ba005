/*
 * Turns a dying enemy's gold into pickup objects. It asks for the amount, then lets each allied
 * warrior adjust it through an OnGetGold message. It then drops either one coin with the whole
 * amount or, in multiplayer and PvP, several coins that share it. The callbacks are cleared
 * afterwards, so a second OnDead does nothing.
 */
using UnityEngine;
using System;

public class PveGoldLoot : MonoBehaviour {
	public Func<int> getGoldAmountFunc;
	public Action<int> collectedGoldFunc;

	public void OnDead()
	{
		if (getGoldAmountFunc!=null && collectedGoldFunc!=null)
		{
			int gold = getGoldAmountFunc();
			if (gold>0)
			{
				if (ControllerPvE.Instance!=null)
				{
					// One parameter object is passed to every warrior in turn, so each receiver
					// sees, and may change, the value left by the one before.
					GetGoldEventParam param = new GetGoldEventParam();
					param.gold = gold;
					var selfWarriors = ControllerPvE.Instance.selfWarriorsList;
					foreach( var wa in selfWarriors) {
						wa.SendMessage("OnGetGold", param, SendMessageOptions.DontRequireReceiver);
						gold = param.gold;
					}
				}

				if (FightMgr.curCreatorType == (int)CreatorType.MultiPlayer
				    || FightMgr.curCreatorType == (int)CreatorType.PVP )
				{
					// PvP 多人模式生成多个金币
					int num = FightMgr.curRandomGold;
					// The amount is split with integer division: 100 over 3 coins gives 33 each,
					// and a count of 0 drops nothing.
					for(int i = 0; i < num; i++ )
					{
						GameObject itemGo = new GameObject("LootItem");
						itemGo.layer = LayerMask.NameToLayer("Doodad");
						itemGo.transform.position = transform.position;
						itemGo.transform.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 180), 0));

						var c = itemGo.AddComponent<SphereCollider>();
						c.enabled = false;
						c.isTrigger = true;
						c.center = new Vector3(0, 0.5f, 0);
						c.radius = 0.5f;
						
						var item = itemGo.AddComponent<PveGoldLootItem>  ();
						// When a current level exists, the split uses the level's sceneGoldLast
						// instead of the adjusted gold.
						if(LevelPvE.current!=null)
                        {
							item.amount = LevelPvE.current.sceneGoldLast / num;
						}
						else
                        {
							item.amount = gold / num;
						}
						item.collectedGoldFunc = collectedGoldFunc;
						item.Drop();
						
						EffectCreator.CreateEffectAt(
							10002102,
							transform.position,
							transform.eulerAngles,
							go => { 
								// The effect is parented to the coin and moved onto its layer, so
								// it follows the coin.
								TransformEx.AttachTo(go.transform, itemGo.transform); 
								TypeExtention.SetLayerRecursively(go, itemGo.layer);
							},
							null);
					}
				}
				else
				{
					// 处理显示
					GameObject itemGo = new GameObject("LootItem");
					itemGo.layer = LayerMask.NameToLayer("Doodad");
					itemGo.transform.position = transform.position;
					itemGo.transform.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 180), 0));

					var c = itemGo.AddComponent<SphereCollider>();
					c.enabled = false;
					c.isTrigger = true;
					c.center = new Vector3(0, 0.5f, 0);
					c.radius = 0.5f;
					
					var item = itemGo.AddComponent<PveGoldLootItem>  ();
					// Outside multiplayer and PvP, the single coin carries the whole adjusted
					// amount.
					item.amount = gold;
					item.collectedGoldFunc = collectedGoldFunc;
					item.Drop();
					
					EffectCreator.CreateEffectAt(
						10002102,
						transform.position,
						transform.eulerAngles,
						go => { 
							TransformEx.AttachTo(go.transform, itemGo.transform);
							TypeExtention.SetLayerRecursively(go, itemGo.layer);
						},
						null);
				}
			}

			// remove notfy
			getGoldAmountFunc = null;
			collectedGoldFunc = null;
		}
		
	}

}
