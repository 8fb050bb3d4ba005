// Removes an effect's GameObject lifetime seconds after it starts (never, when lifetime is not positive).
using UnityEngine;

public class EffectAutoDestruct : MonoBehaviour
{
    public static int existAutoEffect = 0;

    public float lifetime = 0f;
    public bool enableBreak = false;

    private float elapsed;
    private bool counted;

    void Start()
    {
        existAutoEffect++;
        counted = true;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (lifetime > 0f && elapsed >= lifetime)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (counted && existAutoEffect > 0)
        {
            existAutoEffect--;
        }
    }
}
