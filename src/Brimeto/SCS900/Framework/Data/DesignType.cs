/*
 * Lists the design kinds that CreateDesignSurface switches on; it has one member.
 */
namespace Brimeto.SCS900.Framework.Data
{
    public enum DesignType
    {
        CrossSlopeSectionWithSurcharge
    }
}
