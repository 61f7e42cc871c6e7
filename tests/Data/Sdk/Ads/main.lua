-- Rewarded ads through TGSDKTools; each reward outcome reaching Lua is noted in `log`.
log = ""
TGSDKTools.Init("ad-app")
TGSDKTools.PreloadAd()
function show(scene)
    return TGSDKTools.ShowAd(scene, function(rewarded) log = log .. scene .. "=" .. tostring(rewarded) .. ";" end)
end
shownWithoutAd = show("level-end")
