Steps = {}
coroutine.wrap(function()
    Steps[#Steps + 1] = "start"
    coroutine.next()
    Steps[#Steps + 1] = "next"
    coroutine.wait(0.05)
    Steps[#Steps + 1] = "waited"
end)()
Steps[#Steps + 1] = "main done"
OutsideOk, OutsideMessage = pcall(coroutine.wait, 1)
coroutine.wrap(function(arg)
    coroutine.next()
    error("boom")
end)("arg")
