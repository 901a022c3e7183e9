namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A target a job can be sent to, such as an installed printer.
    /// </summary>
    public interface ILantavoTarget
    {
        long Id { get; }
    }
}
