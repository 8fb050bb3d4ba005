-- The game's Lua side as far as boot and the login scene need it: LuaSystem runs this file once
-- when it starts, and the C# side then reads these tables and calls these functions.

-- The panels that UIScreen loads by name: the prefab, the layer (UIPanelLayers: 0 fixed_wnd,
-- 10 Top) and gcFlag (PanelLogic.OnClickClose: -1 never unloads assets on close, 1 on every close).
UIPanelTemplate = {
	LoadingPanel = { assetPath = "Assets/Resources/UI/LoadingPanel.prefab", panelLayer = 10, gcFlag = -1 },
	MessageBoxPanel = { assetPath = "Assets/Resources/UI/MessageBoxPanel.prefab", panelLayer = 10, gcFlag = -1 },
	FlyIconPanel = { assetPath = "Assets/Resources/UI/FlyIconPanel.prefab", panelLayer = 10, gcFlag = -1 },
	LoginPanel = { assetPath = "Assets/Resources/UI/LoginPanel.prefab", panelLayer = 0, gcFlag = 1 },
	PostPanel = { assetPath = "Assets/Resources/UI/PostPanel.prefab", panelLayer = 0, gcFlag = 1 },
	WaitPanel = { assetPath = "Assets/Resources/UI/WaitPanel.prefab", panelLayer = 10, gcFlag = -1 },
	PveFightPanel = { assetPath = "Assets/Resources/UI/PveFightPanel.prefab", panelLayer = 0, gcFlag = 1 },
	PveFightBottomPanel = { assetPath = "Assets/Resources/UI/PveFightBottomPanel.prefab", panelLayer = 0, gcFlag = 1 },
	PveFightRightTopPanel = { assetPath = "Assets/Resources/UI/PveFightRightTopPanel.prefab", panelLayer = 0, gcFlag = 1 },
	StageBeaconPanel = { assetPath = "Assets/Resources/UI/StageBeaconPanel.prefab", panelLayer = 0, gcFlag = 1 },
	-- a list panel for scripts: PanelCtrlMgr's control "List" is a LitUIScrollView whose rows are labels
	ListPanel = { assetPath = "Assets/Resources/UI/ListPanel.prefab", panelLayer = 0, gcFlag = 1 },
}

-- The fight's pause and dead panels.
UIPanelTemplate.LevelPausedPanel = { assetPath = "Assets/Resources/UI/LevelPausedPanel.prefab", panelLayer = 0, gcFlag = 1 }
UIPanelTemplate.PveDeadPanel = { assetPath = "Assets/Resources/UI/PveDeadPanel.prefab", panelLayer = 0, gcFlag = 1 }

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

-- The login. OnLoginBegin asks the game server's HTTP API (the Lua form of ProcessHttpRequest.php: the request as a
-- query in d, the reply a Lua chunk that returns the message) for the player; an account without a role makes it in
-- the registration scene first. Then the player is created, the game server logged in over TCP and the city entered.
LoginData = {}

function OnLoginBegin(name, serverToken, sdkToken)
	LoginData = { account = name, token = serverToken, sdkToken = sdkToken, role = 1 }
	SendLoginRequest(1, "")
end

function SendLoginRequest(action, params)
	LuaHelp.Request("http://" .. LuaHelp.serverUrl .. "/v1/ProcessHttpRequest.php?d=", "MsgType=1&Action=" .. action ..
		"&account=" .. LuaHelp.EscapeURL(LoginData.account) .. "&token=" .. LuaHelp.EscapeURL(LoginData.token) ..
		"&serverid=" .. LuaHelp.ServerID .. params, false)
end

-- The handlers of the server's messages by "MsgType_Action".
HttpMsgHandlers = {}

