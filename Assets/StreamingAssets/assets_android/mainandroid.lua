-- The game's Lua side as far as boot and the login scene need it: LuaSystem runs this file once
-- when it starts, and the C# side then reads these tables and calls these functions.

-- The panels that UIScreen loads by name: the prefab, the layer (UIPanelLayers: 0 fixed_wnd,
-- 10 Top) and gcFlag (PanelLogic.OnClickClose: -1 never unloads assets on close, 1 on every close).
UIPanelTemplate = {
	LoadingPanel = { assetPath = "Assets/Resources/UI/LoadingPanel.prefab", panelLayer = 10, gcFlag = -1 },
	MessageBoxPanel = { assetPath = "Assets/Resources/UI/MessageBoxPanel.prefab", panelLayer = 10, gcFlag = -1 },
	FlyIconPanel = { assetPath = "Assets/Resources/UI/FlyIconPanel.prefab", panelLayer = 10, gcFlag = -1 },
	LoginPanel = { assetPath = "Assets/Resources/UI/LoginPanel.prefab", panelLayer = 0, gcFlag = 1 },
	PveFightPanel = { assetPath = "Assets/Resources/UI/PveFightPanel.prefab", panelLayer = 0, gcFlag = 1 },
	PveFightBottomPanel = { assetPath = "Assets/Resources/UI/PveFightBottomPanel.prefab", panelLayer = 0, gcFlag = 1 },
	PveFightRightTopPanel = { assetPath = "Assets/Resources/UI/PveFightRightTopPanel.prefab", panelLayer = 0, gcFlag = 1 },
	StageBeaconPanel = { assetPath = "Assets/Resources/UI/StageBeaconPanel.prefab", panelLayer = 0, gcFlag = 1 },
}

-- A panel that a Lua script drives answers true here; every panel so far is driven by its C# class.
function OpenWnd(panel)
	return false
end

function CloseWnd(panel)
	return false
end

function RefreshWnd(panelName)
	return false
end

function ReOpenWnd(panel)
end

-- The logo prefab of a channel on the login panel; no channel has one.
function GetLogoPath(channel)
	return nil
end

-- The scene that the C# side entered last.
CurrentScene = 0

function OnEnterScene(entry)
	CurrentScene = entry
end

function OnSceneLoaded(entry)
	CurrentScene = entry
end

-- Whether the scene has what it waits for before the loading panel hides; nothing is waited for.
function OnSceneLoadedCheck()
	return true
end

function OnFinishLoading()
end

-- The text the loading panel shows while a scene loads: the scene's title.
function GLGetLoadingInfo()
	return Scene.title
end

function LuaGC()
	collectgarbage("collect")
end

-- The stages that LuaHelp.EnterStage enters: the scene of each part (SceneTemplate entries), the gold to loot,
-- the time limit (-1 none) and the star rules (ruleCode,... per star).
StageTemplate = {
	[101] = { title = "Stage 101", sceneEntryList = { "300101" }, rewardGold = 0, isTrivial = 0, timeLimit = -1,
		stageType = 1, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Defeat the wolf|0" },
}

-- The hero cards: the avatar (AvatarTemplate entry) and the body prefab, before and after awakening.
WarriorCardTemplate = {
	[1] = { avatarID = 1, avatarWaken = 1, warriorPath = "Assets/Resources/Units/Hero.prefab",
		warriorPathWaken = "Assets/Resources/Units/Hero.prefab", weapon = 0, weapon2 = 0, weaponWaken = 0, weaponWaken2 = 0 },
}

-- The weapon avatar of a hero card's hands (AvatarTemplate entry); 0 is none.
function GLWeaponAvatarEntry(cardEntry, weaponId, deifyLevel, isWaken, itemStars)
	return 0
end

function GLWeaponAvatarEntry2(cardEntry, weaponId, deifyLevel, isWaken, itemStars)
	return 0
end

-- Whether a function that opens at the given hero level is open; every function is.
function IsFunctionOpened(reqLevel)
	return true
end

function IsExpeditionFight()
	return false
end

-- The result of the last fight, as the level reports it.
BattleResult = {}

function OnBattleWin(secs, stars, starResult)
	BattleResult.win = stars
	BattleResult.starResult = starResult
end

function OnBattleLose(canRevive)
	BattleResult.lose = canRevive
end

function OnFinishStage(entry)
	BattleResult.finished = entry
end

-- The online battle kinds: the GvE stage's row, and the hooks that GvE, PK, tournament and world boss levels call.
StageTemplate[901] = { title = "GvE 901", sceneEntryList = { "300901" }, rewardGold = 0, isTrivial = 0, timeLimit = -1,
	stageType = 1, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Defeat the wolf|0" }

function OnGveBattleWin(secs, stars, starResult, stage)
	BattleResult.gveWin = stage
end

function OnTournamentResult(isWinner)
	BattleResult.tournamentWin = isWinner
end
