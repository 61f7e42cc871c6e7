-- Runs the network job named in server.lua (written by the test: the job and the ports of the
-- server stand-in) and dispatches received messages every frame, as the game's main loop does.
Server = require("server")
Results = { got = "", lost = 0 }

coroutine.wrap(function()
    while true do
        if not Paused then
            NetManager.DispatchMsg()
        end
        coroutine.next()
    end
end)()

-- The Lua receive function: notes "id:payload:length " of each message.
function Receive(id, data, length)
    Results.got = Results.got .. id .. ":" .. data .. ":" .. length .. " "
end

function Lost()
    Results.lost = Results.lost + 1
end

function WaitFor(condition)
    while not condition() do
        coroutine.next()
    end
end

-- Connects and waits for the answer.
function Connect(net, port, timeout, onDisconnect)
    local result
    net:AsyncConnect("127.0.0.1", port, function(ok) result = ok end, onDisconnect, Receive, timeout or 2000)
    WaitFor(function() return result ~= nil end)
    return result
end

function Send(net, id, data, important)
    net:SendBufferWithPtr(id, data, #data, false, important or false)
end

-- A job is a function run in a coroutine, so that it can wait.
local job = require(Server.job)
coroutine.wrap(function()
    job()
    Results.done = true
end)()
