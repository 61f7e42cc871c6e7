-- Opens the demo window and answers its button and input field.
clicks = 0
Framework.UIWindow.Open("ui/demo", function(win)
    win.Login.OnClick = function(name)
        clicks = clicks + 1
        clicked = name
    end
    win.Name.OnValueChanged = function(text) changed = text end
    win.Name.OnSubmit = function(text) submitted = text end
    -- Masks the first three characters and refuses the rest.
    win.Name.OnValidate = function(text)
        if #text < 3 then return 42 end
        return 0
    end
end)
