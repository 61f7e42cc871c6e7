-- Engine and game types by their full names before any object was handed to Lua; components by
-- name and by type; nested types; a table for an array, a number for a LayerMask; Reboot with no
-- modules.
Results = { arg = Framework.Driver.Instance.Arg, doubles = 0 }
Results.nested = Framework.Driver.LuaStateStartParam.CheckResFail
local go = UnityEngine.GameObject("made")
local clicks = go:AddComponent(UIPointerDoubleClickHandler)
clicks.OnDoubleClick = function() Results.doubles = Results.doubles + 1 end
local click = UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)
for _, time in ipairs({ 1, 1.3 }) do
    click.clickTime = time
    clicks:OnPointerClick(click)
end
Results.byName = go:GetComponent("MonoBehaviour") == clicks and go:GetComponent("Text") == nil
Results.byType = go:GetComponent(UIPointerDoubleClickHandler) == clicks
local curve = go:AddComponent(Path2DCurve)
curve.m_Points = { UnityEngine.Vector2(0, 0), UnityEngine.Vector2(10, 20) }
Results.y = curve:GetPosY(5)
local layer = go:AddComponent(GameObjectSetLayer)
layer.m_Layer = 32
Results.mask = layer.m_Layer
if Results.arg ~= "again" then
    Framework.Driver.Instance:Reboot("again")
end
