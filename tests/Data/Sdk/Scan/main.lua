-- Opens the QR scan window; ScanQRCode sets QR_RESULT in its table.
Framework.UIWindow.Open("ui/scan", function(win) scanWindow = win end)
