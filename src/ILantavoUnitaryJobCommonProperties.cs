/*
 * Exposes a job's unitary target and unitary media info subset as read-only properties.
 */
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    public interface ILantavoUnitaryJobCommonProperties
    {
        ILantavoTarget UnitaryTarget { get; }
        LantavoMediaInfoSubset UnitaryMediaInfoSubset { get; } 
    }
}
