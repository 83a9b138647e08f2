/*
 * Marks a property or field with a datum name and units name, and optionally an epsilon or a size,
 * which it stores in the settings inherited from the base attribute. Each constructor first runs
 * the base constructor, so any value it does not pass keeps the base default: index and size -1,
 * epsilon 0.
 */
using System;

namespace MivoVik.SimConnect
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DataItemAttribute : DataItemAttributeBase
    {
        public string DatumName { get; set; }
        public string UnitsName { get; set; }

        public DataItemAttribute()
        {
            this.DatumName = null;
            this.UnitsName = null;
        }

        public DataItemAttribute(
         string datumName,
         string unitsName)
        {
            this.DatumName = datumName;
            this.UnitsName = unitsName;
        }

        public DataItemAttribute(
         string datumName,
         string unitsName,
         float itemEpsilon)
        {
            this.DatumName = datumName;
            this.UnitsName = unitsName;
            this.ItemEpsilon = itemEpsilon;
        }

        /// <summary>
        /// Units stay null with this form, and a size such as 8 goes to ItemSize while ItemEpsilon
        /// keeps its default of 0.
        /// </summary>
        public DataItemAttribute(
         string datumName,
         int itemSize)
        {
            this.DatumName = datumName;
            this.UnitsName = null;
            this.ItemSize = itemSize;
        }

        public DataItemAttribute(
         string datumName)
        {
            this.DatumName = datumName;
            this.UnitsName = null;
        }
    }
}
