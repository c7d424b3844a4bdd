/*
 * Checks the bridge from embedded Python to the Unity log. UnityLogWriter hands each finished line
 * to its callback and keeps a partial line until a later write ends it. Printed lines reach the
 * log, stderr gets an Error prefix, and a failing script leaves later ones working.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class PythonTests
{
    [Fact]
    public void LogWriterHoldsAnUnfinishedTailUntilALaterWriteEndsIt()
    {
        var lines = new List<string>();
        var writer = new UnityLogWriter(lines.Add, new MemoryStream());
        writer.Write("ab\ncd");
        Assert.Equal(new[] { "ab" }, lines);
        writer.Write("e\n");
        Assert.Equal(new[] { "ab", "cde" }, lines);
    }

    [Fact]
    public void PrintedLinesReachDebugLogAndErrorsDebugLogError()
    {
        Assert.Equal("a\nb 2\nx\n", Game.Run("python print('a')\\nprint('b', 2)\\nfrom UnityEngine import Debug\\nDebug.Log('x')"));
        Assert.Equal("Error: oops\n", Game.Run("python import sys\\nsys.stderr.write('oops\\n')"));
        var log = Game.Run("python print(", "python print('after')");
        Assert.StartsWith("Error: ", log);
        Assert.EndsWith("after\n", log);
    }
}
