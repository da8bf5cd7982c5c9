/*
 * Declares a public class in the ZwApp namespace that has no members.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZwSoft.ZwApp
{
    public class HostApplicationServicesUtils
    {
    }
}
