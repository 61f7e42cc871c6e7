-- The iOS-native helpers as a desktop player answers them.
NativeIOSDeviceID.NativeIosDeviceInit("NativeReceiver", "uuid", "keychain")
NativeIOSDeviceID.NativeIosDeviceSave("saved-id")
answers = tostring(NativeIOSDeviceID.NativeIosDeviceCreate()) .. "," .. tostring(NativeIOSDeviceID.NativeIosDeviceRead())
    .. "," .. tostring(IosMutex.IsMute) .. "," .. NativeEmoji.L2N_EmojiFindWordByKey("1f1e8-1f1f3") .. "," .. tostring(NativeEmoji.L2N_EmojiFindWordByKey("zz"))
