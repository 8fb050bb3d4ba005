-- The game's Lua side as far as boot and the login scene need it: LuaSystem runs this file once
-- when it starts, and the C# side then reads these tables and calls these functions.

-- The panels that UIScreen loads by name: the prefab, the layer (UIPanelLayers: 0 fixed_wnd,
-- 10 Top) and gcFlag (PanelLogic.OnClickClose: -1 never unloads assets on close, 1 on every close).
UIPanelTemplate = {
	LoadingPanel = { assetPath = "Assets/Resources/UI/LoadingPanel.prefab", panelLayer = 10, gcFlag = -1 },
	MessageBoxPanel = { assetPath = "Assets/Resources/UI/MessageBoxPanel.prefab", panelLayer = 10, gcFlag = -1 },
	FlyIconPanel = { assetPath = "Assets/Resources/UI/FlyIconPanel.prefab", panelLayer = 10, gcFlag = -1 },
	LoginPanel = { assetPath = "Assets/Resources/UI/LoginPanel.prefab", panelLayer = 0, gcFlag = 1 },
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