-- The player's data (uid, token, idservice, wbid, title, the HeroData fields, the card of its hero, who leads its team)
-- and the game server's ip and port; it has no name while the account has no role.
HttpMsgHandlers["1_1"] = function(msg)
	if msg.name == "" then
		RoleCreate.luaFunction = "OnRoleTurned"
		Scene.LoadScene(Scene.REGIST_ID, function() end)
		return
	end
	PlayerUtility.CreatePlayer(msg)
	LuaHelp.SetWarriors('{"_warriors":[{"entry":' .. msg.card .. '}]}')
	LuaHelp.SetTeam({ msg.card })
	LoginData.loggedIn = true
	LuaHelp.ConnectTcp(msg.ip, msg.port)
	Scene.LoadScene(Scene.CITY_ID, function() end)
end

HttpMsgHandlers["1_21"] = HttpMsgHandlers["1_1"]

-- The registration scene's carousel reports the role in front (1-based).
function OnRoleTurned(slot)
	LoginData.role = slot
end

-- Makes the role with the chosen name; the server answers with the player's data.
function CreateRole(name)
	SendLoginRequest(21, "&name=" .. LuaHelp.EscapeURL(name) .. "&role=" .. LoginData.role)
end

-- A message of the server for Lua (a Lua chunk); WebRequest reads the result as the error code, 0 for none.
-- HttpManager hands the MsgType of a message its own class took: nothing is left for Lua.
function ProcessHttpMsg(content)
	if type(content) ~= "string" then
		return 0
	end
	local chunk, err = load(content)
	if chunk == nil then
		LuaHelp.LogError(err)
		return 1001
	end
	local msg = chunk()
	if msg.code ~= nil and msg.code ~= 0 then
		return msg.code
	end
	local handler = HttpMsgHandlers[msg.MsgType .. "_" .. msg.Action]
	if handler ~= nil then
		handler(msg)
	end
	return 0
end

-- A message of the JSON gateway; no message of it is handled yet.
function ProcessTcpJsonMsg(text)
	LuaHelp.Log(text)
end

-- Whether a dropped gateway connection asks to log in again: once a player is in.
function GetLoginFlag()
	return LoginData.loggedIn == true
end

-- The gateway's login again, on the player's retry.
function SendReLogin()
	LuaHelp.SendTcpJsonMsg(string.format('{"MsgType":1,"Action":2,"account":"%s","token":"%s"}', LoginData.account, LoginData.token))
end

function OnServerReLogin()
	LuaHelp.Log("The game server took the login again.")
end

-- The C# side leaves for the login scene; the session ends.
function OnLogout()
	LoginData = {}
end

-- The login panel's own server list is used.
function OnClickLoginServer()
	return false
end

-- The scene that the C# side entered last.
CurrentScene = 0

function OnEnterScene(entry)
	CurrentScene = entry
	if entry == 700004 then
		LuaHelp.SetFightPlayers(GuideTeam)
	end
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

-- Chat (ChatPanel, UIChatItem): the panel's row; every player may talk on the world, team and battle channels
-- and whisper, no guild is joined, and a message goes when it has text. WhisperMessages keeps what the panel
-- last told of the whispers: the partner shown, how many partners wrote unread messages, and the partner's count.
UIPanelTemplate.ChatPanel = { assetPath = "Assets/Resources/UI/ChatPanel.prefab", panelLayer = 0, gcFlag = -1 }
WhisperMessages = {}

function CheckChat(channel, text, extra)
	return text ~= nil and text ~= ""
end

function CheckTalkLimitLv()
	return true
end

function IsInGuild()
	return false
end

function IsBattleChatChannelOpen(channel)
	return true
end

function SendTalkWChannelOnceMsg()
end

function OnWhisperMessage(playerId, unreadPlayers, count)
	WhisperMessages = { player = playerId, unread = unreadPlayers, count = count }
end

function OnGVEMessage(count)
end

function FormatServerID(id)
	return id
end

-- The app came back after more than 3 minutes away (GameProcedure.OnApplicationFocus): the minutes are kept.
AwayMinutes = 0

function OnApplicationFocus(minutes)
	AwayMinutes = minutes
end

-- The text the loading panel shows while a scene loads: the scene's title.
function GLGetLoadingInfo()
	return Scene.title
end

function LuaGC()
	collectgarbage("collect")
end

