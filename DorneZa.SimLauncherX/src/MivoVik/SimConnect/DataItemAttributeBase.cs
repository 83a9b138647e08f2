/*
 * Holds the index, size and epsilon settings shared by the data item attributes. Its protected
 * constructor starts index and size at -1 and epsilon at 0.
 */
using System;

namespace MivoVik.SimConnect
{
    public class DataItemAttributeBase : Attribute
    {
        public int ItemIndex { get; set; }
        public int ItemSize { get; set; }
        public float ItemEpsilon { get; set; }

        protected DataItemAttributeBase()
        {
            this.ItemIndex = -1;
            this.ItemSize = -1;
            this.ItemEpsilon = 0;
        }
    }
}
