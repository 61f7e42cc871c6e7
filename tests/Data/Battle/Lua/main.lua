-- Plays the battle job named in server.lua (written by the test: the job and the port of the
-- game-server stand-in; without it, the short battle on port 7000). A job sends the server the
-- frames it wants back, as the battle server would send them.
local found, server = pcall(require, "server")
Server = found and server or { job = "play", port = 7000 }
F = require("frames")
require("config")
Results = {}

-- The game's main loop: received messages are dispatched every frame.
coroutine.wrap(function()
    while true do
        NetManager.DispatchMsg()
        coroutine.next()
    end
end)()

function WaitFor(condition)
    while not condition() do
        coroutine.next()
    end
end

function Send(id, data)
    Net:SendBufferWithPtr(id, data, #data, false, false)
end

-- Connects, opens the HUD and starts a battle on the connection.
function StartBattle()
    ResourceHelper.Instance:LoadGameObjectInstance("prefab/battlescene", function(go) Scene = go end)
    WaitFor(function() return Scene ~= nil end)
    Net = NetManager.Create()
    local connected
    Net:AsyncConnect("127.0.0.1", Server.port, function(ok) connected = ok end, nil, nil, 2000)
    WaitFor(function() return connected ~= nil end)
    Framework.UIWindow.Open("ui/battle", function(win) Hud = win end)
    WaitFor(function() return Hud ~= nil end)
    coroutine.next()
    Battle = BattleManager.CreateBattle()
    Battle.m_NetManager = Net
    Battle.m_FoodSkinStartID = 3
    Battle.m_FoodSkinEndID = 4
    Battle:Init()
end

-- 22: a 100 x 80 map, ending in a minute.
function StartGame(mainID, roomType, seed, skip)
    local now = os.time()
    Send(22, F.pb(1, 0, 2, mainID, 3, now * 1000, 4, now + 60, 5, now, 6, seed or 7, 7, skip or 0, 8, roomType or 0,
        9, 11, 10, 100, 11, 80, 12, 0, 13, 0, 14, 1, 15, 1, 16, 1, 17, 0, 18, 4))
end

-- A player of cells x 0..n-1 at (x, y) in world units, standing still.
function Player(id, x, y, n, extra)
    local e = { id = id, x = x * 100, y = y * 100, blocks = {}, name = "p" .. id, hero = 1, rcx = 50, rcy = 50 }
    for i = 0, n - 1 do e.blocks[#e.blocks + 1] = { i, 0 } end
    for k, v in pairs(extra or {}) do e[k] = v end
    return e
end

local job = require(Server.job)
coroutine.wrap(function()
    job()
    Results.done = true
end)()
