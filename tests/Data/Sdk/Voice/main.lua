-- Voice chat through GCVoice; callbacks are noted in `log`, `poll` is called every frame.
log = ""
local function note(s) log = log .. s .. ";" end
local mode = {}
GCVoice.GCVoiceMode(mode)
GCVoice.Init()
GCVoice.SetAppInfo("voice-app", "voice-key", "player1")
GCVoice.SetMode(mode.RealTime)
GCVoice.EnableLog(true)
GCVoice.OnJoinRoomComplete(function(_, code, room, member) note("join:" .. code .. ":" .. room .. ":" .. member) end)
GCVoice.OnMemberVoice(function(_, members, count) note("voice:" .. members .. count) end)
GCVoice.OnQuitRoomComplete(function() note("quit") end)
GCVoice.JoinTeamRoom("team1", 5000)
GCVoice.OpenSpeaker()
GCVoice.OpenMic()

function poll()
    GCVoice.Poll()
end
