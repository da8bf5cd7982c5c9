/*
 * Tests the API layer against the stub host. Each test sets host state through NativeMethods, then
 * checks the value, return code or ReturnTypeException the layer yields. Functions and SupportPath
 * are static and shared, so entries added in one test stay for the rest of the run.
 */
using System;
using System.IO;
using Xunit;
using ZwSoft.ZwApp;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Windows;

public unsafe class ApiTests
{
    [Fact]
    public void AngToFConvertsAndThrowsOnBadText()
    {
        // For unit 2 the g suffix is stripped, and 100 divided by 200/π grads per radian gives
        // π/2, compared to 12 places.
        Assert.Equal(Math.PI / 2, AngleConverter.AngToF("100g", 2), 12);
        // "ten" does not parse, so the stub returns Error, which the exception is expected to
        // carry.
        Assert.Equal(ReturnType.Error, Assert.Throws<ReturnTypeException>(() => AngleConverter.AngToF("ten", 0)).ReturnType);
    }

    [Fact]
    public void AngleToSWritesPrecDecimals()
    {
        // π/4 times 180/π gives 45, which F2 formats with no suffix for unit 0.
        Assert.Equal("45.00", AngleConverter.AngleToS(Math.PI / 4, 0, 2));
    }

    [Fact]
    public void CmdRunsDefinedCommandAndReturnsErrorForUnknown()
    {
        string[] seen = null;
        // The stub passes the arguments without the leading name, so seen should end up as just
        // "0,0".
        NativeMethods.Functions["LINE"] = a => seen = a;
        Assert.Equal(ReturnType.Norm, EditorCommands.Cmd(new ResultBuffer("LINE", "0,0")));
        Assert.Equal(new[] { "0,0" }, seen);
        // An unregistered name gives Error from the stub, and Cmd is expected to return that code
        // rather than throw.
        Assert.Equal(ReturnType.Error, EditorCommands.Cmd(new ResultBuffer("NOSUCH")));
    }

    [Fact]
    public void InvokeReturnsResultOrNullAndThrowsForUnknown()
    {
        NativeMethods.Functions["twice"] = a => new[] { a[0] + a[0] };
        // A null from the function leaves the stub's result pointer null, which Invoke should
        // report as a null buffer.
        NativeMethods.Functions["none"] = a => null;
        Assert.Equal(new[] { "abab" }, EditorCommands.Invoke(new ResultBuffer("twice", "ab")).AsArray());
        Assert.Null(EditorCommands.Invoke(new ResultBuffer("none")));
        Assert.Throws<ReturnTypeException>(() => EditorCommands.Invoke(new ResultBuffer("nosuch")));
    }

    [Fact]
    public void FindFileSearchesSupportPath()
    {
        string file = Path.GetTempFileName();
        // The stub searches the empty entry first, which resolves against the working directory,
        // and then the temp file's folder added here.
        NativeMethods.SupportPath.Add(Path.GetDirectoryName(file));
        Assert.Equal(file, EditorCommands.FindFile(Path.GetFileName(file)));
        Assert.Throws<ReturnTypeException>(() => EditorCommands.FindFile("missing.lsp"));
    }

    [Fact]
    public void GetEnvReadsEnvironment()
    {
        Environment.SetEnvironmentVariable("API_TEST_SET", "on");
        Assert.Equal("on", EditorCommands.GetEnv("API_TEST_SET"));
        // This assumes the variable is unset, so the stub gets null and returns Error.
        Assert.Throws<ReturnTypeException>(() => EditorCommands.GetEnv("API_TEST_UNSET"));
    }

    [Fact]
    public void RestoreControlBarFloatsOnlyWhenDockingOff()
    {
        PaletteSet floating = new PaletteSet { Docked = true };
        // The two sets differ only in DockEnabled.
        PaletteSet docked = new PaletteSet { Docked = true, DockEnabled = true };
        AdUiPaletteSetEx.RestoreControlBar(floating);
        AdUiPaletteSetEx.RestoreControlBar(docked);
        Assert.True(floating.Visible && !floating.Docked);
        Assert.True(docked.Visible && docked.Docked);
    }

    [Fact]
    public void FloatingFrameClassIsRestoredAfterUsing()
    {
        CRuntimeClass* before = NativeMethods.FloatingFrameClass;
        using (new AdUiFloatingFrameClassRestore())
        {
            // The second check makes sure the swap actually changed the value, so the check after
            // the block means something.
            Assert.True(NativeMethods.FloatingFrameClass == NativeMethods.PaletteFrameClass() && before != NativeMethods.PaletteFrameClass());
        }
        Assert.True(NativeMethods.FloatingFrameClass == before);
    }
}
