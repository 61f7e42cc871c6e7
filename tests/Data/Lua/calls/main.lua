local util = require "lib.util"
local again = require "lib.util.lua"
Game = { started = util.answer(), sameAnswer = again.answer() }
LoginManager = {}
function LoginManager.NativeCallLogout()
    LoginManager.logouts = (LoginManager.logouts or 0) + 1
end
function LoginManager.Sum(a, b, c)
    return (a or 0) + (b or 0) + (c or 0)
end
