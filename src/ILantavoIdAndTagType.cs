namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// An entry identified by its id together with its tag type.
    /// </summary>
    public interface ILantavoIdAndTagType
    {
        int Id { get; }

        LantavoTagType TagType { get; }
    }
}
