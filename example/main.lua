-- Reads UnityEngine.RenderMode and makes the player's share QR code through BarcodeCam.
print("RenderMode", UnityEngine.RenderMode.ScreenSpaceOverlay, UnityEngine.RenderMode.ScreenSpaceCamera,
    UnityEngine.RenderMode.WorldSpace)

BarcodeCam.userId = "10001"
BarcodeCam:InitParam("android")
BarcodeCam:AddShareUrl("https://example.com/share?uid=")
BarcodeCam.GernarateQriCode(0)
print("QR code of", BarcodeCam.Lastresult, "saved at", BarcodeCam.qriPath, "as", BarcodeCam.encoded)
