return function()
    local url = "http://127.0.0.1:" .. Server.http .. "/"
    local pending = 0
    local function answer(name)
        pending = pending + 1
        return function(value)
            Results[name] = value
            pending = pending - 1
        end
    end
    HTTPTool.GetText(url .. "hello.txt", answer("text"), 5)
    HTTPTool.GetBytes(url .. "missing.txt", answer("missing"), 5)
    HTTPTool.GetTexture(url .. "pic.png", answer("texture"), 5)
    HTTPTool.GetSprite(url .. "pic.png", answer("sprite"), 5)
    HTTPTool.WebRequest_GetText(url .. "hello.txt", answer("webText"), 5)
    HTTPTool.WebRequest_GetBytes(url .. "hello.txt", answer("webBytes"), 5)
    HTTPTool.Post(url .. "form", { name = "cell" }, answer("post"), 5)
    HTTPTool.PostLuaTableWaitRespString(url .. "form", { name = "cell" }, answer("postText"), 5)
    HTTPTool.PostBinaryDataWaitRespBytes(url .. "bin", "file", "BC", answer("postBytes"), 5)
    HTTPTool.PostBinaryData(url .. "bin", "file", "\1", "a.bin", "application/x-test", answer("postBinary"), 5)
    local proto = answer("proto")
    HTTPTool.PostProtoBufferWaitRespProtoBuffer(url .. "proto", "proto", "\8\150\1", 3, function(data, length)
        proto(data:find("\8\150\1", 1, true) ~= nil and length == #data)
    end, 5)
    local countDown = answer("countDown")
    HTTPTool.CountDown("http://127.0.0.1:" .. Server.silent .. "/", function(www) countDown(www == nil) end, 0.3)
    Results.getOk, Results.get = coroutine.get(url .. "hello.txt", 5)
    Results.postOk, Results.post2 = coroutine.post(url .. "form", 5, { a = "1" }, false)
    WaitFor(function() return pending == 0 end)
end
