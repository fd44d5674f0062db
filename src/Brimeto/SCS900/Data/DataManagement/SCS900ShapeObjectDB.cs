/*
 * Hands out one shared instance and maps a DesignType to a new surface reader, passing both flags
 * through unchanged.
 */
using System;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
    public class SCS900ShapeObjectDB
    {
        private static SCS900ShapeObjectDB defaultInstance = new SCS900ShapeObjectDB();

        public static SCS900ShapeObjectDB Instance
        {
            get
            {
                return defaultInstance;
            }
        }

        public IDesignSurface CreateDesignSurface(DesignType designType, bool pointsOnly, bool computeBoundary)
        {
            switch (designType)
            {
                case DesignType.CrossSlopeSectionWithSurcharge:
                    return new DesignSurface(pointsOnly, computeBoundary);
            }
            // Any value without a case, such as (DesignType)7, ends here.
            throw new ArgumentOutOfRangeException("Unable to map design type");
        }
    }
}
