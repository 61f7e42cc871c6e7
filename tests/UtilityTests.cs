/*
 * Exercises shared game utilities: loading an XML data table into a map keyed by id, seeded random
 * numbers, RC4, DES and RSA round trips, 2D geometry helpers, the unscaled clock and one
 * component's log output. Tests that use the frame loop or loaded resources call EngineLoop.Reset
 * first, so state left by an earlier test does not leak in.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    /// <summary>
    /// Minimal row type for the table in the Utility data folder: name and size come from the
    /// table, while id comes from GameData, as the check on rows[2].id shows.
    /// </summary>
    private class Row : GameData
    {
        public static string fileName = "Rows";
        public string name;
        public int size;

        public static Dictionary<int, Row> Load()
        {
            return GetDataMap<Row>();
        }
    }

    [Fact]
    public void GameDataLoadsAnXmlTableKeyedById()
    {
        EngineLoop.Reset();
        // Points resource loading at the test data folder before Load runs, so the table is found
        // there.
        Resources.SetRoot(Path.Combine(TestScene.DataDir, "Utility"));
        var rows = Row.Load();
        Assert.Equal(2, rows.Count);
        Assert.Equal("food", rows[1].name);
        Assert.Equal(2, rows[1].size);
        Assert.Equal(2, rows[2].id);
        Assert.Equal(5, rows[2].size);
    }

    [Fact]
    public void LcgRandomRepeatsItsSequenceForASeedAndStaysInTheUnitRange()
    {
        var a = new LCGRandom(12345);
        var b = new LCGRandom(12345);
        for (int i = 0; i < 100; ++i)
        {
            double value = a.GetRandom01();
            Assert.Equal(value, b.GetRandom01());
            // The upper bound just below 1 checks that none of the drawn values reaches 1.
            Assert.InRange(value, 0, 0.9999999999);
        }
        // Count tracks how many values have been drawn: one per call, so 100 here.
        Assert.Equal(100, a.Count);
        var unseeded = new LCGRandom();
        for (int i = 0; i < 100; ++i)
        {
            Assert.InRange(unseeded.GetRandom01(), 0, 0.9999999999);
        }
    }

    [Fact]
    public void Rc4EncryptsARangeAndDecryptsItBack()
    {
        var key = Encoding.UTF8.GetBytes("1234");
        var plain = Encoding.UTF8.GetBytes("headpayload");
        var bytes = (byte[])plain.Clone();
        // Only the bytes from offset 4 to the end are transformed, so the 4-byte "head" prefix
        // must come out unchanged.
        RC4.Encrypt(ref bytes, 4, bytes.Length, key);
        Assert.Equal("head", Encoding.UTF8.GetString(bytes, 0, 4));
        Assert.NotEqual(plain, bytes);
        // RC4 is symmetric: applying the same key stream to the same range restores the original
        // bytes.
        RC4.Decrypt(ref bytes, 4, bytes.Length, key);
        Assert.Equal(plain, bytes);
    }

    [Fact]
    public void DesAndRsaCryptoRoundTripBytesAndFiles()
    {
        var plain = Encoding.UTF8.GetBytes("some table text");
        var key = DESCrypto.GenerateKey();
        Assert.Equal(plain, DESCrypto.Decrypt(DESCrypto.Encrypt(plain, key), key));
        // GenerateKeyString gives a Base64 form of a key, which must decode into bytes that work
        // the same way as a key from GenerateKey.
        key = System.Convert.FromBase64String(DESCrypto.GenerateKeyString());
        Assert.Equal(plain, DESCrypto.Decrypt(DESCrypto.Encrypt(plain, key), key));

        var file = Path.Combine(TestScene.NewWorkDir(), "table.txt");
        File.WriteAllBytes(file, plain);
        // The file overloads rewrite the file in place instead of returning bytes.
        DESCrypto.Encrypt(file, key);
        Assert.NotEqual(plain, File.ReadAllBytes(file));
        DESCrypto.Decrypt(file, key);
        Assert.Equal(plain, File.ReadAllBytes(file));

        var textKey = "k3y-8chr";
        Assert.Equal(plain, RSACrypto.Decrypt(RSACrypto.Encrypt(plain, textKey), textKey));
        textKey = RSACrypto.GenerateKey();
        Assert.Equal(plain, RSACrypto.Decrypt(RSACrypto.Encrypt(plain, textKey), textKey));
    }

    [Fact]
    public void MathToolsLinesAnglesAndTheScreenEdge()
    {
        // The line through the origin and (2,4) has slope 2, so at y=2 the x is 1, and at x=1 the
        // y is 2.
        Assert.Equal(1, MathTools.Get2DLinePosX(Vector3.zero, new Vector3(2, 4), 2));
        Assert.Equal(2, MathTools.Get2DLinePosY(Vector3.zero, new Vector3(2, 4), 1));
        // Straight down gives 270, not -90. The last argument is the decimal precision used for
        // the comparison.
        Assert.Equal(270, MathTools.GetVectorAngleWithXAxis(new Vector3(0, -1)), 3);
        Assert.Equal(45, MathTools.GetVector2AngleWithXAxis(new Vector2(1, 1)), 3);
        // A negative angle wraps up by 360, so -30 becomes 330.
        Assert.Equal(330, MathTools.Angle360(-30));
        Assert.True(MathTools.IsInRange(2, 1, 2));
        // A point outside the rect is pulled back along its ray from the centre: (8,2) and (4,1)
        // both keep the same 1:4 slope.
        var edge = MathTools.CalcScreenIntersectionWithOrthCamera(new Vector3(8, 2), Vector3.zero, new Rect(0, 0, 10, 6), 0.1f);
        Assert.Equal(new Vector3(4, 1), edge);
        var inside = new Vector3(1, 1);
        Assert.Equal(inside, MathTools.CalcScreenIntersectionWithOrthCamera(inside, Vector3.zero, new Rect(0, 0, 10, 6)));
        // A target already turned about x turns about the world z axis with its position.
        var target = new GameObject("target").transform;
        target.position = new Vector3(2, 0, 0);
        target.rotation = Quaternion.Euler(90, 0, 0);
        // A 90 degree turn about z through the origin moves (2,0,0) to (0,2,0). The new rotation
        // is the turn composed on the left of the old one.
        new MathTools().RotateAround(target, Vector3.zero, Vector3.forward, 90);
        Assert.True(new Vector3(0, 2, 0) == target.position);
        Assert.True(Quaternion.AngleAxis(90, Vector3.forward) * Quaternion.Euler(90, 0, 0) == target.rotation);
    }

    [Fact]
    public void RealTimeFollowsTheUnscaledClock()
    {
        EngineLoop.Reset();
        // With the time scale at 0 the scaled clock stays frozen, while RealTime must still
        // advance by at least the 20 ms slept.
        Time.timeScale = 0;
        EngineLoop.RunFrames(2);
        System.Threading.Thread.Sleep(20);
        EngineLoop.RunFrame();
        Assert.Equal(0, Time.time);
        Assert.True(RealTime.time >= 0.02f);
        Assert.Equal(Time.unscaledDeltaTime, RealTime.deltaTime);
        Time.timeScale = 1;
    }

    [Fact]
    public void ReulexLogsItsTwoChecks()
    {
        EngineLoop.Reset();
        var logs = new List<string>();
        Application.LogCallback callback = (condition, stack, type) => logs.Add(condition);
        // Collects the text of every log message during one frame, and the handler is removed
        // before the asserts.
        Application.logMessageReceived += callback;
        new GameObject("check").AddComponent<Reulex>();
        EngineLoop.RunFrame();
        Application.logMessageReceived -= callback;
        Assert.Contains("UNAME : False", logs);
        Assert.Contains("PWD :   False", logs);
    }
}
