/*
 * Holds helpers for showing palette sets again and for temporarily replacing the native floating
 * frame class. AdUiFloatingFrameClassRestore installs the palette frame class in its constructor
 * and puts back the previous class when it is disposed, so a using block limits how long the swap
 * lasts.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

public partial class AdUiPaletteSetEx 
{   
    public static void RestoreControlBar(ZwSoft.ZwCAD.Windows.PaletteSet ps)
    {
        // Passes the palette's current dock setting, so a docked palette is not forced to float.
        RestoreControlBar(ps,ps.DockEnabled);
    }

    /// <summary>
    /// Shows the palette set again; with docking off it comes back floating.
    /// </summary>
    public static void RestoreControlBar(ZwSoft.ZwCAD.Windows.PaletteSet ps, bool dockEnabled)
    {
        if (!dockEnabled)
            ps.Docked = false;
        ps.Visible = true;
    }
 }

public class AdUiFloatingFrameClassRestore : IDisposable
{
    /// <summary>
    /// The frame class that was active before construction; Dispose restores it.
    /// </summary>
    private unsafe CRuntimeClass* m_pPreviousFloatingFrameClass;
    public unsafe AdUiFloatingFrameClassRestore() {
        this.m_pPreviousFloatingFrameClass = NativeMethods.ZdUiSetFloatingFrameClass(NativeMethods.PaletteFrameClass());
    }

    private unsafe void RestorePreviousFrameClass() {
        NativeMethods.ZdUiSetFloatingFrameClass(this.m_pPreviousFloatingFrameClass);
    }
    /// <summary>
    /// No finalizer is shown, so only an explicit Dispose undoes the swap; when disposing is false,
    /// nothing is restored.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
        if (disposing) {
            this.RestorePreviousFrameClass();
        }
    }
    public void Dispose(){
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
