using System;

namespace MivoVik.SimConnect
{
    // Attribute applying to properties which will apply either to client data areas or input data event parameters
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ClientDataItemAttribute : DataItemAttributeBase
    {
        // define according to data type (4-byte for most int/float)
        public ClientDataItemAttribute(int itemIndex)
        {
            this.ItemIndex = itemIndex;
        }
        // strings and other unusual sizes
        public ClientDataItemAttribute(int itemIndex, int itemSize)
        {
            this.ItemIndex = itemIndex;
            this.ItemSize = itemSize;
        }
        // define delta epsilon
        public ClientDataItemAttribute(int itemIndex, float fEpsilon)
        {
            this.ItemIndex = itemIndex;
            this.ItemEpsilon = fEpsilon;
        }
    }

    /// <summary>
    /// Marks a class or struct as the layout of a named client data area.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class ClientDataStructAttribute : DataStructAttribute
    {
        /// <summary>
        /// The data area/event name of this data struct
        /// </summary>
        public string ClientDataName { get; set; }
        /// <summary>
        /// Denotes whether this client data area is read-only.  If it is, we don't
        /// need to define the data - merely receive it.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Private, so every use has to supply a data area name.
        /// </summary>
        private ClientDataStructAttribute()
            : base()
        { }

        public ClientDataStructAttribute(string szClientDataName)
            : base()
        {
            this.ClientDataName = szClientDataName;
            // Defaults to writable, which means the data is defined and not only received.
            this.IsReadOnly = false;
        }

        public ClientDataStructAttribute(string szClientDataName, bool bReadOnly)
            : base()
        {
            this.ClientDataName = szClientDataName;
            this.IsReadOnly = bReadOnly;
        }
    }
}
