/*
 * Draws a 32-pixel marker for each queued RoleShowNode on every OnGUI pass, red for enemies and
 * green otherwise. posX and posZ are used directly as screen coordinates from the top-left.
 * Callers fill the list through AddNode on the static Instance, which is set in Start, and empty
 * it with Reset.
 */
using LuaInterface;
using System.Collections.Generic;
using UnityEngine;

public class RoleShowNode
{
    public bool isEnemy = false;
    public float posX = 0;
    public float posZ = 0;
}

public class BattleRoleShow : MonoBehaviour
{
    public static BattleRoleShow Instance;
    public Texture red;
    public Texture green;
    public List<RoleShowNode> listRoleNode = new List<RoleShowNode>();


    void Start()
    {
        Instance = this;
    }

    public void Reset()
    {
        listRoleNode.Clear();
    }

    public void AddNode(RoleShowNode node)
    {
        listRoleNode.Add(node);
    }

    void OnGUI()
    {
        if (listRoleNode.Count <= 0)
            return;

        foreach (var node in listRoleNode)
        {
            if (node != null)
            {
                if (node.isEnemy)
                {
                    GUI.DrawTexture(new Rect(node.posX, node.posZ, 32, 32), red, ScaleMode.ScaleAndCrop, true);
                }
                else
                {
                    GUI.DrawTexture(new Rect(node.posX, node.posZ, 32, 32), green, ScaleMode.ScaleAndCrop, true);
                }
            }

        }

    }
}
