/*
 * Builds an apron from a binary reader in a fixed order: one byte for the surface type, a 16-bit
 * vertex count, then that many longitude and latitude pairs read through BglFile.
 */
namespace DorneZa.SimLauncherX.Model
{
    using System.Collections.Generic;

    public partial class Apron
    {
        public Apron()
        {
        }

        public Apron(System.IO.BinaryReader reader, string airportId)
        {
            // The static helpers are called instead of the properties, so no change events fire
            // while loading. A count of zero or below leaves the new list empty.
            OpenAccessEnhancedSetairportId(this, airportId);
            OpenAccessEnhancedSetsurface(this, (RunwaySurfaceTypes)reader.ReadByte());
            var nonCenterPointVertices = reader.ReadInt16();
            OpenAccessEnhancedSetapronVertices(this, new List<DorneZa.SimLauncherX.Model.ApronVertex>());
            for (int i = 0; i < nonCenterPointVertices; i++)
            {
                OpenAccessEnhancedGetapronVertices(this).Add(new ApronVertex
                {
                    Longitude = BglFile.ReadLongitude(reader),
                    Latitude = BglFile.ReadLatitude(reader)
                });
            }
        }
    }
}
