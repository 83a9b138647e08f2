/*
 * Marks a property or field with an item index, and optionally a size, instead of a datum name.
 */
using System;

namespace MivoVik.SimConnect
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class InternalDataItemAttribute : DataItemAttributeBase
    {
        /// <summary>
        /// Private, so every use must supply an index; a size that is not given stays -1.
        /// </summary>
        private InternalDataItemAttribute()
        {
        }

        public InternalDataItemAttribute(
         int itemIndex)
        {
            this.ItemIndex = itemIndex;
        }

        public InternalDataItemAttribute(
         int itemIndex,
         int itemSize)
        {
            this.ItemIndex = itemIndex;
            this.ItemSize = itemSize;
        }
    }
}
