/*
 * Sends a loot object towards the Target_LootItem marker of the fight HUD, choosing the panel by
 * PveFightPanel's isUseNewUiRule. Start projects the marker through the UI camera to a screen
 * point and back through the main camera into world space. It then sets a midpoint raised above
 * the start by the height gap divided by heightRate. Update eases up to that midpoint, then eases
 * towards the target while shrinking, and destroys the object on arrival or when the marker is
 * gone.
 */
using System;
using UnityEngine;

public class FlyingObjectToUI : MonoBehaviour
{
    private Transform target;

    private Vector3 targetScreenPos;

    private float elapsed;

    private Vector3 startPos;

    private Vector3 midPos;

    private Vector3 startScale;

    private Vector3 targetPos;

    public float flyTime = 1f;

    public float midTimePerc = 0.4f;

    public float heightRate = 2f;

    private void Start()
    {
        if (PveFightPanel.instance != null && PveFightPanel.instance.isUseNewUiRule)
        {
            target = UIUtility.FindPanelChildTransform("CJYX2_PveFightPanel", "Target_LootItem");
        }
        else
        {
            target = UIUtility.FindPanelChildTransform("PveFightRightTopPanel", "Target_LootItem");
        }
        if (target == null)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        if (UICamera.currentCamera == null || Camera.main == null)
        {
            base.enabled = false;
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        // The screen point keeps its z, the depth from the UI camera, which the main camera reuses
        // as depth. In the second leg it is unprojected again every frame, so the target follows
        // main-camera movement.
        targetScreenPos = UICamera.currentCamera.WorldToScreenPoint(target.position);
        targetPos = Camera.main.ScreenToWorldPoint(targetScreenPos);
        startScale = base.transform.localScale;
        startPos = base.transform.position;
        float heightDiff = Mathf.Abs(targetPos.y - startPos.y);
        midPos = startPos + new Vector3(0f, heightDiff / heightRate, 0f);
    }

    private void Update()
    {
        if (target == null)
        {
            base.enabled = false;
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < flyTime * midTimePerc)
        {
            float t = elapsed / (flyTime * midTimePerc);
            base.transform.position = Vector3.Lerp(startPos, midPos, Mathf.Sin(t * (float)Math.PI / 2f));
            return;
        }
        float t2 = (elapsed - flyTime * midTimePerc) / (flyTime * (1f - midTimePerc));
        targetPos = Camera.main.ScreenToWorldPoint(targetScreenPos);
        base.transform.position = Vector3.Lerp(midPos, targetPos, 1f - Mathf.Cos(t2 * (float)Math.PI / 2f));
        // Scale shrinks linearly to a third of its start at arrival; at t2 = 0.75 it is half.
        base.transform.localScale = (1f - t2 / 1.5f) * startScale;
        if (t2 > 1f)
        {
            base.enabled = false;
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
