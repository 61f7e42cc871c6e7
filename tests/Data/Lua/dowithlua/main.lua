Calls = {}
Hooks = {}
for _, name in ipairs({ "Start", "OnEnable", "OnDisable", "OnDestroy", "Update" }) do
    Hooks[name] = function(go)
        Calls[name] = (Calls[name] or 0) + 1
        Calls.name = go.name
    end
end
