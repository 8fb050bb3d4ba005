// The city scene's script.
using UnityEngine;

public class CityScript : MonoBehaviour
{
    public static CityScript Instance;

    public Transform spawnPoint;
    public Camera gameCamera;

    /// <summary>
    /// False only while a captain is loading.
    /// </summary>
    bool ready;

    public static bool IsCityReady()
    {
        return Instance != null && Instance.ready;
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Without a spawn point the hero appears at this object's own position.
        Transform at = spawnPoint != null ? spawnPoint : transform;
        SpawnCaptain(Player.mainPlayer, at.position, at.rotation);
    }

    public void OnWarriorCaptainChanged(Player player)
    {
        // The new captain takes the old hero's last position, facing the identity rotation.
        SpawnCaptain(player, CityWarriorController.warriorPosition, Quaternion.identity);
    }

    void SpawnCaptain(Player player, Vector3 pos, Quaternion rot)
    {
        WarriorCard card = player == null ? null : player.captainWarriorCard;
        // No player or no captain card leaves the city ready with no hero.
        if (card == null)
        {
            ready = true;
            return;
        }
        ready = false;
        WarriorLoader.LoadWarriorAsync(card, pos, rot, delegate(Warrior warrior)
        {
            // The load can finish after this script is destroyed; Unity's == then reports null,
            // and the loaded hero is destroyed instead of being left in the scene.
            if (this == null)
            {
                Destroy(warrior.gameObject);
                return;
            }
            warrior.gameObject.AddMissingComponent<WarriorController>();
            // Adding this controller runs its Awake, which sets the static warrior handles.
            warrior.gameObject.AddMissingComponent<CityWarriorController>().gameCamera = gameCamera != null ? gameCamera : Camera.main;
            warrior.EquipWeaponSoul();
            if (player.mountCard != null)
            {
                warrior.MountImmediately(false);
            }
            KofJoystickEvent.OnWarriorLoaded(warrior);
            PlayerWalkManager.Instance().OnWarriorLoad(warrior, card);
            PlayerWalkManager.Instance().CheckAllWarrior();
            ready = true;
        });
    }

    void OnDestroy()
    {
        // Clears the static only if a later city script has not replaced it.
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
