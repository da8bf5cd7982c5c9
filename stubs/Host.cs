// Stand-in for the CAD host: the managed types and native functions that the API layer calls,
// doing the host's work from their input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ZwSoft.ZwCAD.DatabaseServices;

namespace ZwSoft.ZwCAD.Runtime
{
    public enum ReturnType
    {
        Norm = 1,
        Error = -1
    }

    /// <summary>
    /// Unlike the library's DisposableWrapper, this one does not implement IDisposable, so nothing
    /// here releases UnmanagedObject.
    /// </summary>
    public class DisposableWrapper
    {
        public IntPtr UnmanagedObject { get; protected set; }
    }

    public struct resbuf
    {
    }

    public struct CRuntimeClass
    {
    }

    public static unsafe class NativeMethods
    {
        public static Dictionary<string, Func<string[], string[]>> Functions = new Dictionary<string, Func<string[], string[]>>();
        public static List<string> SupportPath = new List<string> { "" };
        public static CRuntimeClass* FloatingFrameClass = (CRuntimeClass*)Marshal.AllocHGlobal(1);
        private static CRuntimeClass* s_paletteFrameClass = (CRuntimeClass*)Marshal.AllocHGlobal(1);

        private static int Code(bool norm)
        {
            return (int)(norm ? ReturnType.Norm : ReturnType.Error);
        }

        /// <summary>
        /// Only units 0, 2 and 3 are accepted here. The host's angle conversions also take 1
        /// (degrees, minutes and seconds) and 4 (surveyor's units), which this stub reports as
        /// Error.
        /// </summary>
        private static bool Unit(int unit, out double perRadian, out string suffix)
        {
            perRadian = unit == 0 ? 180 / Math.PI : unit == 2 ? 200 / Math.PI : 1;
            suffix = unit == 2 ? "g" : unit == 3 ? "r" : "";
            return unit == 0 || unit == 2 || unit == 3;
        }

        public static int zcedAngToF(string str, int unit, out double v)
        {
            double perRadian;
            string suffix;
            v = 0;
            bool norm = Unit(unit, out perRadian, out suffix) && double.TryParse(suffix != "" && str.EndsWith(suffix) ? str.Remove(str.Length - 1) : str, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
            v /= perRadian;
            return Code(norm);
        }

        public static int zcedAngToS(double v, int unit, int prec, out string str)
        {
            double perRadian;
            string suffix;
            bool norm = Unit(unit, out perRadian, out suffix) && prec >= 0;
            str = norm ? (v * perRadian).ToString("F" + prec, CultureInfo.InvariantCulture) + suffix : null;
            return Code(norm);
        }

        public static int zcedCmd(resbuf* rb)
        {
            resbuf* result;
            return zcedInvoke(rb, &result);
        }

        // The buffer's leading string names the entry of Functions; the rest are its arguments.
        public static int zcedInvoke(resbuf* args, resbuf** result)
        {
            string[] values = new ResultBuffer((IntPtr)args).AsArray();
            Func<string[], string[]> function;
            *result = null;
            if (!Functions.TryGetValue(values[0], out function))
                return Code(false);
            values = function(values.Skip(1).ToArray());
            if (values != null)
                *result = (resbuf*)new ResultBuffer(values).UnmanagedObject.ToPointer();
            return Code(true);
        }

        public static int zcedFindFile(string fileName, out string foundFilePath)
        {
            foundFilePath = SupportPath.Select(dir => Path.GetFullPath(Path.Combine(dir, fileName))).FirstOrDefault(File.Exists);
            return Code(foundFilePath != null);
        }

        public static int zcedGetEnv(string sym, out string env)
        {
            env = Environment.GetEnvironmentVariable(sym);
            return Code(env != null);
        }

        public static CRuntimeClass* PaletteFrameClass()
        {
            return s_paletteFrameClass;
        }

        public static CRuntimeClass* ZdUiSetFloatingFrameClass(CRuntimeClass* frameClass)
        {
            CRuntimeClass* previous = FloatingFrameClass;
            FloatingFrameClass = frameClass;
            return previous;
        }
    }
}

namespace ZwSoft.ZwCAD.DatabaseServices
{
    // UnmanagedObject is a GCHandle that stands for the host's native chain.
    public class ResultBuffer : ZwSoft.ZwCAD.Runtime.DisposableWrapper
    {
        public ResultBuffer(params string[] values)
        {
            UnmanagedObject = GCHandle.ToIntPtr(GCHandle.Alloc(values));
        }

        public ResultBuffer(IntPtr unmanagedObject)
        {
            UnmanagedObject = unmanagedObject;
        }

        /// <summary>
        /// In this stub AsArray gives the stored strings; the library's ResultBuffer returns
        /// TypedValue[] read from a native chain.
        /// </summary>
        public string[] AsArray()
        {
            return (string[])GCHandle.FromIntPtr(UnmanagedObject).Target;
        }
    }
}

namespace ZwSoft.ZwCAD.Windows
{
    public class PaletteSet
    {
        public bool DockEnabled { get; set; }
        public bool Docked { get; set; }
        public bool Visible { get; set; }
    }
}
