/*
 * Plays a camera cut-in. A temporary camera, copied from the main camera, glides to
 * targetTransform and holds there for duration. It then runs the optional focus action and
 * trigger, glides back and is destroyed. DoAction builds the camera, and the motion coroutine owns
 * isBusy, the UI and the disabled main camera, restoring them at the end.
 */
using System.Collections;
using UnityEngine;

public class Action3 : SceneActionBase
{
    public Transform targetTransform;
    public float motionTime = 1.0f;
    public float duration = 3.0f;
    public bool isHideUI = false;
    public SceneActionBase FocusAction = null;
    public TriggerFromAction FocusTrigger = null;

    protected Transform trans;
    private Camera _main = null;

    public override void DoAction()
    {
        // Without a main camera nothing happens and isBusy is never raised.
        if (Camera.main == null) return;

        if (UltimateSpellEffect.UltimateSpellRef > 0)
        {
            Warrior[] warriors = GameObject.FindObjectsOfType<Warrior>();
            foreach (var warrior in warriors)
            {
                if (warrior.inUltimateSpeed)
                {
                    warrior.EndUltimateSpeed();
                }
            }
        }

        _main = Camera.main;
        GameObject mainScene = new GameObject();
        Camera cameraMainScene = mainScene.AddComponent<Camera>();
        mainScene.transform.position = Camera.main.transform.position;
        mainScene.transform.rotation = Camera.main.transform.rotation;
        // One depth above the main camera so the copy draws on top; the copied settings keep the
        // switch from being visible.
        cameraMainScene.depth = Camera.main.depth + 1;
        cameraMainScene.clearFlags = Camera.main.clearFlags;
        cameraMainScene.cullingMask = Camera.main.cullingMask;
        cameraMainScene.fieldOfView = Camera.main.fieldOfView;
        cameraMainScene.backgroundColor = Camera.main.backgroundColor;

        trans = cameraMainScene.transform;

        StartCoroutine(motion());
    }

    IEnumerator motion()
    {
        isBusy = true;

        if (isHideUI)
        {
            UIUtility.SetScreenVisible(false);
        }
        UIUtility.ShowHUDRoot(false);
        // The main camera is disabled but not moved, so its transform is a fixed start and end
        // pose for both glides.
        _main.enabled = false;

        //lerp镜头位置，旋转，到指定时间等待
        float timer = 0;
        // The loop ends once timer passes motionTime, so the two lines after it snap to the exact
        // target; for example, motionTime 1 and timer 0.5 gives the halfway pose.
        while (timer <= motionTime)
        {
            Vector3 pos = Vector3.Lerp(_main.transform.position, targetTransform.position, timer / motionTime);
            Quaternion rot = Quaternion.Lerp(_main.transform.rotation, targetTransform.rotation, timer / motionTime);
            trans.position = pos;
            trans.rotation = rot;
            timer += Time.deltaTime;
            yield return null;
        }
        trans.position = targetTransform.position;
        trans.rotation = targetTransform.rotation;

      
        yield return new WaitForSeconds(duration);

        // 镜头切到场景中聚焦部分中的特写部分
        if (FocusAction != null)
        {
            // FocusAction is started but not awaited; only FocusTrigger holds the sequence until
            // isTriggerFinished turns true.
            FocusAction.DoAction();
        }

        if (FocusTrigger != null)
        {
            FocusTrigger.StartTrigger();
            while (!FocusTrigger.isTriggerFinished)
            {
                yield return null;
            }
        }

        timer = 0;
        // No final snap follows this glide because the temporary camera is destroyed right after
        // it.
        while (timer <= motionTime)
        {
            Vector3 pos = Vector3.Lerp(targetTransform.position, _main.transform.position, timer / motionTime);
            Quaternion rot = Quaternion.Lerp(targetTransform.rotation, _main.transform.rotation, timer / motionTime);
            trans.position = pos;
            trans.rotation = rot;
            timer += Time.deltaTime;
            yield return null;
        }

        GameObject.Destroy(trans.gameObject);
        _main.enabled = true;
        if (isHideUI)
        {
            UIUtility.SetScreenVisible(true);
        }
        UIUtility.ShowHUDRoot(true);
        isBusy = false;
    }
}
