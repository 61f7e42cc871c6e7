-- Opens the handles window as `win`; the tests drive its handles from Lua, and what reaches
-- Lua is noted in `log`.
log = ""
function note(...)
    log = log .. table.concat({...}, " ") .. ";"
end
LuaBridge = { PlayUISound = function(id) note("sound", id) end }
Framework.UIWindow.Open("ui/handles", function(w) win = w end)