-- The message texts that the C# side reads by key (TemplateLuaData.GetMessageFromLua); {0}, {1} take its values.
MessageTemplate = {
	errorAgreeCheck = "Agree to the user agreement first.",
	QuitFightTip = "Tap again to leave the fight.",
	JJC_AUTO_FIGHT = "Auto fight is on in the arena.",
	recommendAtk0 = "Any attack type does.",
	recommendAtk1 = "Physical attack is recommended.",
	recommendAtk2 = "Magic attack is recommended.",
	ui_gve_stage_progress_info = "{0}/{1}",
	Magic_immune = "Magic immune",
	Physic_immune = "Physical immune",
	FightLvDesc1 = "You are {0} levels above the enemy.",
	FightLvDesc2 = "You are {0} levels below the enemy.",
	FightLvDesc3 = "You are at the enemy's level.",
	FightAttrDesc = "Attributes {0}",
	pkBuffDesc1 = "Losing streak {0}: buff level {1}",
	pkBuffDesc2 = "Winning streak {0}: buff level {1}",
	pkServer1 = " (server {0})",
	LevelDesc = "Level ",
	WBAddDmg = "Damage +{0}{1}",
	WBAutoJoinFightTip = "You will join the fight by yourself.",
	WBTeamButAutoJoinFight = "Your team joins the fight by itself.",
	WB_Chat_ServerName = "[Server {0}]",
	WB_IsHangUp = "Auto fight is on.",
	WB_MimeOtherOccupying = "Someone else is taking this point.",
	WB_RemainTime = "{0:00}:{1:00}",
}

