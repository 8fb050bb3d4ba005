/*
 * Drives a HUD marker for one city building. Once the main player exists, it loads the building's
 * icon and name from Lua template data. Each frame it hides everything while the camera's root is
 * inactive; otherwise it tests whether the target lies inside the viewport. Inside, the marker
 * stays opaque and the arrow hides; outside, the arrow aims at the target while the hero moves,
 * and the marker fades when the hero stops. Update and ComputeArrow share lastMainWarriorPosition,
 * and ComputeArrow reads it before Update refreshes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class CityBuildingHudPanel : HudPanelLogic
{
    public UITexture texIcon;

    public GameObject goArrow;

    public GameObject sub;
    public UILabel nameLabel;

    private Vector3 lastMainWarriorPosition = Vector3.zero;

    private TweenAlpha alphaTweener;

    private void Awake()
    {
        // Builds a one-second fade to alpha 0, then disables it at once so nothing fades on spawn;
        // FadeOut and Show later restart or reset this same tweener.
        alphaTweener = TweenAlpha.Begin(this.gameObject, 1, 0.0f);
        alphaTweener.enabled = false;
    }

    private IEnumerator Start()
    {

        // Waits frame by frame until the main player exists, because the template lookup below
        // depends on it.
        while (Player.mainPlayer == null)
        {
            yield return null;
            continue;
        }

        lastUpdateStateTime = Time.time;
        disableIfInvisible = true;
        staySideIfInvisible = false;

        CityBuilding building = hudTarget.hudPanelParam as CityBuilding;

        if (building == null || Player.mainPlayer == null)
            yield break;

        var tbl = TemplateLuaData.GetUITextureTemplateData(building.buildingName);
        if (tbl != null)
        {
            this.texIcon.MainTexture = new TextureEx((string)tbl["assetPath"], null);
            this.nameLabel.text = (string)tbl["description"];
        }
    }

    private void UpdateFriendBoss()
    {
    }

    private void UpdateMailTip()
    {
    }

    private void UpdatePKTip()
    {
    }

    private void UpdateAchievement()
    {
    }

    private void RankingListTip()
    {

    }

    private void UpdateWingtowerTip()
    {
    }

    private float lastUpdateStateTime;

    private void UpdateState() {
        //强制每1秒更新一次，优化性能
        if (Time.time - lastUpdateStateTime < 1.0f) return;

        CityBuilding building = hudTarget.hudPanelParam as CityBuilding;

        if (building == null || Player.mainPlayer == null)
            return;

        // The timestamp only advances when a building and player are present; otherwise the
        // one-second check passes again on every later frame.
        lastUpdateStateTime = Time.time;

    }

    public override void Update() {
        base.Update();

        // The early return also skips refreshing lastMainWarriorPosition, so the next visible
        // frame compares against an older hero position.
        if (!this.gameCamera.transform.root.gameObject.activeSelf)
        {
            this.texIcon.gameObject.SetActive(false);
            this.nameLabel.gameObject.SetActive(false);
            this.goArrow.SetActive(false);
            return;
        }
        else if (!this.texIcon.gameObject.activeSelf)
        {
            this.texIcon.gameObject.SetActive(true);
        }
        if (!this.nameLabel.gameObject.activeSelf)
        {
            this.nameLabel.gameObject.SetActive(true);
        }

        // ComputeArrow returns while the arrow is inactive, so an arrow switched on this frame
        // gets its first rotation on the next frame.
        ComputeArrow();

        var pos = gameCamera.WorldToViewportPoint(hudTarget.GetHudWorldPosition());

        // The bounds are strict, so a viewport point at exactly 0 or 1 counts as off screen, as
        // does x 0.5 with y 1.2.
        if (pos.x < 1.0f && pos.x > 0.0f && pos.y < 1.0f && pos.y > 0.0f)
        {
            Show();
            if (goArrow.activeSelf) goArrow.SetActive(false);
        }
        else
        {
            // Unity's Vector3 equality tolerates tiny differences, so near-identical positions
            // count as "not moved".
            if (CityWarriorController.warriorPosition == lastMainWarriorPosition) //英雄没动
            {
                FadeOut();
            }
            else
            {//英雄动了
                if (!goArrow.activeSelf) goArrow.SetActive(true);
                Show();
            }
        }


        lastMainWarriorPosition = CityWarriorController.warriorPosition;
    }

    private void FadeOut() {
        // The fade starts only from full opacity with the tween idle, so later frames neither
        // restart it nor replay it once it reaches 0.
        if (alphaTweener.value == 1 && !alphaTweener.enabled) {
            alphaTweener.enabled = true;
            alphaTweener.ResetToBeginning();
            alphaTweener.PlayForward();
        }
    }

    private void Show() {
        // Disabling and resetting stops any fade midway and snaps the alpha back to its starting
        // value.
        if (alphaTweener.value != 1) {
            alphaTweener.enabled = false;
            alphaTweener.ResetToBeginning();
        }
    }

    private void ComputeArrow() {
        if (goArrow == null || !goArrow.activeSelf)
            return;

        var enemyScreenPos =
            gameCamera.WorldToScreenPoint(hudTarget.GetHudWorldPosition());

        // A point behind the camera gets negative z and mirrored coordinates; flipping restores
        // the side, e.g. width 1920 turns x 300 into 1620.
        if (enemyScreenPos.z < 0) {
            enemyScreenPos.x = Screen.width - enemyScreenPos.x;
            enemyScreenPos.y = Screen.height - enemyScreenPos.y;
        }

        var selfScreenPos =
            gameCamera.WorldToScreenPoint(lastMainWarriorPosition);

        var dir = (enemyScreenPos - selfScreenPos).normalized;

        // A zero x component leaves the previous rotation in place.
        if (dir.x == 0.0f)
            return;

        float angle = Mathf.Atan2(dir.y, dir.x);
        var eulerAngles = Vector3.forward * Mathf.Rad2Deg * angle;
        // Atan2 measures from the +x axis, so direction (1,0) gives an angle of 0 and a z rotation
        // of -90.
        eulerAngles.z -= 90;

        goArrow.transform.localRotation = Quaternion.Euler(eulerAngles);
    }
}
