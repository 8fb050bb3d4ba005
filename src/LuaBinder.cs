/*
 * Registers wrapper classes with a Lua state on demand, one type name at a time. The first time
 * Bind sees a name, it records it in wrapList and appends "Wrap". It then dispatches through a
 * string switch to that wrapper's static Register, which receives the state pointer L. Later calls
 * with the same name return at once, so each wrapper is registered at most once while its name
 * stays in wrapList.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public static class LuaBinder
{
	/// <summary>
	/// Public, static and keyed by name only, not by L, so a name bound against one state is
	/// skipped for any other state until it is removed from this list; Contains is a linear scan.
	/// </summary>
	public static List<string> wrapList = new List<string>();

    public static void Bind(IntPtr L, string type = null)
    {
        // A null name, including the default argument, returns before anything is recorded.
        if (type == null)
        {
            return;
        }

		if(wrapList.Contains(type))
		{
			return;
		}
		
		// The name is recorded before the switch, so a name with no matching case is still stored
		// and every later call with it returns early.
		wrapList.Add(type);
		// Example: "UILabel" becomes "UILabelWrap" and reaches UILabelWrap.Register(L), while
		// passing "UILabelWrap" would become "UILabelWrapWrap" and match nothing.
		type = type + "Wrap";
		
		// Matching is exact and case-sensitive, and there is no default branch, so an unmatched
		// name does nothing further and raises no error.
		switch (type)
		{		
			// Each case hands the same L to that wrapper's Register; the cases are listed
			// alphabetically, which has no effect on which one matches.
			case "AvatarLoaderWrap" : AvatarLoaderWrap.Register(L); break;
			case "AvatarTemplateWrap" : AvatarTemplateWrap.Register(L); break;
			case "BowScrollViewItemWrap" : BowScrollViewItemWrap.Register(L); break;
			case "BowScrollViewWrap" : BowScrollViewWrap.Register(L); break;
			case "CalcSpellWrap" : CalcSpellWrap.Register(L); break;
			case "CameraWrap" : CameraWrap.Register(L); break;
			case "CityBuildingWrap" : CityBuildingWrap.Register(L); break;
			case "DoodadWrap" : DoodadWrap.Register(L); break;
			case "FlingCardWrap" : FlingCardWrap.Register(L); break;
			case "FlyIconPanelWrap" : FlyIconPanelWrap.Register(L); break;
			case "GameSettingWrap" : GameSettingWrap.Register(L); break;
			case "HudTargetWrap" : HudTargetWrap.Register(L); break;
			case "InputWrap" : InputWrap.Register(L); break;
			case "LitSlideViewIndicatorWrap" : LitSlideViewIndicatorWrap.Register(L); break;
			case "LitUIDragScrollViewWrap" : LitUIDragScrollViewWrap.Register(L); break;
			case "LitUIScrollViewItemWrap" : LitUIScrollViewItemWrap.Register(L); break;
			case "LitUIScrollViewWrap" : LitUIScrollViewWrap.Register(L); break;
			case "LitUISlideViewItemWrap" : LitUISlideViewItemWrap.Register(L); break;
			case "LitUISlideViewWrap" : LitUISlideViewWrap.Register(L); break;
			case "LitUITouchLuaEventWrap" : LitUITouchLuaEventWrap.Register(L); break;
			// Adding a wrapper needs a case whose label is the type name plus "Wrap"; without one,
			// Bind records the name and registers nothing.
			case "LuaBehaviourWrap" : LuaBehaviourWrap.Register(L); break;
			case "LuaHelpWrap" : LuaHelpWrap.Register(L); break;
			case "LuaUnitWrap" : LuaUnitWrap.Register(L); break;
			case "MessageBoxPanelWrap" : MessageBoxPanelWrap.Register(L); break;
			case "MiddleScrollViewItemWrap" : MiddleScrollViewItemWrap.Register(L); break;
			case "MiddleScrollViewWrap" : MiddleScrollViewWrap.Register(L); break;
			case "MultiLevelPassiveSpellWrap" : MultiLevelPassiveSpellWrap.Register(L); break;
			case "NormalSpellBaseWrap" : NormalSpellBaseWrap.Register(L); break;
			case "ObjectVectorWrap" : ObjectVectorWrap.Register(L); break;
			case "PanelCtrlMgrWrap" : PanelCtrlMgrWrap.Register(L); break;
			case "PanelLogicWrap" : PanelLogicWrap.Register(L); break;
			case "PanelStackWrap" : PanelStackWrap.Register(L); break;
			case "PassiveSpellBaseWrap" : PassiveSpellBaseWrap.Register(L); break;
			case "PassiveSpellFilterEntryWrap" : PassiveSpellFilterEntryWrap.Register(L); break;
			case "PassiveSpellFilterWrap" : PassiveSpellFilterWrap.Register(L); break;
			case "PlayerPrefsWrap" : PlayerPrefsWrap.Register(L); break;
			case "PlayerUtilityWrap" : PlayerUtilityWrap.Register(L); break;
			case "PropertyEffectQueueWrap" : PropertyEffectQueueWrap.Register(L); break;
			case "RangedSpellBaseWrap" : RangedSpellBaseWrap.Register(L); break;
			case "RoleCreateWrap" : RoleCreateWrap.Register(L); break;
			case "SceneWrap" : SceneWrap.Register(L); break;
			case "SoundManagerWrap" : SoundManagerWrap.Register(L); break;
			case "SoundSourceWrap" : SoundSourceWrap.Register(L); break;
			case "SpellBaseWrap" : SpellBaseWrap.Register(L); break;
			case "SpellFilterWrap" : SpellFilterWrap.Register(L); break;
			case "TextureExWrap" : TextureExWrap.Register(L); break;
			case "TipsSkillInfoWrap" : TipsSkillInfoWrap.Register(L); break;
			case "TweenAlphaWrap" : TweenAlphaWrap.Register(L); break;
			case "TweenColorWrap" : TweenColorWrap.Register(L); break;
			case "TweenPositionWrap" : TweenPositionWrap.Register(L); break;
			case "TweenScaleWrap" : TweenScaleWrap.Register(L); break;
			case "TypewriterEffectWrap" : TypewriterEffectWrap.Register(L); break;
			// Bind itself registers only the wrapper for the given name, so any related names must
			// be passed in their own calls.
			case "UIBasicSpriteWrap" : UIBasicSpriteWrap.Register(L); break;
			case "UIButtonColorWrap" : UIButtonColorWrap.Register(L); break;
			case "UIButtonWrap" : UIButtonWrap.Register(L); break;
			case "UICenterOnChildWrap" : UICenterOnChildWrap.Register(L); break;
			case "UIEffectMovetoAnimationWrap" : UIEffectMovetoAnimationWrap.Register(L); break;
			case "UIEffectWrap" : UIEffectWrap.Register(L); break;
			case "UIEventLuaTriggerWrap" : UIEventLuaTriggerWrap.Register(L); break;
			case "UIGridWrap" : UIGridWrap.Register(L); break;
			case "UIInputWrap" : UIInputWrap.Register(L); break;
			case "UILabelNumberAnimationWrap" : UILabelNumberAnimationWrap.Register(L); break;
			case "UILabelWrap" : UILabelWrap.Register(L); break;
			case "UIListViewGroupWrap" : UIListViewGroupWrap.Register(L); break;
			case "UIMaskedTextureWrap" : UIMaskedTextureWrap.Register(L); break;
			case "UIMultiLabelWrap" : UIMultiLabelWrap.Register(L); break;
			case "UIPanelWrap" : UIPanelWrap.Register(L); break;
			case "UIPlayTweenWrap" : UIPlayTweenWrap.Register(L); break;
			case "UIPopupListWrap" : UIPopupListWrap.Register(L); break;
			case "UIPressContinueEventWrap" : UIPressContinueEventWrap.Register(L); break;
			case "UIProgressBarWrap" : UIProgressBarWrap.Register(L); break;
			case "UIRectWrap" : UIRectWrap.Register(L); break;
			case "UISceneBoxWrap" : UISceneBoxWrap.Register(L); break;
			case "UIScreenMaskWrap" : UIScreenMaskWrap.Register(L); break;
			case "UIScrollViewWrap" : UIScrollViewWrap.Register(L); break;
			case "UISliderAnimationWrap" : UISliderAnimationWrap.Register(L); break;
			case "UISliderWrap" : UISliderWrap.Register(L); break;
			case "UISpriteWrap" : UISpriteWrap.Register(L); break;
			case "UITableWrap" : UITableWrap.Register(L); break;
			case "UITextureWrap" : UITextureWrap.Register(L); break;
			case "UIToggleWrap" : UIToggleWrap.Register(L); break;
			case "UITweenerWrap" : UITweenerWrap.Register(L); break;
			case "UIUtilityWrap" : UIUtilityWrap.Register(L); break;
			case "UIWidgetContainerWrap" : UIWidgetContainerWrap.Register(L); break;
			case "UIWidgetWrap" : UIWidgetWrap.Register(L); break;
			case "UIWrapContentWrap" : UIWrapContentWrap.Register(L); break;
			case "WarriorLoaderWrap" : WarriorLoaderWrap.Register(L); break;
			// After the matching Register returns, Bind ends. An exception thrown by Register
			// reaches the caller with the name already in wrapList, so a later call with that name
			// is skipped.
			case "WorldMapBuildingHudPanelWrap" : WorldMapBuildingHudPanelWrap.Register(L); break;
		}
    }
}