-- The stages that LuaHelp.EnterStage enters: the scene of each part (SceneTemplate entries), the gold to loot,
-- the time limit (-1 none) and the star rules (ruleCode,... per star).
StageTemplate = {
	[101] = { title = "Stage 101", sceneEntryList = { "300101" }, rewardGold = 100, isTrivial = 0, timeLimit = -1,
		stageType = 1, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Assets/Resources/UI/Textures/StageTarget.png|1" },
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

-- Whether the fight is the expedition's, fought in its own scene.
function IsExpeditionFight()
	return Scene.entry == Scene.EXPEDITION_ID
end

-- The result of the last fight, as the level reports it.
BattleResult = {}

function OnBattleWin(secs, stars, starResult)
	BattleResult.win = stars
	BattleResult.starResult = starResult
end

-- a fight that may go on offers the dead panel: LuaHelp.Revive() brings the team back, its buttons restart or leave
function OnBattleLose(canRevive)
	BattleResult.lose = canRevive
	if canRevive then
		UIUtility.ShowPanel("PveDeadPanel")
	end
end

function OnFinishStage(entry)
	BattleResult.finished = entry
end

-- The stage hooks of the level code: a creature killed (its CreatureTemplate row) and the time running out.
function OnCreatureKilled(entry, creature)
	BattleResult.killed = (BattleResult.killed or 0) + 1
end

function OnGameTimeOut()
	BattleResult.timeout = true
end

-- The online battle kinds (GvE, club stage, world battle, tournament): their rows, content and result hooks.
StageTemplate[901] = { title = "GvE 901", sceneEntryList = { "300901" }, rewardGold = 0, isTrivial = 0, timeLimit = -1,
	stageType = 1, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Defeat the wolf|0" }
StageTemplate[801] = { title = "Club stage 801", sceneEntries = 300801, rewardGold = 0, isTrivial = 0, timeLimit = -1,
	stageType = 1, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Defeat the club's boss|0" }
StageTemplate[701] = { title = "World battle", sceneEntries = 700007 }

-- The world battle's panel: the kill points' ceiling and each camp's icon.
ConstantTemplate = ConstantTemplate or {}
ConstantTemplate.WB_MaxKillPoint = 100
UIPanelTemplate.WorldBattleFightInfoPanel = { assetPath = "Assets/Resources/UI/WorldBattleFightInfoPanel.prefab", panelLayer = 0, gcFlag = 1 }

Template = Template or {}
function Template.GetWBCampIconPathByCamp(camp)
	return ""
end

function OnGveBattleWin(secs, stars, starResult, stage)
	BattleResult.gveWin = stage
end

function OnTournamentResult(isWinner)
	BattleResult.tournamentWin = isWinner
end

-- The city: the building that the player tapped or walked into (the panel of its function is that function's), and
-- the icon and name of each building's marker, by the building's name.
function OnClickCityBuilding(building)
	CityBuildingClicked = building.buildingName
end

UITextureTemplate = UITextureTemplate or {}
UITextureTemplate.shop = { assetPath = "Assets/Resources/UI/Textures/CityShop.png", description = "Shop" }

-- A second hero card, so that the team's captain can change; it has the first one's body.
WarriorCardTemplate[2] = { avatarID = 1, avatarWaken = 1, warriorPath = "Assets/Resources/Units/Hero.prefab",
	warriorPathWaken = "Assets/Resources/Units/Hero.prefab", weapon = 0, weapon2 = 0, weaponWaken = 0, weaponWaken2 = 0 }

-- The other battle kinds: their stages and the functions their level scripts call.
UIPanelTemplate.CJYX2_PvpFightPanel = { assetPath = "Assets/Resources/UI/PvpFightPanel3.prefab", panelLayer = 0, gcFlag = 1 }
UIPanelTemplate.VoiceoverLablePanel = { assetPath = "Assets/Resources/UI/VoiceoverLablePanel.prefab", panelLayer = 0, gcFlag = 1 }

-- The treasure stage (LuaHelp.EnterTreasureStage); its result hook hears won = 1, or 0 when the stage ran out.
StageTemplate[102] = { title = "Treasure 102", sceneEntryList = { "300102" }, rewardGold = 0, isTrivial = 0, timeLimit = -1,
	stageType = 3, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Assets/Resources/UI/Textures/StageTarget.png|1" }

-- The gold stage: a treasure stage whose boss carries gold along its way; killing it before it is gone wins.
StageTemplate[106] = { title = "Gold 106", sceneEntryList = { "300106" }, rewardGold = 100, isTrivial = 0, timeLimit = -1,
	stageType = 3, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Assets/Resources/UI/Textures/StageTarget.png|1" }

function OnTreasureWin(secs, gold, stars, won)
	BattleResult.treasure = won
end

-- The world stage's parts: the part it starts from, how many there are, the score a kill's loot is worth and each
-- part's time limit (-1 none).
StageTemplate[103] = { title = "World 103", sceneEntryList = { "300103" }, rewardGold = 0, isTrivial = 0, timeLimit = -1,
	stageType = 1, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Assets/Resources/UI/Textures/StageTarget.png|1" }
WorldStage = { index = 0, parts = 2, score = 10, timeLimit = -1, fightScore = 0 }

function GetCurWorldStageIndex()
	return WorldStage.index
end

function GetCurWorldStageSingleScore(stage)
	return WorldStage.score
end

function GetCurWorldStageTimeLimit(stage)
	return WorldStage.timeLimit
end

function OnGetWorldStageFightScore()
	WorldStage.fightScore = WorldStage.fightScore + WorldStage.score
	LuaHelp.UpdateWorldStageFightScore(WorldStage.fightScore)
end

-- Whether the fight score buys the next buff level; no buff level is for sale.
function CanUpgradeBuffLevel()
	return false
end

-- A part is cleared: the next one, or the end of the stage after the last.
function OnNextWorldStage(stage)
	if stage + 1 < WorldStage.parts then
		LuaHelp.GoNextWorldStage(stage + 1)
	else
		LuaHelp.FinishWorldStage()
	end
end

-- The team of the guide's fight, set when its scene is entered.
GuideTeam = '{"leaderid":1,"_FightPlayers":[{"pid":1,"_warriors":[{"entry":1}],"_warriorsproperty":[{"HP":500,"Damage":40,"CritDmg":1500}]}]}'

-- The guide's exit trigger ends the guide stage; its callback runs then.
function OnGuideExit()
	LuaHelp.EndCurLevel()
end

-- The expedition's stage and the enemy heroes it is fought against, one for each hero its Terminator names.
StageTemplate[105] = { title = "Expedition 105", sceneEntryList = { "510006" }, rewardGold = 0, isTrivial = 0, timeLimit = -1,
	stageType = 1, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Assets/Resources/UI/Textures/StageTarget.png|1" }
ExpeditionEnemy = {
	[0] = { nickname = "Rival", mainlevel = 1, mainpid = 2, entry = 1, pid = 1, itemStarExp = 0, level = 1, stars = 1, hppercent = 1,
		itemLevel = 0, deifyEnhanceLevel = 0, exp = 0, itemStars = 0, quality = 1, awaken = 0 },
}

function GetExpEnemyWarrior(index)
	return ExpeditionEnemy[index]
end

-- The Lua classes of the panels that the C# side calls by name.
UIClass = {
	CJYX2_PvpFightPanel = { OnGameOver = function(self) end },
}

function GetUIClass(name)
	return UIClass[name]
end

-- The guard (tower defence) stage in scene 700008: the wave last released, and its end, won when the last wave falls.
StageTemplate[107] = { title = "Guard 107", sceneEntryList = { "700008" }, rewardGold = 0, isTrivial = 0, timeLimit = -1,
	stageType = 1, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Assets/Resources/UI/Textures/StageTarget.png|1" }
TDStage = { wave = 0 }

function OnNextTDStage(wave)
	TDStage.wave = wave
end

function OnQuitTDStage(won)
	BattleResult.guard = won
end

-- The PvE MOBA stage: its two bases, the enemy's towers and spawners and its difficulty entry are in its scene.
StageTemplate[108] = { title = "MOBA 108", sceneEntryList = { "300108" }, rewardGold = 0, isTrivial = 0, timeLimit = -1,
	stageType = 1, recommendatktype = 0, bosshpnum = 1, scoreTimeList = { "1" }, stageTarget = "Assets/Resources/UI/Textures/StageTarget.png|1" }

-- The Lua stages (LuaHelp.EnterLuaStage) and idle battles: the scene of each, its fighter (AvatarTemplate entry), the
-- fighter's skill and its animation state, and the rounds it fights before the stage ends.
LuaStageTemplate = {
	[1] = { scene = 300104, avatar = 2, skill = 1, state = "Spell0", rounds = 2 },
}
LuaStage = { rounds = 0, hits = 0 }

function LuaStage.OnStart(entry)
	LuaStage.row = LuaStageTemplate[entry]
	LuaStage.rounds = 0
	LuaStage.hits = 0
	Scene.LoadScene(LuaStage.row.scene, function() end)
end

function LuaStage.Init(entry)
	AvatarLoader.LoadLuaUnitAvatar(LuaStage.row.avatar, function(unit)
		LuaStage.unit = unit
		LuaHelp.CallGuaJiSpell(unit, LuaStage.row.skill)
	end)
end

function LuaStage.OnPaused(entry)
	LuaStage.paused = true
end

function LuaStage.OnContinue(entry)
	LuaStage.paused = false
end

function LuaStage.OnEnd(entry)
	BattleResult.luaStage = entry
end

-- The idle fighter's skill: its animation plays and hits; after the last round the fighter idles and the stage ends.
StageManager = {}

function StageManager.OnSpellStart(skill)
	LuaHelp.CallGuaJiCrossFade(LuaStage.unit, LuaStage.row.state)
end

function StageManager.HitTargetInRound(skill)
	LuaStage.hits = LuaStage.hits + 1
end

function StageManager.OnSpellFinish(skill)
	LuaStage.rounds = LuaStage.rounds + 1
	if LuaStage.rounds < LuaStage.row.rounds then
		LuaHelp.CallGuaJiSpell(LuaStage.unit, skill)
	else
		LuaHelp.CallGuaJiCrossFade(LuaStage.unit, "Idle")
		LuaHelp.EndCurLevel()
	end
end

-- The world boss (scene 700002): its panel and the protection time after a re-entry.
UIPanelTemplate.WorldBossFightPanel = { assetPath = "Assets/Resources/UI/WorldBossFightPanel.prefab", panelLayer = 0, gcFlag = 1 }
ConstantTemplate.WBDeadReviveTime = 5
