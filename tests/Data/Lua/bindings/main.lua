Results = {}
Results.name = RegularExpression.RC_CombinationOfCharType123("玩家_01")
Results.badName = RegularExpression.RC_CombinationOfCharType123("a@b")
Results.password = RegularExpression.RC_CombinationOfCharType23("abc123")
Results.badPassword = RegularExpression.RC_CombinationOfCharType23("abc_123")
Results.error = UnityEngine.LogType.Error
Results.exception = UnityEngine.LogType.Exception
Results.iphoneX = IosDeviceTypeWrapper.L2N_IsIphoneX()
Results.deviceID = NativeIOSDeviceID.NativeIosDeviceRead()
local helper = ResourceHelper.Instance
Results.wrongArgument = not pcall(helper.DestroyGameObjectInstance, helper, "one")
Results.id = helper:LoadGameObjectInstance("prefab/box", function(go)
    Results.loaded = go.name
    Results.children = go.transform.childCount
end)
local button = Framework.UILuaButtonHandle()
button.ClickTimeInterval = 0.25
Results.interval = button.ClickTimeInterval
Results.enabled = button.enabled
button.enabled = false
Results.disabled = button.enabled
Results.reflected = ConfigManager.GetResPath ~= nil and Framework.UILuaControlHandle ~= nil
Results.badSet = not pcall(function() button.ClickTimeInterval = "slow" end)
