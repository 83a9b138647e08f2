/*
 * Marks a class or struct by its presence alone; it carries no values.
 */
using System;

namespace MivoVik.SimConnect
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class DataStructAttribute : Attribute
    {
        public DataStructAttribute()
        {
        }
    }
}
