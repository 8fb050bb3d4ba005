// Keeps a hero's battle pet beside its owner (targetParent).
using UnityEngine;

public class FollowPetAIInBattle : MonoBehaviour
{
    public GameUnit targetParent;
    public float followDistance = 3f;
    public float teleportDistance = 15f;

    GameUnit pet;

    void Start()
    {
        // The unit this script drives is the nearest GameUnit on this object or a parent.
        pet = GetComponentInParent<GameUnit>();
    }

    void Update()
    {
        if (pet == null || pet.isDead || targetParent == null || targetParent.isDead || pet.isSpellProcessing)
        {
            return;
        }
        // The spot one unit behind the owner, along its facing.
        Vector3 place = targetParent.transform.position - targetParent.transform.forward;
        float gap = (targetParent.transform.position - pet.transform.position).magnitude;
        // Beyond teleportDistance the pet warps there; between followDistance and teleportDistance
        // it runs there; nearer, it stays put.
        if (gap > teleportDistance)
        {
            pet.SetPosition(place, true);
        }
        else if (gap > followDistance)
        {
            pet.RunTo(place, 0.5f, true);
        }
    }
}
