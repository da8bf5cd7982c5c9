/*
 * Wraps native zced calls for angle conversion, command execution, function invocation, file
 * search and environment lookup as static methods. Each method that returns a plain value calls
 * its ReturnType-returning overload, then throws a ReturnTypeException carrying the status unless
 * it is Norm. The overloads make the native call and cast its integer result to ReturnType. Result
 * buffers cross to native code as raw resbuf pointers taken from UnmanagedObject.
 */
using System;
using ZwSoft.ZwCAD.Runtime;

namespace ZwSoft.ZwApp
{
    public class RuntimeServices
    {
    }

    public partial class AngleConverter
    {
        /// <summary>
        /// Returns the parsed angle only when the status is Norm; any other status becomes a
        /// ReturnTypeException holding that status.
        /// </summary>
        public static double AngToF(string str, int unit)
        {
            // Must be assigned before it can be passed by ref, even though the native call writes
            // it.
            double v = 0;
            ReturnType rt;
            rt = AngToF(str, unit, ref v);
            if (rt != ReturnType.Norm)
                throw new ReturnTypeException(rt);
            return v;
        }

        public static string AngleToS(double v, int unit, int prec)
        {
            string str;
            ReturnType rt;
            rt = AngToS(v, unit, prec, out str);
            if (ReturnType.Norm != rt)
                throw new ReturnTypeException(rt);
            return str;
        }

        /// <summary>
        /// v is handed on as an out argument, so whatever value the caller put in it is not used as
        /// input.
        /// </summary>
        public static ReturnType AngToF(string str, int unit, ref double v)
        {
            return (ReturnType)NativeMethods.zcedAngToF(str, unit, out v);
        }

        public static ReturnType AngToS(double v, int unit, int prec, out string str)
        {
            return (ReturnType)NativeMethods.zcedAngToS(v, unit, prec, out str);
        }
    }

    /// <summary>
    /// Carries the ReturnType that caused a failure. The int overloads cast the raw native code.
    /// The overloads without a message leave the base Exception message at its default.
    /// </summary>
    public class ReturnTypeException : System.Exception
    {
        private ReturnType m_returnType;
        public ReturnTypeException(int rt, String message, System.Exception inner)
            : base(message, inner)
        {
            m_returnType = (ReturnType)rt;
        }

        public ReturnTypeException(ReturnType rt, String message, System.Exception inner)
            : base(message, inner)
        {
            m_returnType = rt;
        }

        public ReturnTypeException(int rt, String message)
            : base(message) 
        {
            m_returnType = (ReturnType)rt;
        }

        public ReturnTypeException(ReturnType rt, String message)
            : base(message)
        {
            m_returnType = rt;
        }

        public ReturnTypeException(int rt) 
        {
            m_returnType = (ReturnType)rt;
        }

        public ReturnTypeException(ReturnType rt)
        {
            m_returnType = rt;
        }

        public ReturnType ReturnType
        {
            get 
            {
                return m_returnType;
            }
        }
    }

    public partial class EditorCommands
    {
        /// <summary>
        /// rb must not be null, because reading its UnmanagedObject would throw
        /// NullReferenceException before any native call is made.
        /// </summary>
        public unsafe static ReturnType Cmd(ZwSoft.ZwCAD.DatabaseServices.ResultBuffer rb)
        {
            return ((ReturnType)NativeMethods.zcedCmd((resbuf*)rb.UnmanagedObject.ToPointer()));
        }

        /// <summary>
        /// Can return null without throwing, when the status is Norm but the native call produced
        /// no result list.
        /// </summary>
        public static ZwSoft.ZwCAD.DatabaseServices.ResultBuffer Invoke(ZwSoft.ZwCAD.DatabaseServices.ResultBuffer args)
        {
            ZwSoft.ZwCAD.DatabaseServices.ResultBuffer result = null;
            ReturnType rt;
            rt = Invoke(args, out result);
            if (ReturnType.Norm != rt)
                throw new ReturnTypeException(rt);
            return result;
        }

        /// <summary>
        /// Throws unless the native search reports Norm; on success it returns the path that the
        /// search wrote.
        /// </summary>
        public static string FindFile(string fileName)
        {
            string foundFilePath = null;
            ReturnType rt;
            rt = FindFile(fileName, ref foundFilePath);
            if (rt != ReturnType.Norm)
                throw new ReturnTypeException(rt);
            return foundFilePath;
        }

        public static string GetEnv(string sym)
        {
            string env = null;
            ReturnType rt;
            rt = GetEnv(sym, out env);
            if (rt != ReturnType.Norm)
                throw new ReturnTypeException(rt);
            return env;
        }

        public unsafe static ReturnType Invoke(ZwSoft.ZwCAD.DatabaseServices.ResultBuffer args, out ZwSoft.ZwCAD.DatabaseServices.ResultBuffer result)
        {
            resbuf* pResult = null;
            // pResult starts as null, so if the native call writes nothing the result maps to null
            // below.
            ReturnType rt = (ReturnType)NativeMethods.zcedInvoke((resbuf*)args.UnmanagedObject.ToPointer(), &pResult);
            // A non-null native list is wrapped in a new ResultBuffer over that pointer, even when
            // rt is not Norm.
            result = pResult == null ? null : new ZwSoft.ZwCAD.DatabaseServices.ResultBuffer((IntPtr)pResult);
            return rt;
        }

        public static ReturnType FindFile(string fileName, ref string foundFilePath)
        {
            return (ReturnType)NativeMethods.zcedFindFile(fileName, out foundFilePath);
        }

        public static ReturnType GetEnv(string sym, out string env)
        {
            return (ReturnType)NativeMethods.zcedGetEnv(sym, out env);
        }
    }
}
